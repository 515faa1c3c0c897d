/*
 * Gives team characters on the owner's healer search tiles a flat bonus to both physical and magic
 * damage reduction, equal to the first skill value. mTargetList records exactly who holds the
 * bonus right now. Each removal path (refresh, destroy and the per-character notify) subtracts the
 * bonus once per entry and then drops that entry. RefreshTargetList rebuilds the set when the
 * skill is set and on each "Move" event.
 */
using UnityEngine;
using System.Collections.Generic;

public class cssk_133 : csPassiveSkill
{
    /// <summary>
    /// Characters that currently carry the bonus; each entry has had mSkillValue[0] added to both
    /// reduction values.
    /// </summary>
    private List<csCharacterBase> mTargetList = new List<csCharacterBase>();

    public cssk_133()
    {

    }

    protected override void MyAwake()
    {
        mSkillKey = "sk_133";
        mSkillValueCount = 1;
    }

    public override void SetPassiveSkill()
    {
        base.SetPassiveSkill();

        RefreshTargetList();
    }

    public override void DestroySkill()
    {
        base.DestroySkill();

        foreach (csCharacterBase traverseCharacter in mTargetList)
        {
            traverseCharacter.mDamageReduceValue_Physical -= mSkillValue[0];
            traverseCharacter.mDamageReduceValue_Magic -= mSkillValue[0];
        }

        mTargetList.Clear();
    }

    public override void NotifySkillOver(csCharacterBase _character)
    {
        base.NotifySkillOver(_character);

        // Only a character that is still tracked is reverted, and removing it from the list stops
        // a later refresh or destroy from subtracting again.
        if (mTargetList.Contains(_character))
        {
            _character.mDamageReduceValue_Physical -= mSkillValue[0];
            _character.mDamageReduceValue_Magic -= mSkillValue[0];
            mTargetList.Remove(_character);
        }
    }

    public override void Listener(string _tag, csCharacterBase _target)
    {
        base.Listener(_tag, _target);

        if (_tag == "Move")
        {
            RefreshTargetList();
        }
    }

    /// <summary>
    /// Every held bonus is undone before the list is cleared, so a character still in range ends up
    /// with one bonus, not two. If the find-target pattern is not a healer pattern, the cast yields
    /// null and the list stays empty.
    /// </summary>
    private void RefreshTargetList()
    {
        foreach (csCharacterBase traverseCharacter in mTargetList)
        {
            traverseCharacter.mDamageReduceValue_Physical -= mSkillValue[0];
            traverseCharacter.mDamageReduceValue_Magic -= mSkillValue[0];
        }

        mTargetList.Clear();

        if (mUseCharacter)
        {
            csFindTargetPattern_Healler _healler = mUseCharacter.mAttackPattern.mFindTargetPattern as csFindTargetPattern_Healler;

            if (_healler)
            {
                foreach (csTile traverseTile in _healler.mSearchTileList)
                {
                    if (traverseTile.mTeamCharacter)
                    {
                        mTargetList.Add(traverseTile.mTeamCharacter);
                        traverseTile.mTeamCharacter.mDamageReduceValue_Physical += mSkillValue[0];
                        traverseTile.mTeamCharacter.mDamageReduceValue_Magic += mSkillValue[0];
                    }
                }
            }
        }
    }
}
