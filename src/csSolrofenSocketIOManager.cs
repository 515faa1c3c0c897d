using BestHTTP.SocketIO;
using BestHTTP.SocketIO.Events;

// Socket.IO connection for ranking matchmaking: "join" [uid, lobbyKey] puts the player in a lobby,
// the server answers "matching" [roomId] when a room is made, "leave" takes the player out.
public class csSolrofenSocketIOManager
{
    public enum Type_Socket
    {
        Type_Socket_RoomInfo,
    }

    private const string SOCKET_URL = "https://api.example";
    private const string DEFAULT_LOBBY_KEY = "B_1";

    private static csSolrofenSocketIOManager _instance;

    private Socket mRoomSocket;

    public static csSolrofenSocketIOManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new csSolrofenSocketIOManager();
        }
        return _instance;
    }

    public void CreateSocket_Room(SocketIOCallback _onMatching)
    {
        RemoveSocket_Room();
        mRoomSocket = new Socket(SOCKET_URL);
        mRoomSocket.On("matching", _onMatching);
    }

    public void Join(string _uid, string _lobbyKey = DEFAULT_LOBBY_KEY)
    {
        if (mRoomSocket != null)
        {
            mRoomSocket.Emit("join", _uid, _lobbyKey);
        }
    }

    public bool IsHaveSocket(Type_Socket _type)
    {
        return _type == Type_Socket.Type_Socket_RoomInfo && mRoomSocket != null;
    }

    public void RemoveSocket_Room()
    {
        if (mRoomSocket != null)
        {
            mRoomSocket.Emit("leave");
            mRoomSocket.Disconnect();
            mRoomSocket = null;
        }
    }
}
