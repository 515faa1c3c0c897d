/*
 * Shows one hero's friendship gauge in a reward list and turns full gauges into equipment items.
 * SetInfo draws the hero card and starts AddFriendshipLoop, which animates the gauge up to the
 * current count and then calls AddFriendshipItem. CheckItemLoopOver lets a caller skip straight to
 * that same end state. All of them read the count stored under the hero key plus "_Friendship";
 * the loop also reads the recent gain stored under that key plus "_Temp", which OnDisable resets
 * to 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class csListItemFriendShip : MonoBehaviour {
	public string mHeroKey = string.Empty;

	public csPopupShowReward mShowRewardPopupController = null;

	public GameObject mActive = null;
	public GameObject mDisable = null;

	public Image mHeroIconImage = null;
	public Image mHeroTypeImage = null;
	public Image mGradeBackgroundImage = null;
	public Image mGradeOutLineImage = null;
	public GameObject mGetNoticeObject = null;

	public Image mFriendShipProgress = null;

	public Text mFriendshipValueText = null;
	public Text mHeroManaText = null;

	/// <summary>
	/// True once the gauge animation has finished or been skipped, or when SetInfo got an empty
	/// key; CheckItemLoopOver uses it to see whether anything is left to finish.
	/// </summary>
	private bool mIsCoroutineOver = false;




	private void OnDisable()
	{
		if( mHeroKey != string.Empty )
		{
			string _tempKey = string.Format("{0}_Friendship", mHeroKey );
			// Zeroing the recent gain stops the same gain from being animated again the next time
			// this hero is set up, and clearing the key keeps a second disable from repeating the
			// reset.
			csCashItemInfoManager.GetInstance().SetItemCount( _tempKey + "_Temp", 0);

			mHeroKey = string.Empty;
		}
	}


	public void SetInfo( string _heroKey )
	{
		this.mHeroKey = _heroKey;

		if( mHeroKey == string.Empty )
		{
			mIsCoroutineOver = true;

			mActive.SetActive( false );
			mDisable.SetActive( true );
		}
		else
		{
			// 히어로 이미지 셋팅
			mActive.SetActive( true );
			mDisable.SetActive( false );

			string _heroGrade = csHeroInfoManager.GetCurrentHeroGrade(mHeroKey);
			// A grade outside these six cases keeps the background and outline sprites from an
			// earlier SetInfo call.
			switch(_heroGrade)
			{
			case "C":
				mGradeBackgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_common");
				mGradeOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_common");
				break;
			case "R":
				mGradeBackgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_rare");
				mGradeOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_rare");
				break;
			case "E":
				mGradeBackgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_epic");
				mGradeOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_epic");
				break;
			case "U":
				mGradeBackgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_unique");
				mGradeOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_unique");
				break;
			case "L":
				mGradeBackgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_legend");
				mGradeOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_legend");
				break;
			case "Ex":
				mGradeBackgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_bg_EX");
				mGradeOutLineImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", "HeroCard_outline_EX");
				break;
			}




			Dictionary<string, string> _heroData = csSingleton <csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, mHeroKey );
			string _imageKey = _heroData[ "Img_Key" ];
			mHeroIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconcharacter.assetBundle", _imageKey );



			mHeroTypeImage.sprite = csUIResourcesUtill.Get_Hero_Type_Icon_Sprite(_heroData["Role"]);



			// The coroutine is started by name so that CheckItemLoopOver can stop it by the same
			// name; Unity runs it up to its first yield here, so mIsCoroutineOver is already false
			// when SetInfo returns.
			StartCoroutine( "AddFriendshipLoop" );
		}
	}



	/// <summary>
	/// Converts whole gauges into items; a gauge is 200 for grade "A" and 100 otherwise. Example: a
	/// count of 250 on a 100 gauge finds 2 full gauges, subtracts 200 to leave 50, adds 2 of the
	/// hero's "FriendShip" items and gives the reward popup 2 entries. Below one gauge nothing
	/// changes.
	/// </summary>
	private void AddFriendshipItem()
	{
		string _tempKey = string.Format("{0}_Friendship", mHeroKey );
		int _friendship = csCashItemInfoManager.GetInstance().GetItemCount(_tempKey).IntValue();
		int _friendshipMax = (csHeroInfoManager.GetCurrentHeroGrade(mHeroKey) == "A") ? 200 : 100;
		if(_friendship >= _friendshipMax)
		{
			int _numOfFriendship = _friendship / _friendshipMax;
			csCashItemInfoManager.GetInstance().SubItemCount(_tempKey, _numOfFriendship * _friendshipMax);

			Dictionary<string, string> _heroData = csSingleton <csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, mHeroKey );

			string _fsiName = _heroData["FriendShip"];
			csEquipInfoManager.AddEquipItem( _fsiName, _numOfFriendship );

			for(int _idx = 0; _idx < _numOfFriendship; _idx++)
			{
				mShowRewardPopupController.mHeroFriendship.AddFriendshipItem( _fsiName );
			}
		}		
	}


	/// <summary>
	/// Returns true if the animation is already over; otherwise it stops the animation, draws the
	/// final remainder, converts full gauges and returns false. A second call returns true, so
	/// nothing is converted twice.
	/// </summary>
	public bool CheckItemLoopOver()
	{
		if(mIsCoroutineOver)
			return true;

		StopCoroutine("AddFriendshipLoop");
		mIsCoroutineOver = true;


		int _friendshipMax = (csHeroInfoManager.GetCurrentHeroGrade(mHeroKey) == "A") ? 200 : 100;
		string _tempKey = string.Format("{0}_Friendship", mHeroKey );
		int _friendship = csCashItemInfoManager.GetInstance().GetItemCount(_tempKey).IntValue();

		mFriendshipValueText.text = string.Format("{0}/{1}", _friendship % _friendshipMax, _friendshipMax);
		mFriendShipProgress.fillAmount = Mathf.Clamp01( (float)(_friendship % _friendshipMax) / _friendshipMax );

		AddFriendshipItem();
		return false;
	}



	/// <summary>
	/// Runs from the old total (count minus recent gain) up to the count, adding deltaTime × gain ×
	/// 3 each frame, so any positive gain takes about a third of a second. Example: count 130 and
	/// gain 60 on a 100 gauge starts at 70, climbs 180 per second, turns on the notice after
	/// passing 100, and ends at 30/100 with one item.
	/// </summary>
	private IEnumerator AddFriendshipLoop()
	{
		mIsCoroutineOver = false;

		int _friendshipMax = (csHeroInfoManager.GetCurrentHeroGrade(mHeroKey) == "A") ? 200 : 100;
		string _tempKey = string.Format("{0}_Friendship", mHeroKey );
		int _friendship = csCashItemInfoManager.GetInstance().GetItemCount(_tempKey).IntValue();
		int _friendshipTemp = csCashItemInfoManager.GetInstance().GetItemCount(_tempKey+"_Temp").IntValue();

		mGetNoticeObject.SetActive((_friendshipTemp > 0));
		
		float _startValue = _friendship - _friendshipTemp;
		mFriendshipValueText.text = string.Format("{0}/{1}", _friendship, _friendshipMax);
		mFriendShipProgress.fillAmount = Mathf.Clamp01( _friendship / _friendshipMax );
		float _value = _friendship - _startValue;

		yield return true;

		while(true)
		{
			_startValue += csTimeManager.deltaTime * _value * 3.0f;
			if(_startValue >= _friendshipMax)
			{
				mGetNoticeObject.SetActive(true);
			}

			// The product reaches zero or below once the running value gets to the count; with a
			// gain of 0 it is 0 straight away, so the loop ends on its first pass.
			if( (_friendship - _startValue) * _value <= 0.0f )
				break;


			// The shown value wraps at the gauge size, so the bar refills from empty each time it
			// passes a full gauge.
			mFriendshipValueText.text = string.Format("{0}/{1}", _startValue % _friendshipMax, _friendshipMax);
			mFriendShipProgress.fillAmount = Mathf.Clamp01( _startValue % _friendshipMax / _friendshipMax );

			yield return true;
		}

		mFriendshipValueText.text = string.Format("{0}/{1}", _friendship % _friendshipMax, _friendshipMax);
		mFriendShipProgress.fillAmount = Mathf.Clamp01( (float)(_friendship % _friendshipMax) / _friendshipMax );

		AddFriendshipItem();
		mIsCoroutineOver = true;
	}
}
