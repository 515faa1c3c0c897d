/*
 * Shows another user's character list. ShowUserInfo hides the base popup and this panel, sets the
 * nickname, and requests that user's characters by USER_ID. On a successful response whose status
 * is "1", it shows the panel and fills the slots in order, clearing any slot beyond the returned
 * count. Otherwise ButtonActionClose restores the base popup.
 */
using System.Collections.Generic;
using Valvivel.JSON;
using UnityEngine;
using UnityEngine.UI;

public class csPopupRanking_UserInfo : MonoBehaviour
{
	public csPopupRanking mRankingPopupController;

	public Text mUserNameText;
	public List<csPopupRanking_UserInfo_Item> mItemList = new List<csPopupRanking_UserInfo_Item>();

	public void ShowUserInfo( JSONObject _userInfo )
	{
		mRankingPopupController.mPopupBase.SetActive( false );
		// The panel stays hidden until the response arrives, so nothing is shown with stale slot
		// data.
		gameObject.SetActive( false );

		mUserNameText.text = csSolrofenHttpManager.GetInstance().DecodeEncodedNonAsciiCharacters( _userInfo.GetField( "USER_NICK" ).str );

		csSolrofenHttpManager.GetInstance().GetRankCharacters
		(
			( JSONObject _resultObject1 , csSolrofenHttpManager.ResponseStatus _status1 ) =>
			{
				if( _status1 == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success && _resultObject1.GetField( "status" ).str == "1" )
				{
					gameObject.SetActive( true );

					// Slot i gets the i-th returned character; slots past the end of the returned
					// list are cleared with null.
					for( int i = 0 ; i < mItemList.Count ; i++ )
					{
						if( i < _resultObject1.GetField( "result" ).GetField( "CHARARCTERS" ).Count )
						{
							mItemList[i].SetHeroInfo( _resultObject1.GetField( "result" ).GetField( "CHARARCTERS" )[i] );
						}
						else
						{
							mItemList[i].SetHeroInfo( null );
						}
					}
				}
				else
				{
					// On a failed request or a status other than "1", the base popup comes back
					// and this panel stays hidden.
					ButtonActionClose();
				}
			} ,
			_userInfo.GetField( "USER_ID" ).str
		);
	}

	public void ButtonActionClose()
	{
		mRankingPopupController.mPopupBase.SetActive( true );
		gameObject.SetActive( false );
	}
}
