/*
 * Base behaviour for a character's action pattern. It holds the character, its renderer, the tile
 * it references and the name of the running state coroutine, and exposes virtual hooks for setup,
 * actions, death, hits, heals and tile placement that subclasses fill in. Stun and StopAction stop
 * the current state coroutine by the name in mCurrentStateMethod, so a state coroutine must be
 * started by name and record its own name. OnDestroy hands cleanup to RemoveComponents.
 */
using UnityEngine;
using System.Collections.Generic;

public class csPatternControlBase : csEventReceiver {

    public csCharacterBase mCharacter;
    public csCharacterRenderer mCharacterRenderer;
    public csTile mReferenceTile;
    /// <summary>
    /// Name of the state coroutine now running; empty means none. StopAction can stop it only if it
    /// was started with the string overload of StartCoroutine.
    /// </summary>
    public string mCurrentStateMethod = string.Empty;

    public int mCharacterSizeX = 1;
    public int mCharacterSizeY = 1; 

    public Dictionary<string, AnimationClip> mAnimationClipContainer = new Dictionary<string, AnimationClip>();

    private void OnDestroy()
    {
        RemoveComponents();
    }

    /// <summary>
    /// A stun while already stunned only restarts the timer. For example, a 3s stun at t=0 followed
    /// by a 1s stun at t=1 ends at t=2. A fresh stun also forces the Idle trigger and stops the
    /// current state.
    /// </summary>
    public void Stun(float _time)
    {
        if (IsInvoking("StunOver"))
        {
            CancelInvoke("StunOver");
        }
        else
        {
            if(mCharacterRenderer)
            {
                mCharacterRenderer.SetTrigger("Idle", 1f);
            }
            StopAction();
        }
        // StunOver restarts the action only if the character is still alive; otherwise the
        // character stays stopped.
        Invoke("StunOver", _time);
    }
    public virtual void SetAnimationClip()
    {
        // Maps each clip in the animator controller to its table ActionKey. A clip name with no
        // row throws, and clips sharing an ActionKey overwrite each other, so the last one wins.
        Dictionary<string, Dictionary<string, string>> _animationTable = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Animation_Key);
        foreach (AnimationClip _clip in mCharacter.mCharacterRenderer.mAnimator.runtimeAnimatorController.animationClips)
        {
            string _actionKey = _animationTable[_clip.name]["ActionKey"];
            mAnimationClipContainer[_actionKey] = _clip;
        }
    }
    private void StunOver()
    {
        if (mCharacter.mIsAlive)
        {
            mCharacter.SetStun(false);
            StartAction();
        }
    }
    public void StopAction()
    {
        if (mCurrentStateMethod != string.Empty)
        {
            StopCoroutine(mCurrentStateMethod);
            mCurrentStateMethod = string.Empty;
        }
    }

    /// <summary>
    /// The base version only detaches from the reference tile; subclasses set up stats on top of
    /// this.
    /// </summary>
    public virtual void SetCharacterInfo(Dictionary<string, string> _info)
    {
        if(mReferenceTile)
        {
            mReferenceTile.RemoveCharacter(mCharacter);
            mReferenceTile = null;
        }
    }

    // Leaves every tile the character stands on, before it goes back to its pool.
    protected void ClearTiles()
    {
        foreach (csTile tile in mCharacter.mTile)
        {
            if (tile)
            {
                tile.RemoveCharacter(mCharacter);
            }
        }
        mCharacter.mTile.Clear();
        mReferenceTile = null;
    }

    public virtual void RefreshCharacterInfo()
    {
    }

    protected virtual void SetComponents(Dictionary<string, string> _info)
    {

    }

    protected virtual void RemoveComponents()
    {

    }

    public virtual void StartAction()
    {

    }
    public virtual void CharacterDie()
    {
        // Pending Invokes, including a scheduled StunOver, are cancelled so a dead character is
        // not restarted.
        if (gameObject.active && IsInvoking())
        {
            CancelInvoke();
        }
        StopAllCoroutines();
    }

    public virtual void NotifyCharacterMove(csCharacterBase _moveCharacter)
    {
    }
    public virtual void NotifyCharacterDie(csCharacterBase _diedCharacter)
    {

    }
    public virtual void Hit()
    {

    }
    public virtual void Heal()
    {

    }
    public virtual void SetTile(csTile _tile)
    {

    }

    public override void Listener(string _tag, Dictionary<string, string> _info = null)
    {
        base.Listener(_tag, _info);
    }
}
