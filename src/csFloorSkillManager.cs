using System.Collections.Generic;

/// <summary>
/// Keeps the floors laid on the field. A skill owns one floor at a time: laying a new one ends the
/// old. Characters that change tiles or die are checked against every floor.
/// </summary>
public class csFloorSkillManager : csSingleton<csFloorSkillManager>
{
	private List<csFloor_sk_137> mFloorList = new List<csFloor_sk_137>();

	public void AddFloor(csFloor_sk_137 _floor)
	{
		foreach (csFloor_sk_137 floor in mFloorList.ToArray())
		{
			if (floor != _floor && floor.mSkill == _floor.mSkill)
			{
				floor.TimeOver();
			}
		}
		if (!mFloorList.Contains(_floor))
		{
			mFloorList.Add(_floor);
		}
	}

	public void RemoveFloor(csFloor_sk_137 _floor)
	{
		mFloorList.Remove(_floor);
	}

	public void FloorDistanceCheck(csCharacterBase _character)
	{
		foreach (csFloor_sk_137 floor in mFloorList.ToArray())
		{
			floor.CheckCharacter(_character);
		}
	}

	public void RemoveCharacter(csCharacterBase _character)
	{
		foreach (csFloor_sk_137 floor in mFloorList.ToArray())
		{
			floor.RemoveCharacter(_character);
		}
	}
}
