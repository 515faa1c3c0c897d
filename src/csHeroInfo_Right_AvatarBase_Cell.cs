/*
 * One cell of the avatar scroll list: it takes its avatar key by index from
 * csHeroInfo_Right_AvatarBase, draws name, icon, type, effect text and a button state, and handles
 * taps. The button state comes from two csPlayerSecure strings: the avatar's own key holding "Y",
 * and a per-hero, per-type slot holding the avatar key set there. Tapping a "Y" avatar puts it
 * into or takes it out of that slot, then refreshes the popup and the main hero renderer. Tapping
 * any other avatar opens the popup's avatar view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using OneP.InfinityScrollView;

public class csHeroInfo_Right_AvatarBase_Cell : InfinityBaseItem
{
    public csHeroInfo_Right_AvatarBase mAvatarBase;

    public Text mNameText;
    public Image mIconImage;
    public Text mTypeText;
    public Text mDescText;
    public Image mButtonImage;
    public Text mButtonText;

    /// <summary>
    /// Empty until the first Reload; an empty key also means the cell is hidden.
    /// </summary>
    string mAvatarKey = string.Empty;

    /// <summary>
    /// A cell that is enabled again redraws from stored state, so it shows slot changes made while
    /// it was hidden. Before any Reload it does nothing.
    /// </summary>
    private void OnEnable()
    {
        if (this.mAvatarKey != string.Empty)
        {
            this.RefreshUI();
        }
    }

    public override void Reload(InfinityScrollView infinity, int _index)
    {
        base.Reload(infinity, _index);

        // Indices past the avatar list yield an empty key, which hides the cell instead of drawing
        // it.
        this.mAvatarKey = this.mAvatarBase.GetAvatarKey(_index);
        if (this.mAvatarKey == string.Empty)
        {
            base.gameObject.SetActive(false);
            return;
        }
        else
        {
            base.gameObject.SetActive(true);
            this.RefreshUI();
        }
    }

    void RefreshUI()
    {
        Dictionary<string, string> avatarData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Avatar, this.mAvatarKey);
        string currentHeroKey = mAvatarBase.mPopupController.GetCurrentHeroKey();
        // If the table row is missing, the cell keeps showing its previous content.
        if (avatarData != null)
        {
            this.mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, avatarData["Ui_Icon"]);
            this.mNameText.text = LO.String(avatarData["Name"]);

            // Equip_Type has the form "code:value": the code picks the localized format string and
            // the value fills its placeholder, so "GG:10" gives Key_2146 formatted with "10". A
            // matching code with no colon throws on the [1] index. An unlisted code leaves the
            // text unchanged.
            switch (avatarData["Equip_Type"].Split(':')[0])
            {
                case "GG":
                    this.mDescText.text = string.Format(LO.String("Key_2146"), avatarData["Equip_Type"].Split(':')[1]);
                    break;
                case "RE":
                    this.mDescText.text = string.Format(LO.String("Key_2147"), avatarData["Equip_Type"].Split(':')[1]);
                    break;
                case "AA":
                    this.mDescText.text = string.Format(LO.String("Key_2148"), avatarData["Equip_Type"].Split(':')[1]);
                    break;
                case "RR":
                    this.mDescText.text = string.Format(LO.String("Key_2149"), avatarData["Equip_Type"].Split(':')[1]);
                    break;
                case "DD":
                    this.mDescText.text = string.Format(LO.String("Key_2150"), avatarData["Equip_Type"].Split(':')[1]);
                    break;
                case "HH":
                    this.mDescText.text = string.Format(LO.String("Key_2151"), avatarData["Equip_Type"].Split(':')[1]);
                    break;
                case "CC":
                    this.mDescText.text = string.Format(LO.String("Key_2152"), avatarData["Equip_Type"].Split(':')[1]);
                    break;
                case "AR":
                    this.mDescText.text = string.Format(LO.String("Key_2287"), avatarData["Equip_Type"].Split(':')[1]);
                    break;
            }

            // An unlisted Type leaves the type text as it was.
            switch (avatarData["Type"])
            {
                case "Wea":
                    this.mTypeText.text = LO.String("Key_2189");
                    break;
                case "Bod":
                    this.mTypeText.text = LO.String("Key_2190");
                    break;
                case "Win":
                    this.mTypeText.text = LO.String("Key_2191");
                    break;
                case "Acc":
                    this.mTypeText.text = LO.String("Key_2192");
                    break;
            }

            // When the avatar key holds "Y", the button shows one label if this avatar sits in its
            // hero's type slot and another if it does not; any other value gets a third label.
            if (csPlayerSecure.GetInstance().GetString(this.mAvatarKey) == "Y")
            {
                // The slot key is "Avatar_{hero}_{Type}", so each hero holds at most one avatar
                // key per Type.
                string typeKey = string.Format("Avatar_{0}_{1}", currentHeroKey, avatarData["Type"]);
                string vlaue = csPlayerSecure.GetInstance().GetString(typeKey);
                if (vlaue == this.mAvatarKey)
                {
                    this.mButtonImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Button_02");
                    this.mButtonText.text = LO.String("Key_2156");
                }
                else
                {
                    this.mButtonImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Button_01");
                    this.mButtonText.text = LO.String("Key_2155");
                }
            }
            else
            {
                this.mButtonImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Button_01");
                this.mButtonText.text = LO.String("Key_0189");
            }
        }
    }

    public void ButtonActionAvatar()
    {
        // Uses the same "Y" test as RefreshUI, so the tap action matches the button that was
        // drawn.
        if (csPlayerSecure.GetInstance().GetString(this.mAvatarKey) == "Y")
        {
            string currentHeroKey = mAvatarBase.mPopupController.GetCurrentHeroKey();
            if (currentHeroKey != string.Empty && this.mAvatarKey != string.Empty)
            {
                Dictionary<string, string> avatarData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Avatar, this.mAvatarKey);
                if (avatarData != null)
                {
                    string typeKey = string.Format("Avatar_{0}_{1}", currentHeroKey, avatarData["Type"]);
                    string vlaue = csPlayerSecure.GetInstance().GetString(typeKey);
                    // Tapping the avatar already in the slot empties the slot; tapping any other
                    // avatar replaces whatever key the slot held.
                    if (vlaue == this.mAvatarKey)
                    {
                        csPlayerSecure.GetInstance().SetString(typeKey, string.Empty);
                    }
                    else
                    {
                        csPlayerSecure.GetInstance().SetString(typeKey, this.mAvatarKey);
                    }
                }
            }

            // These refreshes run even when a key was empty and nothing was stored.
            this.mAvatarBase.mPopupController.RefreshData();
            csMainGameController.GetMainGameController().SetMainHeroRenderer(currentHeroKey);

            // Only this cell is redrawn by this method.
            this.RefreshUI();
        }
        else
        {
            this.mAvatarBase.mPopupController.ShowAvatarPopup(this.mAvatarKey);
        }
    }

    public void ButtonAcionAvatarShowPopup()
    {
        // Opens the popup's preview for this avatar whatever its "Y" state is.
        this.mAvatarBase.mPopupController.ShowAvatarShowPopup(mAvatarKey);
    }
}
