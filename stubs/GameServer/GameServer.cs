// Stands in for the game's server (file server for the table zip, the HTTP API, Socket.IO matching), on 127.0.0.1.
//
// GET  /settingfile/dev/RUS/settingfile.zip, /settingfile/prd/RUS/settingfile_X_Y_Z.zip, /RUS/settingfile.zip
//        -> zip of <data>/settingfile/*.xml, made on each request.
// POST /api/<Name>   form: token, uid (USER_ID) + the call's arguments -> JSON object {status, message, ...}
//        Names: ServerStateCheck, CheckPlayerLogin(type, uid), SetNickname(nick), GetRanking, GetRankingInfo,
//        SetRankReward(pastRankNo), GetRankMapInfo, GetRankingUser(rankMap, rankNo), SetRankSelect(rankMap),
//        GetRankCharacters(userId), GetRankingResult(list), GetResultRoom(roomId), SendResult(roomId, score, playTime),
//        AddTestLeaguePoint, GetRecentInfo(stage), GetRoomInfo(roomId), CheckVersionState(version), CheckCoupon(code),
//        UseCoupon(code), SetUserDataAll(data), GetUserDataAll, Time. Handlers in GameApi.cs.
// POST /socket.io/emit  form: sid, event ("join" [uid, lobbyKey] | "leave"), args (JSON array)
// GET  /socket.io/poll?sid=S -> JSON array of {event, args} queued for S ("matching" [roomId]: a second join in the lobby
//        makes one room of both waiting players; one waiting alone gets its own room at its 4th poll).
// Settings: <data>/server.json (open, version, season_seconds, banned), coupons: <data>/coupons.json.
// Players, coupon uses and the season are kept in the store file between runs, when Start is given one.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;

namespace GameServerStandIn
{
    public class GameServer : IDisposable
    {
        HttpListener mListener;
        GameState mState;
        GameApi mApi;
        string mStoreFile;
        // polls of each socket waiting alone in a lobby; at LONE_POLLS (the client polls every 0.5 s) it gets a room of its own
        Dictionary<string, int> mWaitPolls = new Dictionary<string, int>();
        const int LONE_POLLS = 4;

        public string Url { get; private set; }

