/*
 * Shows the privacy consent dialog and handles its buttons. Agreeing or declining records the
 * choice in UserData and destroys the panel. The Wx option sends a login event and waits for
 * EVENT_WX_LOGIN results, on a listener registered in Start and removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using com.ootii.Messages;

public class UIPanelPrivacy : MonoBehaviour
{

    public Text textContent;

    // Start is called before the first frame update
    void Start()
    {
        // The panel's own text serves as the format string with the product name as {0}, so any
        // other braces in it would make string.Format throw.
        textContent.text = string.Format(textContent.text, Application.productName);

        MessageDispatcher.AddListener(Events.EVENT_WX_LOGIN, OnWxLoginResult);
    }

    private void OnDestroy()
    {
        MessageDispatcher.RemoveListener(Events.EVENT_WX_LOGIN, OnWxLoginResult);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 微信登录结果
    /// </summary>
    /// <param name="message"></param>
    public void OnWxLoginResult(IMessage message)
    {
        string loginresult = message.Data as string;
        Debug.Log("OnWxLoginResult");
        var jsonData = LitJson.JsonMapper.ToObject(loginresult);
        // Only errCode 0 proceeds, exchanging the returned code through HttpConst.Login; any other
        // result is ignored.
        if ((int)jsonData["errCode"] == 0)
        {
            HttpConst.Login((string)jsonData["code"], (ret, result) =>
            {
                TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_LOGIN_CLICK_WX_SUCC, 1);
                UIHintMessage.Show("登录成功");

                // ClickAgree destroys the panel, but Unity defers destruction to the end of the
                // frame, so the rest of this callback still runs.
                ClickAgree();

                // 检查是否提示第一次登录有钱拿
                if (!SettingsData.IsDebug() && PlayerPrefs.GetInt("FIRST_LOGIN", 0) == 0)
                {
                    // Opens once and is then suppressed by the FIRST_LOGIN flag until PlayerPrefs
                    // is cleared; it never opens in debug builds.
                    UIManager.OpenUIPrefab("PanelCashReward");

                    PlayerPrefs.SetInt("FIRST_LOGIN", 1);
                }

                HttpConst.QueryBalance();
            });
        }

    }

    /// <summary>
    /// 查看隐私协议
    /// </summary>
    public void ClickPrivacy()
    {
        SettingsData.OpenPrivacy();
    }

    /// <summary>
    /// 查看用户协议
    /// </summary>
    public void ClickAgreement()
    {
        SettingsData.OpenAgreement();
    }

    public void ClickAgree()
    {
        UserData.AgreePrivacy();

        Destroy(gameObject);
    }

    public void ClickDisAgree()
    {
        UserData.DisAgreePrivacy();
        Destroy(gameObject);
    }

    /// <summary>
    /// 微信登录
    /// </summary>
    public void ClickAgreeAndWxLogin()
    {
        Dictionary<string, string> kv = new Dictionary<string, string> {
            { "state", "123456"}
        };
        Events.SendEvent(Events.EVENT_WX_LOGIN, LitJson.JsonMapper.ToJson(kv));
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_LOGIN_CLICK_WX, 1);
    }
}
