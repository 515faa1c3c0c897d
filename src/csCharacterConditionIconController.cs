using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The condition marks over a character (B bleeding, P poison, T slow, S stun), each shown for its time.
/// </summary>
public class csCharacterConditionIconController : csPoolObject
{
	Dictionary<string, float> mConditionTimeContainer = new Dictionary<string, float>();

	public void SetPosition(Vector3 _position)
	{
		transform.position = _position;
	}

	public void ShowConditionIcon(string _tag, float _time)
	{
		mConditionTimeContainer[_tag] = _time;
	}

	void Update()
	{
		if (mConditionTimeContainer.Count == 0)
		{
			return;
		}
		foreach (string tag in new List<string>(mConditionTimeContainer.Keys))
		{
			mConditionTimeContainer[tag] -= csTimeManager.deltaTime;
			if (mConditionTimeContainer[tag] <= 0f)
			{
				mConditionTimeContainer.Remove(tag);
			}
		}
	}

	public override void ReturnObject()
	{
		mConditionTimeContainer.Clear();
		base.ReturnObject();
	}
}
