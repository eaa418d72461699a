// Stand-in for the game's servers: the in-memory state and the answers of the game API and mall
// (see Server.cs). Classes below carry the JSON names of the game's entities as member names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Stubs.Server
{
    internal class GameInfo { public int rank { get; set; } }

    internal class UserInfo
    {
        public string userId { get; set; }
        public int sex { get; set; }
        public string province { get; set; } = "";
        public string city { get; set; } = "";
        public string nickName { get; set; }
        public string county { get; set; } = "";
        public string headUrl { get; set; }
        public string alipayId { get; set; } = "";
        public string createTime { get; set; }
        public string updateTime { get; set; }
        public string phoneNum { get; set; } = "";
        public string token { get; set; }
        public int userType { get; set; }
        public string status { get; set; } = "0";
        public int cashBalance { get; set; }
        public int pointBalance { get; set; }
        public int signSerialDay { get; set; }
        public string openId { get; set; }
        public string unionId { get; set; }
        public GameInfo remark { get; set; }
    }

    internal class ShopItem
    {
        public int id { get; set; }
        public string name { get; set; }
        public string summary { get; set; }
        public string detail { get; set; }
        public int price { get; set; }
        public int priceExpress { get; set; }
        public string coverUrl { get; set; }
        public string coverUrlBig { get; set; }
    }

    internal class ExchangeRecord
    {
        public ShopItem product { get; set; }
        public string createdTime { get; set; }
        public string status { get; set; }
    }

    internal class GoodEntity
    {
        public string id { get; set; }
        public string name { get; set; }
        public string desc { get; set; }
        public string detail { get; set; }
        public int price { get; set; }
        public string poster { get; set; }
        public string posterBig { get; set; }
    }

    internal class GoodTrans
    {
        public string id { get; set; }
        public string goodId { get; set; }
        public string goodName { get; set; }
        public int count { get; set; }
        public int pointCost { get; set; }
        public string name { get; set; }
        public string phoneNum { get; set; }
        public string address { get; set; }
        public int pointBalance { get; set; }
        public string createTime { get; set; }
    }

    internal class WithDrawRecord
    {
        public string id { get; set; }
        public string taskCode { get; set; }
        public int cash { get; set; }
        public string createTime { get; set; }
        public string status { get; set; }
    }

    internal class SwitchEntry
    {
        public string channelId { get; set; }
        public string auditVersion { get; set; }
        public bool showAD { get; set; }
        public bool showMoreGame { get; set; }
    }

    public class ServerState
    {
        private class Account
        {
            public UserInfo User;
            public List<(string taskCode, int points, int cash)> Tasks = new List<(string, int, int)>();
            public List<WithDrawRecord> Withdraws = new List<WithDrawRecord>();
            public List<GoodTrans> GoodTrans = new List<GoodTrans>();
            public DateTime? LastSign;
        }

        // Error codes in the envelope: 1 not logged in, 2 a missing or bad field, 3 refused.
        private const string NotLoggedIn = "未登录";

        internal List<ShopItem> MallGoods = new List<ShopItem>();
        internal List<GoodEntity> Goods = new List<GoodEntity>();
        internal Dictionary<string, List<SwitchEntry>> Switches = new Dictionary<string, List<SwitchEntry>>();

        private static DateTime Now()
        {
            return DateTime.Now;
        }

        private readonly Dictionary<string, Account> byCode = new Dictionary<string, Account>();
        private readonly Dictionary<string, Account> byToken = new Dictionary<string, Account>();
        private readonly List<(string userId, ExchangeRecord record)> orders = new List<(string, ExchangeRecord)>();
        private int nextId = 1;

        internal static ServerState Load(string dataDir)
        {
            ServerState s = new ServerState();
            s.MallGoods = Read<List<ShopItem>>(dataDir, "mall-goods.json");
            s.Goods = Read<List<GoodEntity>>(dataDir, "goods.json");
            s.Switches = Read<Dictionary<string, List<SwitchEntry>>>(dataDir, "switch.json");
            return s;
        }

        private static T Read<T>(string dir, string name)
        {
            return JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(dir, name)), ServerStub.Json);
        }

        private string Time()
        {
            return Now().ToString("yyyy-MM-dd HH:mm:ss");
        }

        private string NewId()
        {
            return (nextId++).ToString();
        }

        // ---- mall ----

        internal object SubmitOrder(Dictionary<string, string> f)
        {
            string[] names = { "userId", "productId", "name", "phone", "address" };
            if (names.Any(n => ServerStub.Get(f, n) == ""))
            {
                return new { flag = false, code = 2 };
            }
            ShopItem item = MallGoods.FirstOrDefault(g => g.id.ToString() == ServerStub.Get(f, "productId"));
            if (item == null)
            {
                return new { flag = false, code = 1 };
            }
            orders.Add((ServerStub.Get(f, "userId"), new ExchangeRecord { product = item, createdTime = Time(), status = "pending" }));
            return new { flag = true, code = 0 };
        }

        internal List<ExchangeRecord> OrdersOf(string userId)
        {
            return orders.Where(o => userId != "" && o.userId == userId).Select(o => o.record).ToList();
        }

        // ---- game API ----

        private static object Ok(object data)
        {
            return new { code = 0, content = "成功", data = data };
        }

        private static object Fail(int code, string reason)
        {
            return new { code = code, content = reason, data = (object)null };
        }

        internal object Game(string ver, string action, string token, Dictionary<string, string> f)
        {
            if (action == "user/login")
            {
                return Login(ServerStub.Get(f, "code"));
            }
            Account a;
            if (string.IsNullOrEmpty(token) || !byToken.TryGetValue(token, out a))
            {
                return Fail(1, NotLoggedIn);
            }
            UserInfo u = a.User;
            string taskCode = ServerStub.Get(f, "taskCode");
            switch (action)
            {
                case "user/update_user":
                    return UpdateUser(u, f);
                case "user/query_user_task":
                    if (taskCode == "")
                    {
                        return Fail(2, "缺少 taskCode");
                    }
                    var mine = a.Tasks.Where(t => t.taskCode == taskCode).ToList();
                    return Ok(new { taskCode = taskCode, count = mine.Count, pointSum = mine.Sum(t => t.points), cashSum = mine.Sum(t => t.cash) });
                case "balance/query_balance":
                    return Ok(u);
                case "balance/add_balance_trans":
                    int points;
                    int cash;
                    if (taskCode == "" || !Int(f, "pointSum", out points) || !Int(f, "cashAmount", out cash) || points < 0 || cash < 0)
                    {
                        return Fail(2, "参数错误: taskCode, pointSum, cashAmount");
                    }
                    u.pointBalance += points;
                    u.cashBalance += cash;
                    a.Tasks.Add((taskCode, points, cash));
                    return Ok(new { taskCode = taskCode, taskDesc = "任务 " + taskCode, cashBalance = u.cashBalance, pointBalance = u.pointBalance });
                case "balance/query_award":
                    int rank;
                    if (taskCode == "" || !Rank(ServerStub.Get(f, "remark"), out rank))
                    {
                        return Fail(2, "参数错误: taskCode, remark");
                    }
                    return Ok(new { taskCode = taskCode, rank = rank, pointAward = rank * 100 });
                case "sign/query_sign":
                    return Ok(SignInfo(a));
                case "sign/update_sign":
                    DateTime today = Now().Date;
                    if (a.LastSign == today)
                    {
                        return Fail(3, "今天已签到");
                    }
                    u.signSerialDay = a.LastSign == today.AddDays(-1) ? u.signSerialDay + 1 : 1;
                    a.LastSign = today;
                    return Ok(SignInfo(a));
                case "balance/query_withdraw_data":
                    if (ver == "v2")
                    {
                        return Ok(new { cashBalance = u.cashBalance, pointBalance = u.pointBalance, withdrawCount = a.Withdraws.Count });
                    }
                    return Ok(new { cashBalance = u.cashBalance, withdrawCount = a.Withdraws.Count });
                case "balance/add_cash_trans":
                case "balance/add_cash_trans_v2":
                    int take;
                    if (!Int(f, "cash", out take) || take <= 0)
                    {
                        return Fail(2, "提现金额无效");
                    }
                    if (take > u.cashBalance)
                    {
                        return Fail(3, "余额不足");
                    }
                    u.cashBalance -= take;
                    WithDrawRecord w = new WithDrawRecord { id = NewId(), taskCode = taskCode, cash = take, createTime = Time(), status = "0" };
                    a.Withdraws.Add(w);
                    return Ok(new { id = w.id, taskCode = taskCode, cash = take, cashBalance = u.cashBalance, createTime = w.createTime });
                case "balance/query_withdraw_trans":
                    return Ok(a.Withdraws.Skip(Start(f)).ToList());
                case "balance/query_cash_trans":
                    return Ok(new { total = a.Withdraws.Count, list = a.Withdraws.Skip(Start(f)).ToList() });
                case "good/query_good":
                    return Ok(new { total = Goods.Count, list = Goods.Skip(Start(f)).ToList() });
                case "trans/add_good_trans":
                    return AddGoodTrans(a, f);
                case "trans/query_good_trans":
                    return Ok(a.GoodTrans);
            }
            return Fail(2, "unknown action " + action);
        }

        // Any code logs in; one user per code. A new user starts with cash 0, points 0, rank 1.
        private object Login(string code)
        {
            Account a;
            if (!byCode.TryGetValue(code, out a))
            {
                string id = (byCode.Count + 1).ToString();
                string now = Time();
                a = new Account
                {
                    User = new UserInfo
                    {
                        userId = id, nickName = "玩家" + id, headUrl = "http://img.example/head/132x132/" + id + ".png",
                        createTime = now, updateTime = now, openId = "openid-" + code, unionId = "unionid-" + code,
                        remark = new GameInfo { rank = 1 },
                    },
                };
                byCode[code] = a;
            }
            a.User.token = Guid.NewGuid().ToString("N");
            byToken[a.User.token] = a;
            return Ok(a.User);
        }

        private object UpdateUser(UserInfo u, Dictionary<string, string> f)
        {
            string sex = ServerStub.Get(f, "sex");
            string remark = ServerStub.Get(f, "remark");
            int sexValue = 0;
            int rank = 0;
            if ((sex != "" && !int.TryParse(sex, out sexValue)) || (remark != "" && !Rank(remark, out rank)))
            {
                return Fail(2, "参数错误: sex, remark");
            }
            if (sex != "")
            {
                u.sex = sexValue;
            }
            if (remark != "")
            {
                u.remark = new GameInfo { rank = rank };
            }
            string value;
            if ((value = ServerStub.Get(f, "province")) != "") u.province = value;
            if ((value = ServerStub.Get(f, "city")) != "") u.city = value;
            if ((value = ServerStub.Get(f, "county")) != "") u.county = value;
            if ((value = ServerStub.Get(f, "alipayId")) != "") u.alipayId = value;
            if ((value = ServerStub.Get(f, "phoneNum")) != "") u.phoneNum = value;
            u.updateTime = Time();
            return Ok(u);
        }

        private object AddGoodTrans(Account a, Dictionary<string, string> f)
        {
            string[] names = { "goodId", "name", "phoneNum", "count", "address" };
            int count;
            if (names.Any(n => ServerStub.Get(f, n) == "") || !Int(f, "count", out count) || count <= 0)
            {
                return Fail(2, "请填写完整: goodId, name, phoneNum, count, address");
            }
            GoodEntity good = Goods.FirstOrDefault(g => g.id == ServerStub.Get(f, "goodId"));
            if (good == null)
            {
                return Fail(2, "商品不存在");
            }
            int cost = good.price * count;
            if (cost > a.User.pointBalance)
            {
                return Fail(3, "积分不足");
            }
            a.User.pointBalance -= cost;
            GoodTrans t = new GoodTrans
            {
                id = NewId(), goodId = good.id, goodName = good.name, count = count, pointCost = cost,
                name = ServerStub.Get(f, "name"), phoneNum = ServerStub.Get(f, "phoneNum"),
                address = ServerStub.Get(f, "address"), pointBalance = a.User.pointBalance, createTime = Time(),
            };
            a.GoodTrans.Add(t);
            return Ok(t);
        }

        // The serial days count only while the chain is alive (signed today or yesterday).
        private object SignInfo(Account a)
        {
            DateTime today = Now().Date;
            bool signToday = a.LastSign == today;
            bool alive = signToday || a.LastSign == today.AddDays(-1);
            return new { signSerialDay = alive ? a.User.signSerialDay : 0, signToday = signToday };
        }

        private static bool Int(Dictionary<string, string> f, string name, out int value)
        {
            return int.TryParse(ServerStub.Get(f, name), out value);
        }

        private static int Start(Dictionary<string, string> f)
        {
            int start;
            return Int(f, "startIndex", out start) && start > 0 ? start : 0;
        }

        // Reads n from a remark JSON like {"rank":n}.
        private static bool Rank(string json, out int rank)
        {
            rank = 0;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    JsonElement e;
                    return doc.RootElement.ValueKind == JsonValueKind.Object
                        && doc.RootElement.TryGetProperty("rank", out e) && e.TryGetInt32(out rank);
                }
            }
            catch (JsonException)
            {
                return false;
            }
        }
    }
}
