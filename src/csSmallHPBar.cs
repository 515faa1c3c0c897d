/*
 * A pooled HP bar with two modes. The character mode follows a unit every frame through its HP bar
 * anchor and colors and sizes the bar for that unit. The static mode is placed once, always green
 * and 70 wide, and does not follow anything. HideHPBar hands the object back to the pool, and
 * OnDisable stops any coroutines.
 */
using UnityEngine;
using UnityEngine.UI;

public class csSmallHPBar : csPoolObject {
    public Image mForwardImage_red;
    public Image mForwardImage_green;

    Image mForwardImage;

    public RectTransform mRectTransform;
    public csCharacterBase mCharacter;

    void OnDisable() {
        StopAllCoroutines();
    }

    void Update() {
        // Only the character mode moves the bar, because the static mode clears mCharacter.
        if(mCharacter) {
            SetHPBarPos();
        }
    }

    public void ShowHPBar(csCharacterBase _targetCharacter) {
        if(!_targetCharacter) {
            return;
        }


        mRectTransform.localScale = Vector3.one;


        gameObject.SetActive(true);

        // The bar is green only when the identity has no bits other than TEAM or NEUTRAL, since
        // masking then leaves it unchanged. Any other bit makes it red.
        mForwardImage = (_targetCharacter.mCharacterIdentity & (csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_TEAM | csStaticValue.CHARACTERIDENTITY.CHARACTERIDENTITY_NEUTRAL)) != _targetCharacter.mCharacterIdentity ? mForwardImage_red : mForwardImage_green;
        mForwardImage_red.gameObject.SetActive(false);
        mForwardImage_green.gameObject.SetActive(false);
        mForwardImage.gameObject.SetActive(true);

        // This is the fraction of HP left. For example, 30 of 120 HP gives 0.25.
        mForwardImage.fillAmount = (float)_targetCharacter.GetHp() / (float)_targetCharacter.GetHpMax();

        mCharacter = _targetCharacter;

        SetHPBarPos();

        if(mCharacter.mPatternControlCom) {
            // The width grows with the unit's size. For example, mCharacterSizeX 2 gives 40 + 60 =
            // 100.
            mRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 40 + 30 * mCharacter.mPatternControlCom.mCharacterSizeX);
        }
        else {
            mRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 70);
        }
    }

    public void ShowHPBar(Vector3 _position, int _hp, int _hpMax) {
        mTransform.position = _position.ResetZCoord();

        mRectTransform.localScale = Vector3.one;


        gameObject.SetActive(true);

        mForwardImage = mForwardImage_green;
        mForwardImage_red.gameObject.SetActive(false);
        mForwardImage_green.gameObject.SetActive(false);
        mForwardImage.gameObject.SetActive(true);

        mForwardImage.fillAmount = (float)_hp / (float)_hpMax;

        // Clearing the character stops Update from repositioning this bar.
        mCharacter = null;
        mRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 70);
    }

    public void HideHPBar() {
        ReturnObject();
    }

    void SetHPBarPos() {
        gameObject.SetActive(true);
        Vector3 position = Vector3.zero;
        position = mCharacter.mHpBarPosition.position;
        // The z coordinate is flattened to 0 before the bar is placed.
        position.z = 0;
        mRectTransform.position = position;
    }
}
