// Stand-in for BestHTTP's Socket.IO Packet: the event name and its JSON argument array as received.
namespace BestHTTP.SocketIO
{
	public sealed class Packet
	{
		public string EventName { get; private set; }
		public string Payload { get; private set; }

		public Packet(string eventName, string payload)
		{
			EventName = eventName;
			Payload = payload;
		}
	}
}
