using UnityEngine;
using UnityEngine.UI;
using BestHTTP.SocketIO;
using BestHTTP.SocketIO.Events;

/// <summary>
/// Ranking matchmaking indicator (Prefabs/popup/MatchingIndicatorPopup): opens the room socket with
/// the caller's "matching" handler and joins the lobby with the player's uid; on a match the popup
/// closes before the handler runs. Cancel leaves the room.
/// </summary>
public class csPopupMatchingIndicator : csPopup
{
	public Text mElapsedTimeText;

	private SocketIOCallback mOnMatching;
	private float mElapsedTime;

	public void ShowPopup(SocketIOCallback _onMatching, string _lobbyKey)
	{
		mIsCloseEscapeState = false;
		mOnMatching = _onMatching;
		mElapsedTime = 0f;
		csSolrofenSocketIOManager.GetInstance().CreateSocket_Room(OnMatching);
		csSolrofenSocketIOManager.GetInstance().Join(csSolrofenHttpManager.GetInstance().GetUId(), _lobbyKey);
	}

	private void OnMatching(Socket _socket, Packet _packet, params object[] _args)
	{
		SocketIOCallback onMatching = mOnMatching;
		mOnMatching = null;
		CloseObject();
		if (onMatching != null)
		{
			onMatching(_socket, _packet, _args);
		}
	}

	protected override void CustomUpdate()
	{
		mElapsedTime += Time.unscaledDeltaTime;
		int seconds = (int)mElapsedTime;
		mElapsedTimeText.text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
	}

	public void ButtonActionCancel()
	{
		mOnMatching = null;
		csSolrofenSocketIOManager.GetInstance().RemoveSocket_Room();
		CloseObject();
	}
}
