/*
 * Shows in-game settings as three on/off object pairs (text, effect, full), pausing time and touch
 * input while open like the other in-game popups. ShowPopup sets each pair from its arguments,
 * ButtonActionState flips one pair per press and passes the index to SetOptimizationState, and the
 * full toggle also closes the popup.
 */
using UnityEngine;

public class csPopupIngameOptimize : csPopup
{
    public GameObject mTextBase_On;
    public GameObject mTextBase_Off;

    public GameObject mEffectBase_On;
    public GameObject mEffectBase_Off;

    public GameObject mFullBase_On;
    public GameObject mFullBase_Off;

    void OnEnable()
    {
        csTimeManager.StopTime();

        csPlayGameController playgameController = csPlayGameController.GetInstance();
        playgameController.mTouchController.SetHeroSummonState(false);
        playgameController.mTouchController.SetHeroMoveState(false);
    }

    void OnDisable()
    {
        if (null != mPopupController && mPopupController.mObjectContainer.Count <= 0)
        {
            csTimeManager.ContinueTime();

            csPlayGameController playgameController = csPlayGameController.GetInstance();

            if (null != playgameController)
            {
                playgameController.mTouchController.SetHeroSummonState(true);
                playgameController.mTouchController.SetHeroMoveState(true);    
            }
        }
    }

    /// <summary>
    /// Escape closes the popup without changing any setting.
    /// </summary>
    public override void ButtonActionEscape()
    {
        base.ButtonActionEscape();

        CloseObject();
    }

    /// <summary>
    /// Sets the text, effect and full pairs from the arguments. Each pair must stay opposite so that later
    /// flips keep one side visible.
    /// </summary>
    public void ShowPopup(csPopupController _popupController, bool _text, bool _effect, bool _full, csEventReceiver _listener = null, string _tag = "")
    {
        base.ShowPopup(_popupController, _listener, _tag);

        mTextBase_On.SetActive(_text);
        mTextBase_Off.SetActive(!_text);

        mEffectBase_On.SetActive(_effect);
        mEffectBase_Off.SetActive(!_effect);

        mFullBase_On.SetActive(_full);
        mFullBase_Off.SetActive(!_full);
    }

    /// <summary>
    /// Index 0 is text, 1 effect and 2 full; any other index flips nothing but is still passed to
    /// SetOptimizationState. Each object in a pair is flipped on its own active state, and the full
    /// case closes the popup right after its flip.
    /// </summary>
    public void ButtonActionState(int _index)
    {
        switch (_index)
        {
            case 0:
                mTextBase_On.SetActive(!mTextBase_On.active);
                mTextBase_Off.SetActive(!mTextBase_Off.active);
                break;
            case 1:
                mEffectBase_On.SetActive(!mEffectBase_On.active);
                mEffectBase_Off.SetActive(!mEffectBase_Off.active);
                break;
            case 2:
                mFullBase_On.SetActive(!mFullBase_On.active);
                mFullBase_Off.SetActive(!mFullBase_Off.active);

                CloseObject();
                break;
        }

        csPlayGameController.GetInstance().SetOptimizationState(_index);
    }
}
