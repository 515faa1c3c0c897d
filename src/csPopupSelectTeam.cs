/*
 * Opens the team-pick panel, points the scroll view's item prefab and its existing cells at this
 * panel, sizes the list to the HeroList field of the saved house hero data, and shows the team
 * size of the current PlayGameMode.
 */
using UnityEngine;
using UnityEngine.UI;
using OneP.InfinityScrollView;
using Valvivel.JSON;

/// <summary>
/// Team pick from the house heroes (houseHeroList) in csPopupSelectTeam_Item cells: a tap adds the
/// hero to or removes it from the team of the current PlayGameMode.
/// </summary>
public class csPopupSelectTeam : MonoBehaviour
{
	public GameObject mBottomBase;
	public InfinityScrollView mScrollView;
	public Text mTeamCountText;

	public JSONObject GetHeroList()
	{
		return csPlayerSecure.GetInstance().GetJsonObject("houseHeroList");
	}

	public void ShowPopup()
	{
		gameObject.SetActive(true);
		mBottomBase.SetActive(true);
		JSONObject list = GetHeroList();
		csPopupSelectTeam_Item template = mScrollView.itemPrefab != null ? mScrollView.itemPrefab.GetComponent<csPopupSelectTeam_Item>() : null;
		if (template != null)
		{
			template.mPopupController = this;
		}
		// Passing true also reaches inactive cells, so hidden rows get the controller too.
		foreach (csPopupSelectTeam_Item item in mScrollView.GetComponentsInChildren<csPopupSelectTeam_Item>(true))
		{
			item.mPopupController = this;
		}
		// A missing list or HeroList field gives zero rows, an empty scroll view.
		mScrollView.Setup(list && list.GetField("HeroList") != null ? list.GetField("HeroList").Count : 0, -1);
		mScrollView.InternalReload();
		RefreshTeamHeroCount();
	}

	public void RefreshTeamHeroCount()
	{
		string mode = csPlayerSecure.GetInstance().GetString("PlayGameMode");
		// Shows members against the mode's limit, such as "3/5".
		mTeamCountText.text = string.Format("{0}/{1}", csHeroInfoManager.GetTeamHeroKeyList(mode).Count, csHeroInfoManager.GetTeamMaxCount(mode));
		// Needs a csPopupTeam on this same GameObject.
		GetComponent<csPopupTeam>().RefreshMidState();
	}

	public void ButtonActionClose()
	{
		gameObject.SetActive(false);
	}
}
