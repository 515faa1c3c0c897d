// Stands in for the game's server: the API calls of csSolrofenHttpManager, answered from GameState.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public class GameApi
    {
        static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.Default };
        GameState S;

        public GameApi(GameState _state)
        {
            S = _state;
        }

        public static string ToJson(JsonNode _node)
        {
            return _node.ToJsonString(JsonOptions);
        }

        static JsonObject Reply(string _status, string _message, JsonNode _result = null)
        {
            JsonObject reply = new JsonObject { ["status"] = _status, ["message"] = _message };
            if (_result != null)
                reply["result"] = _result;
            return reply;
        }

        static JsonObject Ok(JsonNode _result = null)
        {
            return Reply("1", "success", _result);
        }

        static string Arg(Dictionary<string, string> _form, string _key)
        {
            string value;
            return _form.TryGetValue(_key, out value) && value != null ? value : string.Empty;
        }

        static string Str(long _value)
        {
            return _value.ToString(CultureInfo.InvariantCulture);
        }

        public JsonObject Call(string _name, Dictionary<string, string> _form)
        {
            S.RollSeason();
            switch (_name.ToLowerInvariant())
            {
                case "serverstatecheck": return ServerStateCheck();
                case "checkplayerlogin": return CheckPlayerLogin(Arg(_form, "type"), Arg(_form, "uid"));
                case "checkversionstate": return CheckVersionState(Arg(_form, "version"));
                case "time": return Ok(new JsonObject { ["time"] = Str(GameState.Now()) });
            }
            GameState.Player p;
            if (!S.PlayersByToken.TryGetValue(Arg(_form, "token"), out p) || (Arg(_form, "uid") != string.Empty && Arg(_form, "uid") != p.UserId))
                return Reply("-10", "invalid token");
            switch (_name.ToLowerInvariant())
            {
                case "setnickname": return SetNickname(p, Arg(_form, "nick"));
                case "getranking": return GetRanking();
                case "getrankinginfo": return GetRankingInfo(p);
                case "setrankreward": return SetRankReward(p, Arg(_form, "pastRankNo"));
                case "getrankmapinfo": return GetRankMapInfo();
                case "getrankinguser": return GetRankingUser(p, Arg(_form, "rankMap"), Arg(_form, "rankNo"));
                case "setrankselect": return SetRankSelect(p, Arg(_form, "rankMap"));
                case "getrankcharacters": return GetRankCharacters(Arg(_form, "userId"));
                case "getrankingresult": return GetRankingResult(p, Arg(_form, "list") == "true");
                case "getresultroom": return RoomReply(p, Arg(_form, "roomId"));
                case "getroominfo": return RoomReply(p, Arg(_form, "roomId"));
                case "sendresult": return SendResult(p, Arg(_form, "roomId"), Arg(_form, "score"), Arg(_form, "playTime"));
                case "addtestleaguepoint":
                    p.RankPoint += 500;
                    return Ok(new JsonObject { ["RANK_POINT"] = Str(p.RankPoint) });
                case "getrecentinfo": return GetRecentInfo(p, Arg(_form, "stage"));
                case "checkcoupon": return Coupon(p, Arg(_form, "code"), false);
                case "usecoupon": return Coupon(p, Arg(_form, "code"), true);
                case "setuserdataall": return SetUserDataAll(p, Arg(_form, "data"));
                case "getuserdataall": return Ok(new JsonObject { ["DATA"] = p.Data.DeepClone(), ["DATA_VERSION"] = Str(p.DataVersion) });
            }
            return Reply("-1", "unknown call " + _name);
        }

        JsonObject ServerStateCheck()
        {
            string state = S.Open ? "1" : "0";
            JsonObject reply = Ok();
            reply["state_a"] = state;
            reply["version_a"] = S.Version;
            reply["state_i"] = state;
            reply["version_i"] = S.Version;
            return reply;
        }

        static int VersionValue(string _version)
        {
            int value;
            return int.TryParse(_version.Replace(".", string.Empty), out value) ? value : 0;
        }

        JsonObject CheckVersionState(string _version)
        {
            bool update = _version != string.Empty && VersionValue(_version) < VersionValue(S.Version);
            return Ok(new JsonObject { ["STATE"] = S.Open ? "1" : "0", ["VERSION"] = S.Version, ["NEED_UPDATE"] = update ? "Y" : "N" });
        }

        JsonObject CheckPlayerLogin(string _type, string _uid)
        {
            if (_type == string.Empty || _uid == string.Empty)
                return Reply("-2", "type and uid needed");
            GameState.Player p = S.Login(_type, _uid);
            if (p.Banned)
                return Reply("-66", "blocked", new JsonObject { ["USER_ID"] = p.UserId, ["EXP"] = p.BanText });
            return Ok(new JsonObject
            {
                ["ACCESSTOKEN"] = p.Token,
                ["USER_ID"] = p.UserId,
                ["DATA_VERSION"] = Str(p.DataVersion),
                ["__NICK"] = p.Nick ?? "false",
            });
        }

        // "-4": empty, too long or not letters/digits; "-3": taken by another player; "-5": already this player's nickname.
        JsonObject SetNickname(GameState.Player _p, string _nick)
        {
            if (_nick.Length < 2 || _nick.Length > 12 || !_nick.All(char.IsLetterOrDigit) || _nick == "false")
                return Reply("-4", "bad nickname");
            GameState.Player owner = S.FindPlayerByNick(_nick);
            if (owner == _p)
                return Reply("-5", "nickname unchanged");
            if (owner != null)
                return Reply("-3", "nickname taken");
            _p.Nick = _nick;
            return Ok(new JsonObject { ["NICK"] = _nick });
        }

        JsonObject GetRanking()
        {
            JsonObject leagues = new JsonObject();
            foreach (string league in GameState.Leagues)
            {
                JsonArray top = new JsonArray();
                List<KeyValuePair<GameState.Player, GameState.LeagueEntry>> members = S.LeagueMembers(S.SeasonNo, league);
                for (int i = 0; i < members.Count && i < 100; i++)
                {
                    top.Add(new JsonObject
                    {
                        ["RANK"] = Str(i + 1),
                        ["USER_ID"] = members[i].Key.UserId,
                        ["USER_NICK"] = members[i].Key.Nick ?? string.Empty,
                        ["POINT"] = Str(members[i].Value.Point),
                    });
                }
                leagues[league] = new JsonObject { ["USER_CNT"] = Str(members.Count), ["RANK_100"] = top };
            }
            return Ok(new JsonObject { ["RANK_NO"] = Str(S.SeasonNo), ["RANK_RESULT"] = leagues });
        }

        // Rank and percentage of a player in one league of one season; a non-member counts as a newcomer with 0 points.
        void LeagueStanding(GameState.Player _p, int _seasonNo, string _map, out int _rank, out string _percent, out long _point)
        {
            List<KeyValuePair<GameState.Player, GameState.LeagueEntry>> members = S.LeagueMembers(_seasonNo, _map);
            int index = members.FindIndex(kv => kv.Key == _p);
            _point = index >= 0 ? members[index].Value.Point : 0;
            long point = _point;
            _rank = members.Count(kv => kv.Value.Point > point) + 1;
            int total = members.Count + (index >= 0 ? 0 : 1);
            _percent = (100.0 * _rank / total).ToString("0.0", CultureInfo.InvariantCulture);
        }

        JsonObject GetRankingInfo(GameState.Player _p)
        {
            JsonObject reply = Ok();
            reply["rankInfo"] = new JsonObject { ["EXPIRE_TIMESTAMP"] = Str(S.SeasonEnd), ["RANK_NO"] = Str(S.SeasonNo), ["RANK_TYPE"] = "real" };
            int pastNo = _p.Leagues.Keys.Where(n => n < S.SeasonNo && !_p.Leagues[n].RewardTaken).DefaultIfEmpty(0).Max();
            if (pastNo > 0)
            {
                int rank;
                string percent;
                long point;
                LeagueStanding(_p, pastNo, _p.Leagues[pastNo].Map, out rank, out percent, out point);
                reply["pastData"] = new JsonObject
                {
                    ["PAST_RANK_TYPE"] = "real",
                    ["PAST_RANK_NO"] = Str(pastNo),
                    ["PAST_RANK_MAP"] = _p.Leagues[pastNo].Map,
                    ["PAST_RANKING"] = Str(rank),
                    ["PAST_RANKING_PERSENTAGE"] = point > 0 ? percent : "NULL",
                };
            }
            else
            {
                reply["pastData"] = new JsonArray();
            }
            GameState.LeagueEntry current;
            if (_p.Leagues.TryGetValue(S.SeasonNo, out current))
                reply["rankMap"] = new JsonObject { ["RANK_MAP"] = current.Map };
            else
                reply["rankMap"] = new JsonArray();
            return reply;
        }

        JsonObject SetRankReward(GameState.Player _p, string _pastRankNo)
        {
            int no;
            GameState.LeagueEntry entry;
            if (!int.TryParse(_pastRankNo, out no) || no >= S.SeasonNo || !_p.Leagues.TryGetValue(no, out entry) || entry.RewardTaken)
                return Reply("-2", "no reward for this season");
            entry.RewardTaken = true;
            return Ok(new JsonObject { ["PAST_RANK_NO"] = Str(no) });
        }

        JsonObject GetRankMapInfo()
        {
            JsonObject counts = new JsonObject();
            foreach (string league in GameState.Leagues)
                counts[league] = Str(S.LeagueMembers(S.SeasonNo, league).Count);
            return Ok(new JsonObject { ["RANK_MAP_USER_CNT"] = counts });
        }

        JsonObject GetRankingUser(GameState.Player _p, string _rankMap, string _rankNo)
        {
            int seasonNo;
            if (!int.TryParse(_rankNo, out seasonNo))
                seasonNo = S.SeasonNo;
            if (!GameState.Leagues.Contains(_rankMap))
                return Reply("-2", "unknown league");
            int rank;
            string percent;
            long point;
            LeagueStanding(_p, seasonNo, _rankMap, out rank, out percent, out point);
            return Ok(new JsonObject { ["RANK_MAP"] = _rankMap, ["RANK"] = Str(rank), ["PERSENTAGE"] = percent, ["POINT"] = Str(point) });
        }

        JsonObject SetRankSelect(GameState.Player _p, string _rankMap)
        {
            if (!GameState.Leagues.Contains(_rankMap))
                return Reply("-2", "unknown league");
            if (_p.Leagues.ContainsKey(S.SeasonNo))
                return Reply("-3", "league already chosen this season");
            _p.Leagues[S.SeasonNo] = new GameState.LeagueEntry { Map = _rankMap };
            return Ok(new JsonObject { ["RANK_MAP"] = _rankMap, ["RANK_NO"] = Str(S.SeasonNo) });
        }

        static string DataString(GameState.Player _p, string _key, string _default)
        {
            JsonNode node = _p.Data[_key];
            return node != null ? node.ToString() : _default;
        }

        // The heroes of the player's saved team: data "houseHeroList" {HeroList:[{HeroKey}]}, levels from "<hero>_Level"/"<hero>_Reinforce".
        JsonObject GetRankCharacters(string _userId)
        {
            GameState.Player target;
            JsonArray heroes = new JsonArray();
            if (!S.PlayersById.TryGetValue(_userId, out target))
                return Reply("-2", "unknown user", new JsonObject { ["CHARARCTERS"] = heroes });
            JsonNode house = target.Data["houseHeroList"];
            if (house is JsonValue)
                house = JsonNode.Parse(house.ToString());
            if (house != null && house["HeroList"] is JsonArray)
            {
                foreach (JsonNode hero in house["HeroList"].AsArray())
                {
                    string key = hero["HeroKey"].ToString();
                    heroes.Add(new JsonObject
                    {
                        ["HeroKey"] = key,
                        ["HeroLevel"] = DataString(target, key + "_Level", "1"),
                        ["HeroReinforce"] = DataString(target, key + "_Reinforce", "0"),
                    });
                }
            }
            return Ok(new JsonObject { ["USER_ID"] = _userId, ["CHARARCTERS"] = heroes });
        }

        JsonObject RankRecord(GameState.Player _p)
        {
            string tier = GameState.TierOf(_p.RankPoint);
            return new JsonObject
            {
                ["RANK"] = Str(S.WorldRank(_p)),
                ["USER_ID"] = _p.UserId,
                ["NICK"] = _p.Nick ?? string.Empty,
                ["RANK_NAME"] = tier,
                ["RANK_POINT"] = Str(_p.RankPoint),
                ["POINT"] = Str(_p.RankPoint),
            };
        }

        JsonObject GetRankingResult(GameState.Player _p, bool _list)
        {
            if (_list)
            {
                JsonArray top = new JsonArray();
                foreach (GameState.Player o in S.ActivePlayers().OrderByDescending(o => o.RankPoint).ThenBy(o => o.UserId).Take(100))
                    top.Add(RankRecord(o));
                return Ok(top);
            }
            JsonObject me = RankRecord(_p);
            me["RATING_KEY"] = GameState.TierOf(_p.RankPoint);
            me["RANK_ROOM_BG"] = S.RoomFieldOf(_p.RankPoint);
            me["LOBBY_KEY"] = GameState.TierOf(_p.RankPoint) + "_1";
            me["PERSENTAGE"] = (100.0 * S.WorldRank(_p) / S.ActivePlayers().Count()).ToString("0.0", CultureInfo.InvariantCulture);
            return Ok(me);
        }

        JsonObject RoomReply(GameState.Player _p, string _roomId)
        {
            GameState.Room room;
            if (!S.Rooms.TryGetValue(_roomId, out room))
            {
                JsonObject missing = Reply("-2", "unknown room", new JsonObject { ["RANK_GB"] = string.Empty });
                missing["memberList"] = new JsonArray();
                return missing;
            }
            S.SettleRoom(room);
            JsonArray members = new JsonArray();
            int place = 1;
            foreach (GameState.Member m in room.Members.OrderByDescending(m => m.Score))
            {
                GameState.Player o;
                S.PlayersById.TryGetValue(m.UserId, out o);
                members.Add(new JsonObject
                {
                    ["RANK"] = Str(place++),
                    ["USER_ID"] = m.UserId,
                    ["NICK"] = o != null && o.Nick != null ? o.Nick : string.Empty,
                    ["IN_GAME_SCORE"] = Str(m.Score),
                    ["PLAY_TIME"] = Str(m.PlayTime),
                    ["DEFAULT_CHA_ICON"] = S.IconOf(o),
                    ["RANK_NAME"] = GameState.TierOf(o != null ? o.RankPoint : 0),
                    ["RANK_POINT"] = Str(o != null ? o.RankPoint : 0),
                });
            }
            JsonObject reply = Ok(new JsonObject
            {
                ["ROOM_ID"] = room.Id,
                ["RANK_GB"] = room.Field,
                ["LOBBY_KEY"] = room.Lobby,
                ["START_DT_TIMESTAMP"] = Str(room.Start),
                ["END_DT_TIMESTAMP"] = Str(room.End),
            });
            reply["memberList"] = members;
            return reply;
        }

        // Records the score in the room (best of the reports) and as the league point of the current season.
        JsonObject SendResult(GameState.Player _p, string _roomId, string _score, string _playTime)
        {
            long score;
            int playTime;
            long.TryParse(_score, out score);
            int.TryParse(_playTime, out playTime);
            GameState.LeagueEntry entry;
            if (_p.Leagues.TryGetValue(S.SeasonNo, out entry))
                entry.Point = Math.Max(entry.Point, score);
            GameState.Room room;
            GameState.Member member = null;
            if (S.Rooms.TryGetValue(_roomId, out room))
                member = room.Members.FirstOrDefault(m => m.UserId == _p.UserId);
            if (member == null)
                return Reply(_roomId == string.Empty ? "1" : "-2", _roomId == string.Empty ? "success" : "not in this room");
            member.Score = Math.Max(member.Score, score);
            member.PlayTime = playTime;
            member.Sent = true;
            S.SettleRoom(room);
            return Ok(new JsonObject { ["ROOM_ID"] = room.Id, ["IN_GAME_SCORE"] = Str(member.Score) });
        }

        JsonObject GetRecentInfo(GameState.Player _p, string _stage)
        {
            GameState.Room recent = S.Rooms.Values.Where(r => r.Field == _stage && r.Members.Any(m => m.UserId == _p.UserId))
                .OrderByDescending(r => r.Start).FirstOrDefault();
            if (recent == null)
                return Ok();
            return Ok(new JsonObject
            {
                ["ROOM_ID"] = recent.Id,
                ["RANK_GB"] = recent.Field,
                ["START_DT_TIMESTAMP"] = Str(recent.Start),
                ["END_DT_TIMESTAMP"] = Str(recent.End),
            });
        }

        // COUPON_INFO: the coupon's rewards [{ITEM_KEY, ITEM_COUNT}]; empty when refused ("-2" unknown, "-3" used by you, "-4" used up).
        JsonObject Coupon(GameState.Player _p, string _code, bool _use)
        {
            GameState.Coupon coupon;
            string status = "1";
            if (!S.Coupons.TryGetValue(_code, out coupon))
                status = "-2";
            else if (_p.UsedCoupons.Contains(_code))
                status = "-3";
            else if (coupon.UsesLeft <= 0)
                status = "-4";
            JsonObject result = new JsonObject { ["COUPON_CODE"] = _code };
            if (status != "1")
            {
                result["COUPON_INFO"] = new JsonArray();
                return Reply(status, "coupon refused", result);
            }
            result["COUPON_INFO"] = coupon.Rewards.DeepClone();
            if (_use)
            {
                coupon.UsesLeft--;
                _p.UsedCoupons.Add(_code);
            }
            return Ok(result);
        }

        JsonObject SetUserDataAll(GameState.Player _p, string _data)
        {
            JsonObject data;
            try
            {
                data = JsonNode.Parse(_data) as JsonObject;
            }
            catch (JsonException)
            {
                data = null;
            }
            if (data == null)
                return Reply("-2", "data must be a JSON object");
            _p.Data = data;
            _p.DataVersion++;
            return Ok(new JsonObject { ["DATA_VERSION"] = Str(_p.DataVersion) });
        }
    }
}
