/*
 * Shows the league selection panel. It sets the title by mode, hooks RefreshRestTime into the
 * time-sync manager's "RankingEndTime" countdown when that key exists, and reloads the scroll
 * list. OnDisable removes the same callback.
 */
using Valvivel.JSON;
using UnityEngine;
using UnityEngine.UI;
using OneP.InfinityScrollView;

public class csPopupRanking_SelectField : MonoBehaviour
{
	public Text mRankingTypeText;
	public Text mRestTimeText;
	public InfinityScrollView mScrollView;

	public void RefreshUI( bool _isReal )
	{
		gameObject.SetActive( true );

		mRankingTypeText.text = _isReal ? LO.String( "Key_1709" ) : LO.String( "Key_1708" );

		if( csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime( "RankingEndTime" ) )
		{
			csSolrofenTimeSyncManager.GetInstance().AddFlowTimeDelegator( "RankingEndTime" , RefreshRestTime );
		}

		mScrollView.Setup( 5 , -1 );
		mScrollView.InternalReload();
	}

	/// <summary>
	/// Pairs with the subscription in RefreshUI so the countdown stops driving a hidden panel.
	/// </summary>
	void OnDisable()
	{
		if( csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime( "RankingEndTime" ) )
		{
			csSolrofenTimeSyncManager.GetInstance().RemoveFlowTimeDelegator( "RankingEndTime" , RefreshRestTime );
		}
	}

	private void RefreshRestTime()
	{
		int totalSeconds = csSolrofenTimeSyncManager.GetInstance().GetRestTime( "RankingEndTime" );

		// Hours are not wrapped into days: 3725 seconds shows "1:02:05", and 90000 shows
		// "25:00:00".
		mRestTimeText.text = string.Format( "{0}:{1:00}:{2:00}" , totalSeconds / 3600 , totalSeconds % 3600 / 60 , totalSeconds % 3600 % 60 );
	}
}
