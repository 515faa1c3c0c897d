/*
 * Draws one hero card in the hero book grid: a cell is bound to an index in the popup's hero list,
 * then builds its card frame from the hero's current grade, its portrait and role icon, and a
 * cover for heroes at level zero or below. Selection runs through the cell's toggle, whose on
 * state asks the popup to show that hero's details.
 */
using UnityEngine;

public class csPopupHeroBook_Cell : MonoBehaviour
{
    public csPopupHeroBook mPopupController;

    [Header("▶ UI ")]
    public UnityEngine.UI.Image mCardBacgroundImage;
    public UnityEngine.UI.Image mCharacterImage;
    public UnityEngine.UI.Image mDisableCoverImage;
    public UnityEngine.UI.Image mCardForegroundImage;
    public UnityEngine.UI.Image mTypeImage;
    public UnityEngine.UI.Toggle mToggle;

    public string mHeroKey = string.Empty;
    /// <summary>
    /// Index into the popup's mAllHeroList; -1 until first bound.
    /// </summary>
    public int mCurrentIndex = -1;

    public void SettingCellInfo(int _index)
    {
        mCurrentIndex = _index;

        // An out-of-range index returns early, leaving mHeroKey and the visuals as they were.
        if (mPopupController.mAllHeroList.Count == 0 || mPopupController.mAllHeroList.Count <= _index)
        {
            return;
        }
        mHeroKey = mPopupController.mAllHeroList[_index];
        RefreshUI();
    }

    public void RefreshUI()
    {
        // A cell with no hero key hides itself instead of drawing.
        if (mHeroKey == string.Empty)
        {
            gameObject.SetActive(false);
            return;
        }

        // Keeps the toggle in step with the popup's current selection so only the selected hero's
        // cell shows as on.
        mToggle.isOn = mPopupController.GetSelectHeroKey() == mHeroKey;


        #region ▶ 출력해야할 이미지 키 가져오기 배경카드
        var heroInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, mHeroKey);


        string grade = csHeroInfoManager.GetCurrentHeroGrade(mHeroKey);


        if (grade != null)
        {
            // Grades map to card frame sprites; "L" and "A" share the legend frame, and an
            // unlisted grade leaves the previous sprites in place.
            switch (grade)
            {
                case "C": //commen
                    mCardBacgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_common");
                    mCardForegroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_common");
                    break;
                case "R": //rare
                    mCardBacgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_rare");
                    mCardForegroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_rare");
                    break;
                case "E": //epic
                    mCardBacgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_epic");
                    mCardForegroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_epic");
                    break;
                case "U":
                    mCardBacgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_unique");
                    mCardForegroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_unique");
                    break; //unique
                case "L":
                case "A": //legend
                    mCardBacgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_legend");
                    mCardForegroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_legend");
                    break;
                case "Ex": // EX
                    mCardBacgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_EX");
                    mCardForegroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_EX");
                    break;
            }
        }

        #endregion

        #region ▶ 영웅 이미지와 타입별 이미지 가져오기

        string heroImageKey = heroInfo[ "Img_Key"];

        mCharacterImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", heroImageKey);
        mTypeImage.sprite = csUIResourcesUtill.Get_Hero_Type_Icon_Sprite(heroInfo[ "Role"]);

        #endregion

        // The cover darkens heroes whose level is zero or below.
        mDisableCoverImage.gameObject.SetActive(csHeroInfoManager.GetHeroLevel(mHeroKey) <= 0);

    }

    public void ButtonActionClick()
    {
        // Clicking the already selected hero does nothing; otherwise the toggle is switched on.
        if (mPopupController.GetSelectHeroKey() != mHeroKey)
        {
            mToggle.isOn = true;
        }
    }

    public void ToggleActionSelectHero(bool _isTrue)
    {
        // Only the switch to on triggers a refresh; turning off is ignored, so deselecting never
        // clears the popup's hero info.
        if (_isTrue == true)
        {
            mPopupController.RefreshHeroInfo(mHeroKey);
        }
    }



}
