// Stands in for the game's server: the state it keeps in memory (players, league seasons, rooms, coupons, sockets),
// and in a file between runs when given one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Xml;

namespace GameServerStandIn
{
    public class GameState
    {
        public static readonly string[] Leagues = { "Gress_League", "Desert_League", "Snowy_League", "Fantasy_League", "Lava_League" };
        public const int RoomSeconds = 600;

        public class Player
        {
            public string UserId, Type, PlatformUid, Token, Nick, BanText;
            public bool Banned;
            public int DataVersion, RankPoint;
            public JsonObject Data = new JsonObject();
            public Dictionary<int, LeagueEntry> Leagues = new Dictionary<int, LeagueEntry>();
            public HashSet<string> UsedCoupons = new HashSet<string>();
        }

        public class LeagueEntry
        {
            public string Map;
            public long Point;
            public bool RewardTaken;
        }

        public class Member
        {
            public string UserId;
            public long Score;
            public int PlayTime;
            public bool Sent;
        }

        public class Room
        {
            public string Id, Lobby, Field;
            public long Start, End;
            public bool Settled;
            public List<Member> Members = new List<Member>();
        }

        public class Coupon
        {
            public int UsesLeft;
            public JsonArray Rewards;
        }

        public readonly object Lock = new object();
        public string DataFolder;
        public bool Open = true;
        public string Version = "1.0.0";
        public long SeasonSeconds = 7 * 86400L;
        public int SeasonNo = 1;
        public long SeasonStart, SeasonEnd;
        public List<JsonObject> BanList = new List<JsonObject>();
        public Dictionary<string, Player> PlayersByLogin = new Dictionary<string, Player>();
        public Dictionary<string, Player> PlayersById = new Dictionary<string, Player>();
        public Dictionary<string, Player> PlayersByToken = new Dictionary<string, Player>();
        public Dictionary<string, Room> Rooms = new Dictionary<string, Room>();
        public Dictionary<string, Coupon> Coupons = new Dictionary<string, Coupon>();
        public Dictionary<string, List<KeyValuePair<string, string>>> Lobbies = new Dictionary<string, List<KeyValuePair<string, string>>>();
        public Dictionary<string, List<JsonObject>> SocketQueues = new Dictionary<string, List<JsonObject>>();
        public Dictionary<string, string> HeroGrades = new Dictionary<string, string>();
        public List<KeyValuePair<string, int>> AreaPoints = new List<KeyValuePair<string, int>>();
        int mNextUserId = 100001, mNextRoomId = 1;

        public GameState(string _dataFolder)
        {
            DataFolder = _dataFolder;
            string serverFile = Path.Combine(_dataFolder, "server.json");
            if (File.Exists(serverFile))
            {
                JsonObject s = JsonNode.Parse(File.ReadAllText(serverFile)).AsObject();
                if (s["open"] != null) Open = (bool)s["open"];
                if (s["version"] != null) Version = (string)s["version"];
                if (s["season_seconds"] != null) SeasonSeconds = Math.Max(1L, (long)s["season_seconds"]);
                if (s["banned"] != null)
                    foreach (JsonNode b in s["banned"].AsArray()) BanList.Add(b.AsObject());
            }
            string couponFile = Path.Combine(_dataFolder, "coupons.json");
            if (File.Exists(couponFile))
            {
                foreach (KeyValuePair<string, JsonNode> c in JsonNode.Parse(File.ReadAllText(couponFile)).AsObject())
                    Coupons[c.Key] = new Coupon { UsesLeft = (int)c.Value["uses"], Rewards = c.Value["rewards"].DeepClone().AsArray() };
            }
            foreach (Dictionary<string, string> row in ReadTable("Hero.xml"))
                HeroGrades[row["Key"]] = row["Rating"];
            foreach (Dictionary<string, string> row in ReadTable("Area_LeaguePoint.xml"))
                AreaPoints.Add(new KeyValuePair<string, int>(row["Key"], int.Parse(row["League_Point"])));
            AreaPoints.Sort((a, b) => a.Value.CompareTo(b.Value));
            SeasonStart = Now();
            SeasonEnd = SeasonStart + SeasonSeconds;
        }

        List<Dictionary<string, string>> ReadTable(string _file)
        {
            List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
            string path = Path.Combine(DataFolder, "settingfile", _file);
            if (!File.Exists(path))
                return rows;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(File.ReadAllText(path));
            foreach (XmlNode rowNode in doc.DocumentElement.ChildNodes)
            {
                Dictionary<string, string> row = new Dictionary<string, string>();
                foreach (XmlNode col in rowNode.ChildNodes)
                    row[col.Name] = col.InnerText;
                rows.Add(row);
            }
            return rows;
        }

        public static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        public void RollSeason()
        {
            while (Now() >= SeasonEnd)
            {
                SeasonNo++;
                SeasonStart = SeasonEnd;
                SeasonEnd = SeasonStart + SeasonSeconds;
            }
        }

        public Player Login(string _type, string _uid)
        {
            string loginKey = _type + ":" + _uid;
            Player p;
            if (!PlayersByLogin.TryGetValue(loginKey, out p))
            {
                p = new Player { UserId = (mNextUserId++).ToString(), Type = _type, PlatformUid = _uid };
                foreach (JsonObject b in BanList)
                {
                    if ((string)b["TYPE"] == _type && (string)b["UID"] == _uid)
                    {
                        p.Banned = true;
                        p.BanText = b["EXP"] != null ? (string)b["EXP"] : string.Empty;
                    }
                }
                PlayersByLogin[loginKey] = p;
                PlayersById[p.UserId] = p;
            }
            if (p.Banned)
                return p;
            if (p.Token != null)
                PlayersByToken.Remove(p.Token);
            p.Token = Guid.NewGuid().ToString("N");
            PlayersByToken[p.Token] = p;
            return p;
        }