        // storeFile: where the players are kept between runs (none: in memory only)
        public static GameServer Start(string dataFolder, int port = 0, string storeFile = null)
        {
            GameServer server = new GameServer();
            server.mState = new GameState(dataFolder);
            server.mStoreFile = storeFile;
            if (storeFile != null)
                server.mState.Load(storeFile);
            server.mApi = new GameApi(server.mState);
            for (int attempt = 0; ; attempt++)
            {
                int usePort = port != 0 ? port : FreePort();
                HttpListener listener = new HttpListener();
                listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", usePort));
                try
                {
                    listener.Start();
                }
                catch (HttpListenerException)
                {
                    listener.Close();
                    if (port != 0 || attempt >= 5)
                        throw;
                    continue;
                }
                server.mListener = listener;
                server.Url = string.Format("http://127.0.0.1:{0}", usePort);
                break;
            }
            Task.Run(server.Loop);
            return server;
        }

        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        async Task Loop()
        {
            while (mListener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await mListener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        void Handle(HttpListenerContext _context)
        {
            HttpListenerResponse response = _context.Response;
            try
            {
                string path = _context.Request.Url.AbsolutePath;
                string body = new StreamReader(_context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                if (path == "/RUS/settingfile.zip" || path == "/settingfile/dev/RUS/settingfile.zip"
                    || (path.StartsWith("/settingfile/prd/RUS/settingfile_") && path.EndsWith(".zip")))
                {
                    Send(response, 200, "application/zip", MakeZip());
                }
                else if (path.StartsWith("/api/") && _context.Request.HttpMethod == "POST")
                {
                    JsonObject reply;
                    lock (mState.Lock)
                    {
                        reply = mApi.Call(path.Substring(5), ParseForm(body));
                        if (mStoreFile != null)
                            mState.Save(mStoreFile);
                    }
                    Send(response, 200, "application/json", Encoding.UTF8.GetBytes(GameApi.ToJson(reply)));
                }
                else if (path == "/socket.io/emit" && _context.Request.HttpMethod == "POST")
                {
                    lock (mState.Lock)
                        Emit(ParseForm(body));
                    Send(response, 200, "application/json", Encoding.UTF8.GetBytes("{}"));
                }
                else if (path == "/socket.io/poll")
                {
                    JsonArray packets = new JsonArray();
                    string sid = _context.Request.QueryString["sid"] ?? string.Empty;
                    lock (mState.Lock)
                    {
                        if (mWaitPolls.ContainsKey(sid) && ++mWaitPolls[sid] >= LONE_POLLS)
                            foreach (KeyValuePair<string, List<KeyValuePair<string, string>>> lobby in mState.Lobbies)
                                if (lobby.Value.Exists(w => w.Key == sid))
                                {
                                    Match(lobby.Key);
                                    break;
                                }
                        List<JsonObject> queue;
                        if (mState.SocketQueues.TryGetValue(sid, out queue))
                        {
                            foreach (JsonObject packet in queue)
                                packets.Add(packet);
                            mState.SocketQueues.Remove(sid);
                        }
                    }
                    Send(response, 200, "application/json", Encoding.UTF8.GetBytes(GameApi.ToJson(packets)));
                }
                else
                {
                    Send(response, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
                }
            }
            catch (Exception e)
            {
                try
                {
                    Send(response, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
                }
                catch (Exception)
                {
                }
            }
        }

        static void Send(HttpListenerResponse _response, int _code, string _type, byte[] _bytes)
        {
            _response.StatusCode = _code;
            _response.ContentType = _type;
            _response.ContentLength64 = _bytes.Length;
            _response.OutputStream.Write(_bytes, 0, _bytes.Length);
            _response.Close();
        }

        // Last value wins for a repeated field (CheckPlayerLogin's argument uid follows the common uid field).
        static Dictionary<string, string> ParseForm(string _body)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in _body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = HttpUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                form[key] = eq < 0 ? string.Empty : HttpUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return form;
        }

        byte[] MakeZip()
        {
            MemoryStream stream = new MemoryStream();
            using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                foreach (string file in Directory.GetFiles(Path.Combine(mState.DataFolder, "settingfile"), "*.xml"))
                    zip.CreateEntryFromFile(file, Path.GetFileName(file));
            }
            return stream.ToArray();
        }

        void Emit(Dictionary<string, string> _form)
        {
            string sid, eventName, argsText;
            _form.TryGetValue("sid", out sid);
            _form.TryGetValue("event", out eventName);
            _form.TryGetValue("args", out argsText);
            if (string.IsNullOrEmpty(sid))
                return;
            JsonArray args = string.IsNullOrEmpty(argsText) ? new JsonArray() : JsonNode.Parse(argsText).AsArray();
            foreach (List<KeyValuePair<string, string>> waiting in mState.Lobbies.Values)
                waiting.RemoveAll(w => w.Key == sid);
            mWaitPolls.Remove(sid);
            if (eventName != "join" || args.Count < 1)
                return;
            string uid = args[0].ToString();
            string lobby = args.Count > 1 ? args[1].ToString() : "B_1";
            if (!mState.Lobbies.ContainsKey(lobby))
                mState.Lobbies[lobby] = new List<KeyValuePair<string, string>>();
            List<KeyValuePair<string, string>> lobbyList = mState.Lobbies[lobby];
            lobbyList.Add(new KeyValuePair<string, string>(sid, uid));
            mWaitPolls[sid] = 0;
            if (lobbyList.Count >= 2)
                Match(lobby);
        }

        // A room for the players waiting in _lobby, told to each of them.
        void Match(string _lobby)
        {
            List<KeyValuePair<string, string>> lobbyList = mState.Lobbies[_lobby];
            GameState.Room room = mState.MakeRoom(_lobby, lobbyList);
            foreach (KeyValuePair<string, string> w in lobbyList)
            {
                mState.Queue(w.Key, "matching", new JsonArray(room.Id));
                mWaitPolls.Remove(w.Key);
            }
            lobbyList.Clear();
        }

        public void Dispose()
        {
            if (mListener != null && mListener.IsListening)
            {
                mListener.Stop();
                mListener.Close();
            }
        }
    }
}
