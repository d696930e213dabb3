// Stand-in server: events, sign-in, gift codes and bulletins. The events are the server's own rows:
//   at hall login: RpcPushBulletin (the server's bulletin: id/title/text/showTime/start ms/end ms/vipShow)
//   RpcGetEvents -> RpcGetEventsBack(events JSON (GameEvent_new), user rows "actionType~id~data..." '!'-separated)
//   RpcGetEventDescStr(id, -1 all) -> RpcGetEventDescStrBack(the events JSON (GameEvent), JSON of each one's player
//   param: the login award's seconds until it can be taken again, 0 when it can)
//   RpcSign(makeUp) -> the day's sign (a make-up sign takes a missed day for 30 diamonds): signaward.xml's row of the
//   n-th sign, and the event's extra award at its sign counts -> award, RpcGetEventAwardBack(user row)
//   RpcGetEventAward(id) -> today's login award, RpcGetEventAwardBack(user row)
//   RpcGetGiftByCode(code) -> the code's award once an account, or RpcSaveDBException("GIFT_CODE_ERROR")
namespace GameServer
{
    using System;
    using System.Collections.Generic;
    using System.Text.Json;
    using System.Xml.Linq;

    public static partial class LobbyService
    {
        public const int EVENT_LOGIN_AWARD = 1, EVENT_SIGN = 2, EVENT_MONTH_CARD = 3;
        public const int MAKE_UP_SIGN_RMB = 30;
        // gift codes: code, money, diamonds, propId, count
        private static readonly object[][] GIFT_CODES = { new object[] { "WELCOME", 200, 100, 5001, 2 } };
        private static readonly DateTime bulletinSince = DateTime.Now;

        private static void HallDataEvents(Peer peer)
        {
            long start = new DateTimeOffset(bulletinSince).ToUnixTimeMilliseconds();
            peer.Send("RpcPushBulletin", "1/服务器公告/本服务器自" + bulletinSince.ToString("yyyy-MM-dd HH:mm") + "起运行/5/" + start + "/"
                + (start + 7L * 24 * 3600 * 1000) + "/-1");
        }

        // the events: login award (type 100, once a day), sign-in (type 106, extra awards at 2 and 5 signs), month card (type
        // 8, 10 diamonds a day; no account holds one: recharges are never paid)
        private static string EventsJson()
        {
            DateTime month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            return JsonSerializer.Serialize(new object[]
            {
                Event(EVENT_LOGIN_AWARD, 100, "每日登录", month, JsonSerializer.Serialize(new
                {
                    req = "1",
                    item = new object[] { new { mny = 100, pId = new[] { 5001 }, pCnt = new[] { 1 } } },
                })),
                Event(EVENT_SIGN, 106, "每日签到", month, JsonSerializer.Serialize(new
                {
                    req = "2;5",
                    item = new object[] { new { mny = 200 }, new { pId = new[] { 7002 }, pCnt = new[] { 1 } } },
                })),
                Event(EVENT_MONTH_CARD, 8, "月卡", month, JsonSerializer.Serialize(new { req = "1", item = new object[] { new { rmb = 10 } } })),
            });
        }

        private static object Event(int id, int type, string name, DateTime month, string award)
        {
            string from = month.ToString("yyyy-MM-dd HH:mm:ss"), to = month.AddMonths(1).ToString("yyyy-MM-dd HH:mm:ss");
            return new
            {
                id, type, eventname = name, eventdesc = name, starttime = from, endtime = to, awardstarttime = from,
                awardendtime = to, awarddesc = name, jsonParams = award, hasTop = false,
            };
        }

        private static JsonElement EventAward(int id)
        {
            foreach (JsonElement e in JsonDocument.Parse(EventsJson()).RootElement.EnumerateArray())
            {
                if (e.GetProperty("id").GetInt32() == id)
                {
                    return JsonDocument.Parse(e.GetProperty("jsonParams").GetString()).RootElement;
                }
            }
            return default(JsonElement);
        }

        private static void GiveItem(Peer peer, Account a, JsonElement item)
        {
            JsonElement v;
            List<int> props = new List<int>();
            if (item.TryGetProperty("pId", out v))
            {
                JsonElement cnt = item.GetProperty("pCnt");
                for (int i = 0; i < v.GetArrayLength(); i++)
                {
                    props.Add(v[i].GetInt32());
                    props.Add(cnt[i].GetInt32());
                }
            }
            GiveAward(peer, a, item.TryGetProperty("mny", out v) ? v.GetInt32() : 0, item.TryGetProperty("rmb", out v) ? v.GetInt32() : 0,
                item.TryGetProperty("exp", out v) ? v.GetInt32() : 0, props.ToArray());
        }

