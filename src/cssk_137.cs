/*
 * Keeps a pooled "Floor_sk_137" floor effect under the first five tiles of the owner's row. The
 * floor is rebuilt on every "Move" event and ended when the skill is destroyed. mFloorSkill holds
 * the active floor so it can be ended before a new one is placed.
 */
using UnityEngine;
using System.Collections.Generic;

public class cssk_137 : csPassiveSkill
{
    private csFloor_sk_137 mFloorSkill;


    public cssk_137()
    {

    }

    protected override void MyAwake()
    {
        mSkillKey = "sk_137";
        mSkillValueCount = 1;
        // Registers the resource key so that SetFloor can take a "Floor_sk_137" object from the
        // pool.
        mResourceKeyList.Add("Floor_sk_137");
    }

    public override void SetPassiveSkill()
    {
        base.SetPassiveSkill();

        SetFloor();
    }

    public override void DestroySkill()
    {
        base.DestroySkill();

        if (mFloorSkill)
        {
            mFloorSkill.TimeOver();
        }
    }

    private void SetFloor()
    {
        List<csTile> _use_tile_list = new List<csTile>();

        List<csTile> _tile_container = csPlayGameController.GetInstance().mTileController.GetTileContainer();

        // Integer division followed by multiplication rounds the tile index down to the start of
        // its row. With a row width of 9, index 22 gives 18, so tiles 18 to 22 are used.
        int _center_tile_home = mUseCharacter.mReferenceTile.GetIndex() / csStaticValue.TILECNT_X * csStaticValue.TILECNT_X;

        for (int i = 0; i < 5; ++i)
        {
            int _traverse_index = _center_tile_home + i;

            // Indices outside the tile container are skipped.
            if ((_traverse_index >= 0) && (_traverse_index < csStaticValue.TILECNT_MAX))
            {
                _use_tile_list.Add(_tile_container[_traverse_index]);
            }
        }

        csFloor_sk_137 _pool_object = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csFloor_sk_137>("Floor_sk_137");

        if (_pool_object)
        {
            mFloorSkill = _pool_object;

            _pool_object.ActiveFloorSkill(_use_tile_list, mUseCharacter.mCharacter.mTransform.position, mSkillValue[0], 0f, 0f, mUseCharacter.mAttackPattern, 0f,
                                            csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM, this);
        }
    }

    public override void Listener( string _tag , csCharacterBase _target)
    {
        base.Listener(_tag, _target);

        if (_tag == "Move")
        {
            if (mFloorSkill)
            {
                // The previous floor is ended before SetFloor places a new one at the new
                // position.
                mFloorSkill.TimeOver();
            }

            SetFloor();
        }
    }
}
