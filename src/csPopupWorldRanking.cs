/*
 * Ranking board filled by two chained server requests. The first, with flag false, fetches the
 * player's own entry into mMyInfo. The second, with flag true, starts inside the first callback
 * whatever its outcome; it keeps up to 50 entries and sizes the scroll view. GetRankingInfo hands
 * entries out by index, and the loading indicator is hidden when the second reply arrives.
 */
using System.Collections.Generic;
using UnityEngine;

using Tabomsoft.JSON;
using Valvivel.JSON;
using UnityEngine.UI;
using OneP.InfinityScrollView;

public class csPopupWorldRanking : csPopup
{
	public csPopupWorldRankingItem mMyInfo; //내 정보
	public InfinityScrollView mScrollView; //랭킹 목록 스크롤 뷰
	//---------------------------------------------------------------------------------------ㅁ
	private List<Dictionary<string, string>> mRankInfoList = new List<Dictionary<string, string>>();

	/// <summary>
	/// Returns null past the end of the list; a negative index throws.
	/// </summary>
	public Dictionary<string, string> GetRankingInfo(int _index)
	{
		if (_index < mRankInfoList.Count)
		{
			return mRankInfoList[_index];
		}

		return null;
	}

	//팝업창 표시
	public override void ShowPopup(csPopupController _popupController, csEventReceiver _listener = null, string _tag = "")
	{
		base.ShowPopup(_popupController, _listener, _tag);
		
		RefreshUI();
	}

	void RefreshUI()
	{
		gameObject.SetActive(true);
		//첫베니는 본인 ID를 기준으로 표시
		csSolrofenHttpManager.GetInstance().GetRankingResult(
			delegate (JSONObject _result, csSolrofenHttpManager.ResponseStatus _status)
			{
				if (_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
				{
					JSONObject resultValue = _result.GetField("status");
					if (resultValue.str == "1") //랭킹 가져오기 성공 했을 때
					{
						JSONObject _scoreListJo = _result.GetField("result");
						Dictionary<string, string> keyValue = _scoreListJo.ToDictionary();
						mMyInfo.RefreshUI(keyValue);
					}
				}


				//둘 베니는 랭킹 최대 개수 기준으로
				csSolrofenHttpManager.GetInstance().GetRankingResult(
					delegate (JSONObject _result2, csSolrofenHttpManager.ResponseStatus _status2)
					{
						mPopupController.mLoadingIndicator.SetActive(false);
						if (_status2 == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
						{
							JSONObject resultValue = _result2.GetField("status");
							if (resultValue.str == "1") //랭킹 가져오기 성공 했을 때
							{
								JSONObject _scoreListJo = _result2.GetField("result");
								// Capped at 50: 80 results keep 50 and 12 keep 12.
								int resultCount = Mathf.Min(50, _scoreListJo.list.Count);
								// Cleared only on success, so a failed request leaves the previous
								// list and scroll view as they were.
								mRankInfoList.Clear();
								for (int i = 0; i < resultCount; ++i)
								{
									mRankInfoList.Add(_scoreListJo.list[i].ToDictionary());
								}

								mScrollView.Setup(resultCount, -1);
								mScrollView.InternalReload();
							}
						}
					}, true
				);
			}, false
		);
	}
}
