using UnityEngine;

/// <summary>
/// A pooled visual effect. Shown at a place it returns to the pool after the given time, or after
/// mLifeTime when none is given. Shown on a character it follows that character; tied to a skill it
/// stays until the character ends that skill, otherwise it ends after mLifeTime.
/// </summary>
public class csEffectBase : csPoolObject
{
	public float mLifeTime = 1f;

	private csCharacterBase mOwner;
	private csSkillBase mSkill;

	public void ShowEffect(Vector3 _position, float _time = 0f)
	{
		mTransform.position = _position;
		Play(_time);
	}

	public void ShowEffect(Vector3 _position, Vector3 _front, float _time = 0f)
	{
		mTransform.position = _position;
		Vector3 scale = mTransform.localScale;
		scale.x = Mathf.Abs(scale.x) * (_front.x < 0f ? -1f : 1f);
		mTransform.localScale = scale;
		Play(_time);
	}

	public void ShowEffect(csCharacterBase _character, csSkillBase _skill = null)
	{
		mOwner = _character;
		mSkill = _skill;
		mTransform.SetParent(_character.mTransform);
		mTransform.localPosition = Vector3.zero;
		gameObject.SetActive(true);
		_character.AddChildEffect(_skill, this);
		if (!_skill)
		{
			Invoke("EndEffect", mLifeTime);
		}
	}

	private void Play(float _time)
	{
		mOwner = null;
		mSkill = null;
		gameObject.SetActive(true);
		Invoke("EndEffect", _time > 0f ? _time : mLifeTime);
	}

	/// <summary>
	/// Ends by itself: a character's effect first leaves that character's list.
	/// </summary>
	private void EndEffect()
	{
		if (mOwner)
		{
			mOwner.RemoveChildEffect(mSkill, this);
		}
		DestroyEffect();
	}

	public void DestroyEffect()
	{
		CancelInvoke();
		mOwner = null;
		mSkill = null;
		if (gameObject.activeSelf)
		{
			ReturnObject();
		}
	}
}
