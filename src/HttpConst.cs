/*
 * Wraps the game server's JSON POST API. Each public method builds a body dictionary and hands it
 * to Post, which adds the stored userId, sends the body to Config.serverUrl plus the route, and
 * maps the reply's data onto the requested entity type. QueryBalance, AddBalance and AddCashTrans
 * first write the returned balances into the UserInfoEntity singleton and save it locally, then
 * run the caller's callback. The static constructor registers the custom JSON importer before any
 * reply is parsed.
 */
using com.ootii.Messages;
using LitJson;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using UnityEngine;

/// <summary>
/// 游戏服务器接口。回调在主线程（帧循环）执行；请求失败时提示服务器的信息，不调用回调。
/// </summary>
public static class HttpConst
{
    /// <summary>
    /// One shared HttpClient serves every request.
    /// </summary>
    private static readonly HttpClient client = new HttpClient();

    /// <summary>
    /// Runs before the first use of HttpConst, so the string-to-GameInfoEntity importer is in place
    /// before any reply is mapped.
    /// </summary>
    static HttpConst()
    {
        JsonImporterExt.RegisterCustomJsonParse();
    }

    /// <summary>
    /// 微信 code 登录，保存账户信息
    /// </summary>
    public static void Login(string code, Action<string, UserInfoEntity> cb)
    {
        var body = new Dictionary<string, object> { { "code", code } };
        Post<UserInfoEntity>("login", body, (msg, user) =>
        {
            // Saves the returned user locally and calls LoadFromLocal before cb; cb is required
            // here because it is invoked without a null check.
            user.SaveToLocal();
            UserInfoEntity.LoadFromLocal();
            cb(msg, user);
        });
    }

    public static void QueryBalance(Action<string, AddBalanceEntity> cb = null)
    {
        Post<AddBalanceEntity>("balance", new Dictionary<string, object>(), (msg, entity) =>
        {
            // The stored balances are replaced with the server's, and the score and cash change
            // messages go out before the optional callback.
            SaveBalance(entity.pointBalance, entity.cashBalance);
            MessageDispatcher.SendMessage(Events.SCORE_CHANGED, 0f);
            MessageDispatcher.SendMessage(Events.CASH_CHANGED, 0f);
            if (cb != null)
            {
                cb(msg, entity);
            }
        });
    }

    public static void AddBalance(string taskCode, int point, int cash, Action<string, AddBalanceEntity> cb)
    {
        var body = new Dictionary<string, object> { { "taskCode", taskCode }, { "point", point }, { "cash", cash } };
        Post<AddBalanceEntity>("addBalance", body, (msg, entity) =>
        {
            SaveBalance(entity.pointBalance, entity.cashBalance);
            cb(msg, entity);
        });
    }

    /// <summary>
    /// 查询过关奖励（不入账，领取时再 AddBalance）
    /// </summary>
    public static void QueryAward(string taskCode, Action<string, AwardEntity> cb, int level)
    {
        var body = new Dictionary<string, object> { { "taskCode", taskCode }, { "level", level } };
        // cb goes straight to Post, which checks it for null, so QueryAward may be called without
        // one.
        Post("award", body, cb);
    }

    /// <summary>
    /// 更新用户信息，只发送非空的字段
    /// </summary>
    public static void UpdateUserInfo(string openId, string nickName, string headUrl, string sex, string province,
        string city, string remark, Action<string, UserInfoEntity> cb)
    {
        var body = new Dictionary<string, object>();
        string[] names = { "openId", "nickName", "headUrl", "sex", "province", "city", "remark" };
        string[] values = { openId, nickName, headUrl, sex, province, city, remark };
        for (int i = 0; i < names.Length; i++)
        {
            // Null and empty values are left out, so passing only openId and nickName sends just
            // those two keys plus userId.
            if (!string.IsNullOrEmpty(values[i]))
            {
                body[names[i]] = values[i];
            }
        }
        Post("updateUser", body, cb);
    }

    public static void QueryUserTask(string taskCode, Action<string, TaskInfoEntity> cb)
    {
        Post("task", new Dictionary<string, object> { { "taskCode", taskCode } }, cb);
    }

    public static void QuerySignToday(Action<string, SignInfoEntity> cb)
    {
        Post("querySign", new Dictionary<string, object>(), cb);
    }

    public static void SignToday(Action<string, SignInfoEntity> cb)
    {
        Post("sign", new Dictionary<string, object>(), cb);
    }

    public static void QueryWithDraw(Action<string, QueryWithDrawEntity> cb)
    {
        Post("queryWithdraw", new Dictionary<string, object>(), cb);
    }

    /// <summary>
    /// 提现
    /// </summary>
    public static void AddCashTrans(string taskCode, int cash, Action<string, CashTransEntity> cb)
    {
        var body = new Dictionary<string, object> { { "taskCode", taskCode }, { "cash", cash } };
        Post<CashTransEntity>("withdraw", body, (msg, entity) =>
        {
            // Points come from the stored user and cash from balanceNow in the reply.
            SaveBalance(UserInfoEntity.GetInstance().pointBalance, entity.balanceNow);
            cb(msg, entity);
        });
    }

    static void SaveBalance(int point, int cash)
    {
        UserInfoEntity.GetInstance().pointBalance = point;
        UserInfoEntity.GetInstance().cashBalance = cash;
        UserInfoEntity.GetInstance().SaveToLocal();
    }

    /// <summary>
    /// POST 到 Config.serverUrl/route；回复 {"code":0,"msg":"...","data":{...}}，code 不为 0 即被拒绝
    /// </summary>
    static async void Post<T>(string route, Dictionary<string, object> body, Action<string, T> cb)
    {
        // Every body also gets the stored userId, or an empty string when it is null.
        body["userId"] = UserInfoEntity.GetInstance().userId ?? "";
        string msg;
        T data;
        try
        {
            var content = new StringContent(JsonMapper.ToJson(body), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(Config.serverUrl.TrimEnd('/') + "/" + route, content);
            string text = await response.Content.ReadAsStringAsync();
            JsonData json = JsonMapper.ToObject(text);
            msg = (string)json["msg"];
            // A non-zero code shows the server's msg as a hint, and the callback is not called.
            if ((int)json["code"] != 0)
            {
                Debug.LogError("HttpConst " + route + " refused: " + msg);
                UIHintMessage.Show(msg);
                return;
            }
            // data is serialised back to text and mapped onto T, so LitJson's mapping rules,
            // including the registered importer, apply to it.
            data = JsonMapper.ToObject<T>(json["data"].ToJson());
        }
        catch (Exception e)
        {
            // Bad JSON, a missing code or msg field, a failed mapping and a network error all end
            // here, with the generic hint and no callback.
            Debug.LogError("HttpConst " + route + " failed: " + e.Message);
            UIHintMessage.Show("网络连接失败");
            return;
        }
        // The callback runs outside the try, so an exception it throws is not reported as a
        // network failure.
        if (cb != null)
        {
            cb(msg, data);
        }
    }
}
