// Part of the BestHTTP Socket.IO stand-in: the hidden object whose coroutine sends a Socket's emits in order and
// polls the server every 0.5 s (realtime), finishing on the frame loop; it removes itself once the socket is closed.
using System.Collections;
using UnityEngine;

namespace BestHTTP.SocketIO
{
	internal sealed class SocketPoller : MonoBehaviour
	{
		public void Run(Socket socket)
		{
			StartCoroutine(Loop(socket));
		}

		private IEnumerator Loop(Socket socket)
		{
			while (true)
			{
				while (socket.mPendingEmits.Count > 0)
				{
					WWW emit = new WWW(socket.EmitUrl, socket.mPendingEmits.Dequeue());
					yield return emit;
					if (!string.IsNullOrEmpty(emit.error)) Debug.LogError("Socket.IO emit failed: " + emit.error);
				}
				if (!socket.IsOpen) break;
				WWW poll = new WWW(socket.PollUrl);
				yield return poll;
				if (string.IsNullOrEmpty(poll.error)) socket.Dispatch(poll.text);
				else Debug.LogError("Socket.IO poll failed: " + poll.error);
				yield return new WaitForSecondsRealtime(0.5f);
			}
			Destroy(gameObject);
		}
	}
}
