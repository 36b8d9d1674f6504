// Stands in for the game's server: answers HttpConst's requests from per-user state kept in memory.
// Every request is a JSON POST to /ROUTE with the caller's "userId" (empty for login); every reply is
// {"code":0,"msg":"...","data":{...}}, code != 0 meaning refused with msg.
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

public class GameServer
{
    class User
    {
        public string userId, openId, nickName, headUrl, sex, province, city, remark;
        public int pointBalance, cashBalance;
        public DateTime lastSignDay = DateTime.MinValue;
        public int serialDay;
        public bool hasWithdrawn;
        public Dictionary<string, int> taskCounts = new Dictionary<string, int>();
    }

    class Refused : Exception
    {
        public Refused(string msg) : base(msg) { }
    }

    // 新用户提现（客户端自建的 8001 选项）、连续签到的快速提现、普通提现
    static readonly (int cash, int days, string taskCode)[] NewUserOption = { (30, 0, "8001") };
    static readonly (int cash, int days, string taskCode)[] QuickOptions = { (50, 3, "8002"), (100, 7, "8003") };
    static readonly (int cash, int days, string taskCode)[] NormalOptions = { (2000, 0, "8101"), (5000, 0, "8102"), (10000, 0, "8103") };
    const int SignPoints = 1000;

    readonly HttpListener listener = new HttpListener();
    readonly object gate = new object();
    readonly Dictionary<string, User> usersById = new Dictionary<string, User>();
    readonly Dictionary<string, User> usersByCode = new Dictionary<string, User>();
    int nextUserId = 1001, nextTransId = 1;