        // RpcGetEvents() -> RpcGetEventsBack(events, user rows)
        private static void RpcGetEvents(Peer peer, object[] args)
        {
            Account a = peer.account;
            lock (a)
            {
                peer.Send("RpcGetEventsBack", EventsJson(), a.LoginAwardRow(EVENT_LOGIN_AWARD, DateTime.Today) + "!" + a.SignRow(EVENT_SIGN, DateTime.Today));
            }
        }

        // RpcGetEventDescStr(eventId) -> RpcGetEventDescStrBack(events, params)
        private static void RpcGetEventDescStr(Peer peer, object[] args)
        {
            Account a = peer.account;
            int id = EconomyArg.Int(args, 0);
            List<object> events = new List<object>();
            List<string> param = new List<string>();
            lock (a)
            {
                foreach (JsonElement e in JsonDocument.Parse(EventsJson()).RootElement.EnumerateArray())
                {
                    int eventId = e.GetProperty("id").GetInt32();
                    if (id != -1 && id != eventId)
                    {
                        continue;
                    }
                    events.Add(new
                    {
                        id = eventId, type = e.GetProperty("type").GetInt32(), name = e.GetProperty("eventname").GetString(),
                        desc = e.GetProperty("eventdesc").GetString(), startTime = e.GetProperty("starttime").GetString(),
                        endTime = e.GetProperty("endtime").GetString(), haveTops = e.GetProperty("hasTop").GetBoolean(),
                        awardStartTime = e.GetProperty("awardstarttime").GetString(),
                        awardEndTime = e.GetProperty("awardendtime").GetString(), awardDesc = e.GetProperty("awarddesc").GetString(),
                    });
                    param.Add(eventId != EVENT_LOGIN_AWARD ? string.Empty : a.loginAwardTaken.Date != DateTime.Today ? "0"
                        : ((int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds).ToString());
                }
            }
            peer.Send("RpcGetEventDescStrBack", JsonSerializer.Serialize(events), JsonSerializer.Serialize(param));
        }

        // RpcSign(makeUp)
        private static void RpcSign(Peer peer, object[] args)
        {
            Account a = peer.account;
            bool makeUp = args.Length > 0 && args[0] is bool && (bool)args[0];
            DateTime today = DateTime.Today;
            lock (a)
            {
                int day = today.Day;
                if (makeUp)
                {
                    if (a.MissedDays(today) == 0 || a.rmb < MAKE_UP_SIGN_RMB)
                    {
                        return;
                    }
                    a.rmb -= MAKE_UP_SIGN_RMB;
                    for (day = 1; (a.signedDays & (1 << day)) != 0; day++)
                    {
                    }
                }
                else if (a.SignedToday(today))
                {
                    return;
                }
                a.signedDays |= 1 << day;
                a.signs++;
                List<XElement> rows = EconomyTables.Rows("signaward.xml", "sign");
                XElement row = rows[(a.signs - 1) % rows.Count];
                GiveAward(peer, a, 0, 0, 0, new[] { EconomyTables.Int(row, "propId"), EconomyTables.Int(row, "cnt") });
                JsonElement award = EventAward(EVENT_SIGN);
                string[] counts = award.GetProperty("req").GetString().Split(';');
                int extra = Array.IndexOf(counts, a.signs.ToString());
                if (extra >= 0)
                {
                    GiveItem(peer, a, award.GetProperty("item")[extra]);
                }
                peer.Send("RpcGetEventAwardBack", a.SignRow(EVENT_SIGN, today));
            }
        }

        // RpcGetEventAward(eventId): today's login award
        private static void RpcGetEventAward(Peer peer, object[] args)
        {
            Account a = peer.account;
            lock (a)
            {
                if (EconomyArg.Int(args, 0) != EVENT_LOGIN_AWARD || a.loginAwardTaken.Date == DateTime.Today)
                {
                    return;
                }
                a.loginAwardTaken = DateTime.Today;
                GiveItem(peer, a, EventAward(EVENT_LOGIN_AWARD).GetProperty("item")[0]);
                peer.Send("RpcGetEventAwardBack", a.LoginAwardRow(EVENT_LOGIN_AWARD, DateTime.Today));
            }
        }

        // RpcGetGiftByCode(code)
        private static void RpcGetGiftByCode(Peer peer, object[] args)
        {
            Account a = peer.account;
            string code = Arg.Str(args, 0);
            object[] gift = Array.Find(GIFT_CODES, g => (string)g[0] == code);
            lock (a)
            {
                if (gift == null || a.giftCodes.Contains(code))
                {
                    peer.Send("RpcSaveDBException", "GIFT_CODE_ERROR");
                    return;
                }
                a.giftCodes.Add(code);
                GiveAward(peer, a, (int)gift[1], (int)gift[2], 0, new[] { (int)gift[3], (int)gift[4] });
            }
        }
    }
}
