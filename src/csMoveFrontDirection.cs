using UnityEngine;

/// <summary>
/// Walks straight ahead, the way the character faces, on the game clock.
/// </summary>
public class csMoveFrontDirection : csMovePatternBase
{
	public override void Move()
	{
		mCharacter.mTransform.position += mCharacter.mFront * (mMoveSpeed * csTimeManager.deltaTime);
	}
}
