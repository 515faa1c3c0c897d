/*
 * Multiplies attack speed by mSkillValue[0] for team characters standing in the same board columns
 * as the skill's user. Tile indices are treated as row-major: index % TILECNT_X gives the column,
 * and row * TILECNT_X + column gives the tile. SetPassiveSkill collects the user's columns from
 * its first mCharacterSizeX tiles, buffs each team character found in those columns on every row,
 * then registers in mGlobalSkillList. RemoveCheck reports whether a character has left those
 * columns, and SetGlobalEffect tests one team character against them. NotifySkillOver and
 * DestroySkill remove the bonus.
 */
using UnityEngine;
using System.Collections.Generic;

public class cssk_105 : csPassiveSkill
{
    public cssk_105() { }

    protected override void MyAwake()
    {
        mSkillKey = "sk_105";
        mSkillValueCount = 1;
    }

    public override List<string> GetEffectImageType()
    {
        List<string> mReturnValue = new List<string>();
        mReturnValue.Add("Icon_AttackSpeed_UP");

        return mReturnValue;
    }

    public override bool RemoveCheck(csCharacterBase _character, string _skillType)
    {
        // A skill of a different type is never removed by this check.
        if (this.mSkillType != _skillType)
        {
            return false;
        }

        foreach (csTile mTile in _character.mTile)
        {
            foreach (csTile mMyTile in this.mUseCharacter.mCharacter.mTile)
            {
                // Any shared column between any tile of the two characters keeps the buff; true is
                // returned only when no pair matches.
                if ((mTile.GetIndex() % csStaticValue.TILECNT_X) == (mMyTile.GetIndex() % csStaticValue.TILECNT_X))
                {
                    return false;
                }
            }
        }

        return true;
    }

    public override void SetPassiveSkill()
    {
        base.SetPassiveSkill();

        List<int> mSkillTileIndex = new List<int>();
        // Example: if TILECNT_X were 5 and a two-wide user stood on tiles 12 and 13, the columns
        // collected would be 2 and 3.
        for (int i = 0; i < this.mUseCharacter.mCharacterSizeX; ++i)
        {
            mSkillTileIndex.Add(this.mUseCharacter.mCharacter.mTile[i].GetIndex() % csStaticValue.TILECNT_X);
        }

        List<csTile> mTile = csPlayGameController.GetInstance().mTileController.GetTileContainer();
        for (int i = 0; i < csStaticValue.TILECNT_Y; ++i)
        {
            int k = i * csStaticValue.TILECNT_X;
            foreach (int j in mSkillTileIndex)
            {
                // A character spanning several tiles in one column is met more than once; the
                // AddBuffSkill result decides whether a later visit adds the multiplier again.
                csCharacterBase mCharacter = mTile[j + k].mTeamCharacter;
                if (mCharacter)
                {
                    if (mCharacter.AddBuffSkill(this, 0.0f))
                    {
                        mCharacter.AddMulBuffValue(mSkillValue[0], csHeroInfoManager.mKey_AtkSpeed, true);
                    }
                }
            }
        }

        csPlayGameController.GetInstance().mGlobalSkillList.Add(this);
    }

    public override void DestroySkill()
    {
        base.DestroySkill();

        List<csCharacterBase> mTeamCharacterList = csCharacterContainer.GetInstance().GetCharacterContainer(csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM);
        foreach (csCharacterBase mCharacter in mTeamCharacterList)
        {
            // Removal is not limited to the columns; any team character for which RemoveBuffSkill
            // succeeds loses the bonus.
            if (mCharacter.RemoveBuffSkill(this))
            {
                mCharacter.SubMulBuffValue(mSkillValue[0], csHeroInfoManager.mKey_AtkSpeed, true);
            }
        }

        csPlayGameController.GetInstance().mGlobalSkillList.Remove(this);
    }

    public override void SetGlobalEffect(csCharacterBase _character)
    {
        base.SetGlobalEffect(_character);

        if (_character.mCharacterIdentity == csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM)
        {
            List<int> mSkillTileIndex = new List<int>();
            for (int i = 0; i < this.mUseCharacter.mCharacterSizeX; ++i)
            {
                mSkillTileIndex.Add(this.mUseCharacter.mCharacter.mTile[i].GetIndex() % csStaticValue.TILECNT_X);
            }

            List<csTile> mTile = csPlayGameController.GetInstance().mTileController.GetTileContainer();
            for (int i = 0; i < csStaticValue.TILECNT_Y; ++i)
            {
                int k = i * csStaticValue.TILECNT_X;
                foreach (int j in mSkillTileIndex)
                {
                    if (_character == mTile[j + k].mTeamCharacter)
                    {
                        if (_character.AddBuffSkill(this, 0.0f))
                        {
                            _character.AddMulBuffValue(mSkillValue[0], csHeroInfoManager.mKey_AtkSpeed, true);

                            // Stops after the first successful buff, so the character's remaining
                            // tiles are not checked.
                            return;
                        }
                    }
                }
            }
        }
    }

    public override void NotifySkillOver(csCharacterBase _character)
    {
        base.NotifySkillOver(_character);

        if (_character.RemoveBuffSkill(this))
        {
            _character.SubMulBuffValue(mSkillValue[0], csHeroInfoManager.mKey_AtkSpeed, true);
        }
    }
}