        public Player FindPlayerByNick(string _nick)
        {
            return PlayersById.Values.FirstOrDefault(p => p.Nick != null && string.Equals(p.Nick, _nick, StringComparison.OrdinalIgnoreCase));
        }

        public List<KeyValuePair<Player, LeagueEntry>> LeagueMembers(int _seasonNo, string _map)
        {
            return PlayersById.Values
                .Where(p => p.Leagues.ContainsKey(_seasonNo) && p.Leagues[_seasonNo].Map == _map)
                .Select(p => new KeyValuePair<Player, LeagueEntry>(p, p.Leagues[_seasonNo]))
                .OrderByDescending(kv => kv.Value.Point).ThenBy(kv => kv.Key.UserId).ToList();
        }

        public static string TierOf(int _rankPoint)
        {
            string[] tiers = { "B", "S", "G", "P", "M", "H", "C" };
            return tiers[Math.Min(tiers.Length - 1, Math.Max(0, _rankPoint) / 1000)];
        }

        public string RoomFieldOf(int _rankPoint)
        {
            string field = AreaPoints.Count > 0 ? AreaPoints[0].Key : "Gress";
            foreach (KeyValuePair<string, int> area in AreaPoints)
                if (_rankPoint >= area.Value) field = area.Key;
            return field;
        }

        public string IconOf(Player _p)
        {
            string hero = _p != null && _p.Data["MainHero"] != null ? _p.Data["MainHero"].ToString() : null;
            if (hero == null || !HeroGrades.ContainsKey(hero))
                hero = HeroGrades.Keys.FirstOrDefault();
            if (hero == null)
                return string.Empty;
            return hero + "_" + HeroGrades[hero].Substring(0, 1);
        }

        public IEnumerable<Player> ActivePlayers()
        {
            return PlayersById.Values.Where(p => !p.Banned);
        }

        public int WorldRank(Player _p)
        {
            return ActivePlayers().Count(o => o.RankPoint > _p.RankPoint) + 1;
        }

        public Room MakeRoom(string _lobby, List<KeyValuePair<string, string>> _waiting)
        {
            Player first;
            PlayersById.TryGetValue(_waiting[0].Value, out first);
            Room room = new Room { Id = (mNextRoomId++).ToString(), Lobby = _lobby, Start = Now() };
            room.End = room.Start + RoomSeconds;
            room.Field = RoomFieldOf(first != null ? first.RankPoint : 0);
            foreach (KeyValuePair<string, string> w in _waiting)
                if (!room.Members.Any(m => m.UserId == w.Value))
                    room.Members.Add(new Member { UserId = w.Value });
            Rooms[room.Id] = room;
            return room;
        }

        public void SettleRoom(Room _room)
        {
            if (_room.Settled || (_room.Members.Any(m => !m.Sent) && Now() < _room.End))
                return;
            _room.Settled = true;
            List<Member> ranked = _room.Members.OrderByDescending(m => m.Score).ToList();
            int winners = Math.Max(1, ranked.Count / 2);
            for (int i = 0; i < winners && i < ranked.Count; i++)
            {
                Player p;
                if (ranked[i].Sent && PlayersById.TryGetValue(ranked[i].UserId, out p))
                    p.RankPoint += 100;
            }
        }

        // What the server keeps between runs of the Player (a relaunch of the app meets the same server):
        // the players, the coupons' uses left and the season; rooms and sockets end with the run.
        class Stored
        {
            public List<Player> Players;
            public Dictionary<string, int> CouponUses;
            public int SeasonNo;
            public long SeasonStart, SeasonEnd;
        }

        public void Load(string _file)
        {
            if (!File.Exists(_file))
                return;
            Stored stored = JsonSerializer.Deserialize<Stored>(File.ReadAllText(_file), StoreOptions);
            foreach (Player p in stored.Players)
            {
                PlayersByLogin[p.Type + ":" + p.PlatformUid] = p;
                PlayersById[p.UserId] = p;
                if (p.Token != null)
                    PlayersByToken[p.Token] = p;
                mNextUserId = Math.Max(mNextUserId, int.Parse(p.UserId) + 1);
            }
            if (stored.CouponUses != null)
                foreach (KeyValuePair<string, int> c in stored.CouponUses)
                    if (Coupons.ContainsKey(c.Key)) Coupons[c.Key].UsesLeft = c.Value;
            if (stored.SeasonNo > 0)
            {
                SeasonNo = stored.SeasonNo;
                SeasonStart = stored.SeasonStart;
                SeasonEnd = stored.SeasonEnd;
            }
        }

        public void Save(string _file)
        {
            Stored stored = new Stored { Players = PlayersById.Values.ToList(), SeasonNo = SeasonNo, SeasonStart = SeasonStart, SeasonEnd = SeasonEnd };
            stored.CouponUses = Coupons.ToDictionary(c => c.Key, c => c.Value.UsesLeft);
            File.WriteAllText(_file, JsonSerializer.Serialize(stored, StoreOptions));
        }

        static readonly JsonSerializerOptions StoreOptions = new JsonSerializerOptions { IncludeFields = true };

        public void Queue(string _sid, string _event, JsonArray _args)
        {
            if (!SocketQueues.ContainsKey(_sid))
                SocketQueues[_sid] = new List<JsonObject>();
            SocketQueues[_sid].Add(new JsonObject { ["event"] = _event, ["args"] = _args });
        }
    }
}
