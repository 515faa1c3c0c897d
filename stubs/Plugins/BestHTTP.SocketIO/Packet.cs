// Stand-in for BestHTTP's Socket.IO Packet: the name of the event received.
namespace BestHTTP.SocketIO
{
	public sealed class Packet
	{
		public string EventName { get; private set; }

		public Packet(string eventName)
		{
			EventName = eventName;
		}
	}
}
