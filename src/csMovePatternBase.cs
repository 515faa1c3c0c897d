using UnityEngine;

/// <summary>
/// A character's walk: speed from its base speed and a percent buff (slow subtracts 30). The
/// character's controller calls Move once a frame while it walks.
/// </summary>
public abstract class csMovePatternBase : MonoBehaviour
{
	public csCharacterBase mCharacter;
	public float mOriMoveSpeed;
	public float mMoveSpeed;
	public float mMoveSpeedBuffValue;

	public void SetMoveSpeed(float _moveSpeed)
	{
		mOriMoveSpeed = _moveSpeed;
		RefreshMoveSpeed();
	}

	public void RefreshMoveSpeed()
	{
		mMoveSpeed = Mathf.Max(0f, mOriMoveSpeed * (100f + mMoveSpeedBuffValue) * 0.01f);
	}

	public abstract void Move();
}
