/*
 * Holds the message names shared by MessageDispatcher and the Android side, plus the bridge that
 * sends a request to Android. Each constant's value is its own name, so a name sent to Android and
 * the message that comes back can match by plain string. The EVENT_UI_ names carry the panel and
 * the control that was clicked, EVENT_WX_ names belong to the WeChat flow, and the names without a
 * prefix report changed values.
 */
using UnityEngine;

/// <summary>
/// 消息名(MessageDispatcher 与 Android 端共用), 值即名字.
/// </summary>
public static class Events
{
    /// <summary>
    /// HttpConst.QueryBalance sends CASH_CHANGED and SCORE_CHANGED with a 0f payload after it
    /// stores the new balances.
    /// </summary>
    public const string CASH_CHANGED = "CASH_CHANGED";
    public const string CLICK_ANSWER_GRID_ITEM = "CLICK_ANSWER_GRID_ITEM";
    public const string CLICK_QUESTION_GRID_ITEM_SELECTED = "CLICK_QUESTION_GRID_ITEM_SELECTED";
    public const string CLICK_QUESTION_GRID_ITEM_WRONG = "CLICK_QUESTION_GRID_ITEM_WRONG";
    public const string ENERGY_CHANGED = "ENERGY_CHANGED";
    public const string EVENT_SIGN_TODAY = "EVENT_SIGN_TODAY";
    public const string EVENT_UI_GAME_CLICK_HINT = "EVENT_UI_GAME_CLICK_HINT";
    public const string EVENT_UI_GAME_CLICK_HOME = "EVENT_UI_GAME_CLICK_HOME";
    public const string EVENT_UI_GAME_QUIT_GAME = "EVENT_UI_GAME_QUIT_GAME";
    public const string EVENT_UI_GAME_RESUME_GAME = "EVENT_UI_GAME_RESUME_GAME";
    public const string EVENT_UI_LOGIN_CLICK_WX = "EVENT_UI_LOGIN_CLICK_WX";
    public const string EVENT_UI_LOGIN_CLICK_WX_SUCC = "EVENT_UI_LOGIN_CLICK_WX_SUCC";
    public const string EVENT_UI_MAIN_CLICK_BAOXIANG = "EVENT_UI_MAIN_CLICK_BAOXIANG";
    public const string EVENT_UI_MAIN_CLICK_DUIHUAN = "EVENT_UI_MAIN_CLICK_DUIHUAN";
    public const string EVENT_UI_MAIN_CLICK_SETTING = "EVENT_UI_MAIN_CLICK_SETTING";
    public const string EVENT_UI_MAIN_CLICK_SIGN = "EVENT_UI_MAIN_CLICK_SIGN";
    public const string EVENT_UI_MAIN_CLICK_STARTGAME = "EVENT_UI_MAIN_CLICK_STARTGAME";
    public const string EVENT_UI_MAIN_CLICK_START_CMGAME = "EVENT_UI_MAIN_CLICK_START_CMGAME";
    public const string EVENT_UI_MAIN_CLICK_START_LETOGAME = "EVENT_UI_MAIN_CLICK_START_LETOGAME";
    public const string EVENT_UI_MAIN_CLICK_TIXIAN = "EVENT_UI_MAIN_CLICK_TIXIAN";
    public const string EVENT_UI_MAIN_CLICK_UPGRADE = "EVENT_UI_MAIN_CLICK_UPGRADE";
    public const string EVENT_UI_SIGN_CLICK_CLOSE = "EVENT_UI_SIGN_CLICK_CLOSE";
    public const string EVENT_UI_SIGN_CLICK_GET = "EVENT_UI_SIGN_CLICK_GET";
    public const string EVENT_UI_TIXIAN_CLICK_GET = "EVENT_UI_TIXIAN_CLICK_GET";
    public const string EVENT_UI_TIXIAN_CLICK_HELP = "EVENT_UI_TIXIAN_CLICK_HELP";
    public const string EVENT_UI_WIN_CLICK_DOUBLE = "EVENT_UI_WIN_CLICK_DOUBLE";
    public const string EVENT_UI_WIN_OPEN = "EVENT_UI_WIN_OPEN";
    public const string EVENT_WX_APP_OPEN = "EVENT_WX_APP_OPEN";
    public const string EVENT_WX_LOGIN = "EVENT_WX_LOGIN";
    public const string EVENT_WX_LOGIN_INFO = "EVENT_WX_LOGIN_INFO";
    public const string SCORE_CHANGED = "SCORE_CHANGED";

    /// <summary>
    /// 把请求交给 Android 端(UtilSystem), 其结果以同名消息经 MessageDispatcher 返回.
    /// </summary>
    public static void SendEvent(string name, string json)
    {
        // The using block disposes the AndroidJavaClass handle after the single static call;
        // AndroidJavaClass needs the Android runtime, so this bridge works only in an Android
        // player.
        using (var jc = new AndroidJavaClass("com.pelviza.utils.UtilSystem"))
        {
            jc.CallStatic("sendEvent", name, json);
        }
    }
}
