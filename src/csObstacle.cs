using UnityEngine;

/// <summary>A pooled blocker put on a tile by a spell card (Re_03): monsters must break it to pass.</summary>
public class csObstacle : csPoolObject
{
	csTile mTile;
	int mHp;
	int mHpMax;
	string mHitEffectKey = string.Empty;
	string mBreakEffectKey = string.Empty;
	string mBreakSoundKey = string.Empty;

	public void SetObstacleInfo(csTile _tile, int _hp, string _hitEffectKey, string _breakEffectKey, string _breakSoundKey)
	{
		mTransform = transform;
		mTile = _tile;
		mHp = _hp;
		mHpMax = _hp;
		mHitEffectKey = _hitEffectKey;
		mBreakEffectKey = _breakEffectKey;
		mBreakSoundKey = _breakSoundKey;
		mTransform.position = _tile.mTransform.position;
	}

	public int GetHp()
	{
		return mHp;
	}

	public int GetHpMax()
	{
		return mHpMax;
	}

	/// <summary>Returns true when this hit broke the obstacle; it then goes back to the pool.</summary>
	public bool Hit(int _damage, csCharacterBase _attackCharacter)
	{
		if (mHp <= 0)
		{
			return true;
		}
		mHp -= Mathf.Max(1, _damage);
		csObjectPoolController poolController = csPlayGameController.GetInstance().mObjectPoolController;
		if (mHp > 0)
		{
			csEffectBase hitEffect = poolController.GetDisableObject<csEffectBase>(mHitEffectKey);
			if (hitEffect != null)
			{
				hitEffect.ShowEffect(mTransform.position, 1f);
			}
			return false;
		}
		csEffectBase breakEffect = poolController.GetDisableObject<csEffectBase>(mBreakEffectKey);
		if (breakEffect != null)
		{
			breakEffect.ShowEffect(mTransform.position, 1f);
		}
		AudioController.Play(mBreakSoundKey);
		if (mTile != null && mTile.mObstacle == this)
		{
			mTile.mObstacle = null;
		}
		mTile = null;
		ReturnObject();
		return true;
	}
}
