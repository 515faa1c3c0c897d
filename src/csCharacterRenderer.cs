/*
 * Fills in the parts a character prefab leaves empty when it wakes: an animator, two anchor
 * points, and event-carrying clips made from the animation table. Those events are what the
 * pattern controllers wait on. SetTrigger is the one way a state is played, and it records the
 * last trigger.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A character's look: its animator, the HP-bar and shoot points and the avatar parts. Nothing is drawn;
/// the animator's clips are built from the Animation_Key table (clip name = Key, action = ActionKey) with
/// the events the pattern controllers step through ("Attack" then "End"; "End" for a death).
/// </summary>
public class csCharacterRenderer : csPoolObject
{
	public Animator mAnimator;
	public Transform mHpBarPosition;
	public Transform mProjectileShootPosition;

	public GameObject mWeaponBase;
	public GameObject mWeaponAvatarBase;
	public List<GameObject> mWeaponSubObjectList = new List<GameObject>();
	public List<GameObject> mWeaponAvatarSubObjectList = new List<GameObject>();
	public GameObject mArrowObject;
	public GameObject mAvatarArrowObject;
	public GameObject mWingAvatarBase;
	public GameObject mAuraAvatarBase;

	public string mCurrentTrigger = string.Empty;

	/// <summary>
	/// Each part is made only when the prefab did not assign it, so anything set in the prefab
	/// wins.
	/// </summary>
	void Awake()
	{
		mTransform = transform;
		if (mAnimator == null)
		{
			mAnimator = gameObject.AddComponent<Animator>();
		}
		if (mHpBarPosition == null)
		{
			// The anchors are placed in local space under the character, 1.3 units up for the HP
			// bar and 0.6 up for shots, so they follow its moves.
			mHpBarPosition = CreatePoint("HpBarPosition", Vector3.up * 1.3f);
		}
		if (mProjectileShootPosition == null)
		{
			mProjectileShootPosition = CreatePoint("ProjectileShootPosition", Vector3.up * 0.6f);
		}
		// Clips are built only while the controller has none; each build reads the table anew.
		if (mAnimator.runtimeAnimatorController.animationClips.Length == 0)
		{
			mAnimator.runtimeAnimatorController.animationClips = CreateClips();
		}
	}

	Transform CreatePoint(string _name, Vector3 _localPosition)
	{
		GameObject point = new GameObject(_name);
		point.transform.SetParent(transform, false);
		point.transform.localPosition = _localPosition;
		return point.transform;
	}

	static AnimationClip[] CreateClips()
	{
		List<AnimationClip> clips = new List<AnimationClip>();
		Dictionary<string, Dictionary<string, string>> table = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Animation_Key);
		// With no table loaded yet, the controller is given an empty array.
		if (table == null)
		{
			return clips.ToArray();
		}
		foreach (KeyValuePair<string, Dictionary<string, string>> row in table)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = row.Key;
			// ActionKey is matched without regard to case: attack and skill clips fire Attack at
			// 0.5 s and End at 1 s. Die fires only End. Any other action gets a clip with no
			// events at all.
			switch (row.Value["ActionKey"].ToLower())
			{
				case "attack":
				case "skill":
					clip.events = new AnimationEvent[] {
						new AnimationEvent() { time = 0.5f, stringParameter = "Attack" },
						new AnimationEvent() { time = 1f, stringParameter = "End" } };
					break;
				case "die":
					clip.events = new AnimationEvent[] { new AnimationEvent() { time = 0.5f, stringParameter = "End" } };
					break;
			}
			// Every row becomes a clip, event-free ones included.
			clips.Add(clip);
		}
		return clips.ToArray();
	}

	/// <summary>
	/// The speed is set on the whole animator and stays until the next call.
	/// </summary>
	public void SetTrigger(string _trigger, float _speed = 1f)
	{
		mCurrentTrigger = _trigger;
		mAnimator.speed = _speed;
		mAnimator.SetTrigger(_trigger);
	}
}
