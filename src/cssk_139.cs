/*
 * Places a pooled "Floor_sk_137" floor over the owner's search tiles. The tiles come from its
 * tile-based find-target component or, failing that, from its healer one. The floor is created
 * when the skill is set, replaced on each "Move" event and ended on destroy, and mFloorSkill
 * tracks the active floor.
 */
using UnityEngine;
using System.Collections.Generic;

public class cssk_139 : csPassiveSkill
{
    private csFloor_sk_137 mFloorSkill;


    public cssk_139()
    {

    }

    protected override void MyAwake()
    {
        mSkillKey = "sk_139";
        mSkillValueCount = 1;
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

        // The tile pattern takes priority over the healer one. If the owner has neither component,
        // an empty tile list is still passed to the floor.
        if (mUseCharacter.GetComponent<csFindTargetPattern_Tile>())
        {
            // The tiles are copied into a new list, so the floor receives its own list rather than
            // the pattern's search list.
            foreach (csTile _traverseTile in mUseCharacter.GetComponent<csFindTargetPattern_Tile>().mSearchTileList)
            {
                _use_tile_list.Add(_traverseTile);
            }
        }
        else if (mUseCharacter.GetComponent<csFindTargetPattern_Healler>())
        {
            foreach (csTile _traverseTile in mUseCharacter.GetComponent<csFindTargetPattern_Healler>().mSearchTileList)
            {
                _use_tile_list.Add(_traverseTile);
            }
        }


        {
            csFloor_sk_137 _pool_object = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csFloor_sk_137>("Floor_sk_137");

            if (_pool_object)
            {
                mFloorSkill = _pool_object;

                // Passes the first skill value through to the floor, along with the owner's
                // position, its attack pattern and the team identity.
                _pool_object.ActiveFloorSkill(_use_tile_list, mUseCharacter.mCharacter.mTransform.position, mSkillValue[0], 0f, 0f, mUseCharacter.mAttackPattern, 0f,
                                                csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM, this);
            }
        }
    }

    public override void Listener( string _tag , csCharacterBase _target)
    {
        base.Listener(_tag, _target);

        if (_tag == "Move")
        {
            if (mFloorSkill)
            {
                // Ends the old floor first so it does not stay active after the move.
                mFloorSkill.TimeOver();
            }

            SetFloor();
        }
    }
}