    public GameServer(int port)
    {
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public void Start()
    {
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(ctx));
            }
        });
    }

    public void Stop()
    {
        listener.Stop();
        listener.Close();
    }

    void Serve(HttpListenerContext ctx)
    {
        var reply = new JsonObject();
        try
        {
            string text = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            var req = JsonNode.Parse(text).AsObject();
            lock (gate)
            {
                reply["data"] = Handle(ctx.Request.Url.AbsolutePath.Trim('/'), req);
            }
            reply["code"] = 0;
            reply["msg"] = "ok";
        }
        catch (Refused e)
        {
            reply["code"] = 1;
            reply["msg"] = e.Message;
        }
        catch (Exception e)
        {
            reply["code"] = 2;
            reply["msg"] = "请求错误: " + e.Message;
        }
        byte[] bytes = Encoding.UTF8.GetBytes(reply.ToJsonString());
        ctx.Response.ContentType = "application/json; charset=utf-8";
        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        ctx.Response.Close();
    }

    JsonNode Handle(string route, JsonObject req)
    {
        if (route == "login")
        {
            return UserJson(Login(Str(req, "code")));
        }
        if (!usersById.TryGetValue(Str(req, "userId") ?? "", out User u))
        {
            throw new Refused("用户不存在，请先登录");
        }
        switch (route)
        {
            case "balance":
                return BalanceJson(u, null);
            case "addBalance":
            {
                string taskCode = Str(req, "taskCode");
                int point = Int(req, "point"), cash = Int(req, "cash");
                if (point < 0 || cash < 0) throw new Refused("金额错误");
                u.pointBalance += point;
                u.cashBalance += cash;
                Count(u, taskCode);
                return BalanceJson(u, taskCode);
            }
            case "award":
            {
                // 1-3 关和每第 5 关奖励现金 10 分，其他关奖励积分 20 + 关数
                int level = Int(req, "level");
                bool cash = level <= 3 || level % 5 == 0;
                return new JsonObject { ["cashAmount"] = cash ? 10 : 0, ["pointSum"] = cash ? 0 : 20 + level };
            }
            case "updateUser":
                foreach (var kv in req)
                {
                    string v = kv.Value?.GetValue<string>();
                    switch (kv.Key)
                    {
                        case "openId": u.openId = v; break;
                        case "nickName": u.nickName = v; break;
                        case "headUrl": u.headUrl = v; break;
                        case "sex": u.sex = v; break;
                        case "province": u.province = v; break;
                        case "city": u.city = v; break;
                        case "remark": u.remark = v; break;
                    }
                }
                return UserJson(u);
            case "task":
            {
                string taskCode = Str(req, "taskCode");
                u.taskCounts.TryGetValue(taskCode ?? "", out int n);
                return new JsonObject { ["taskCode"] = taskCode, ["taskDesc"] = TaskDesc(taskCode), ["finishCount"] = n };
            }
            case "querySign":
                return SignJson(u);
            case "sign":
                if (u.lastSignDay == DateTime.Today) throw new Refused("今日已签到");
                u.serialDay = CurrentRun(u) + 1;
                u.lastSignDay = DateTime.Today;
                u.pointBalance += SignPoints;
                Count(u, "6000");
                return SignJson(u);
            case "queryWithdraw":
                return new JsonObject
                {
                    ["isNewUser"] = !u.hasWithdrawn,
                    ["quickWithdrawData"] = OptionsJson(QuickOptions),
                    ["normalWithdrawData"] = OptionsJson(NormalOptions),
                    ["cashBalance"] = u.cashBalance,
                    ["isSignDay"] = u.lastSignDay == DateTime.Today,
                    ["serialDay"] = CurrentRun(u),
                };
            case "withdraw":
                return Withdraw(u, Str(req, "taskCode"), Int(req, "cash"));
        }
        throw new Refused("未知请求: " + route);
    }

    User Login(string code)
    {
        if (string.IsNullOrEmpty(code)) throw new Refused("登录失败: 缺少 code");
        if (!usersByCode.TryGetValue(code, out User u))
        {
            string id = (nextUserId++).ToString();
            // 新用户红包：正好是新用户提现的金额
            u = new User { userId = id, openId = "o_" + code, nickName = "玩家" + id, cashBalance = NewUserOption[0].cash };
            usersByCode[code] = u;
            usersById[id] = u;
        }
        return u;
    }

    JsonObject Withdraw(User u, string taskCode, int cash)
    {
        var option = NewUserOption.Concat(QuickOptions).Concat(NormalOptions).FirstOrDefault(o => o.taskCode == taskCode);
        if (option.taskCode == null || option.cash != cash) throw new Refused("提现金额错误.");
        if (taskCode == NewUserOption[0].taskCode && u.hasWithdrawn) throw new Refused("仅限新用户提现.");
        if (cash > u.cashBalance) throw new Refused("提现余额不足.");
        if (option.days > CurrentRun(u)) throw new Refused("签到天数不够.");
        u.cashBalance -= cash;
        u.hasWithdrawn = true;
        Count(u, taskCode);
        string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        int id = nextTransId++;
        return new JsonObject
        {
            ["id"] = id.ToString(), ["userId"] = u.userId, ["sum"] = cash, ["source"] = "", ["taskCode"] = taskCode,
            ["taskDesc"] = TaskDesc(taskCode), ["balanceNow"] = u.cashBalance, ["withdrawType"] = "XJ",
            ["transSerialNum"] = "T" + DateTime.Now.ToString("yyyyMMdd") + id.ToString("D6"),
            ["createTime"] = now, ["updateTime"] = now,
        };
    }

    // 连续签到天数：最后一次签到是今天或昨天时才算数
    static int CurrentRun(User u)
    {
        return u.lastSignDay >= DateTime.Today.AddDays(-1) ? u.serialDay : 0;
    }

    static void Count(User u, string taskCode)
    {
        u.taskCounts.TryGetValue(taskCode ?? "", out int n);
        u.taskCounts[taskCode ?? ""] = n + 1;
    }

    static string TaskDesc(string taskCode)
    {
        switch (taskCode)
        {
            case "6000": return "每日签到";
            case "6010": return "过关奖励";
        }
        return taskCode != null && taskCode.StartsWith("8") ? "提现" : "任务" + taskCode;
    }

    static JsonObject UserJson(User u)
    {
        return new JsonObject
        {
            ["userId"] = u.userId, ["openId"] = u.openId, ["nickName"] = u.nickName, ["headUrl"] = u.headUrl,
            ["pointBalance"] = u.pointBalance, ["cashBalance"] = u.cashBalance, ["remark"] = u.remark,
        };
    }

    static JsonObject BalanceJson(User u, string taskCode)
    {
        return new JsonObject
        {
            ["userId"] = u.userId, ["taskCode"] = taskCode, ["taskDesc"] = taskCode == null ? null : TaskDesc(taskCode),
            ["pointBalance"] = u.pointBalance, ["cashBalance"] = u.cashBalance,
        };
    }

    static JsonObject SignJson(User u)
    {
        return new JsonObject { ["serialDay"] = CurrentRun(u), ["isSignDay"] = u.lastSignDay == DateTime.Today };
    }

    static JsonArray OptionsJson((int cash, int days, string taskCode)[] options)
    {
        var array = new JsonArray();
        foreach (var o in options)
        {
            array.Add(new JsonObject { ["cashAmount"] = o.cash, ["days"] = o.days, ["taskCode"] = o.taskCode });
        }
        return array;
    }

    static string Str(JsonObject req, string name)
    {
        return req[name]?.GetValue<string>();
    }

    static int Int(JsonObject req, string name)
    {
        return req[name]?.GetValue<int>() ?? 0;
    }
}
