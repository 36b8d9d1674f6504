/*
 * Drives a settings panel with on/off toggles for sound and music backed by UserData, plus the
 * player's nickname, padded ID and avatar from UserInfoEntity. Start draws the toggles and
 * subscribes to EVENT_WX_LOGIN_INFO until the panel is destroyed. Each enable shows the ad banner
 * and redraws the user info, and each disable hides the banner. A login result carrying openid,
 * nickname and headimgurl is written into UserInfoEntity, saved locally and redrawn.
 */
using com.ootii.Messages;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelSettings : MonoBehaviour
{
    /// <summary>
    /// Each On/Off pair is kept so that exactly one of its two objects is active, matching the
    /// stored setting.
    /// </summary>
    public GameObject objMusicOn;
    public GameObject objMusicOff;
    public GameObject objSoundOn;
    public GameObject objSoundOff;
    public Image imageHead;

    public Text textNick;

    public Text textID;

    // Start is called before the first frame update
    void Start()
    {
        RefreshUI();
        // The listener lives from Start to OnDestroy, so login results still arrive while the
        // panel is hidden.
        MessageDispatcher.AddListener(Events.EVENT_WX_LOGIN_INFO, OnWxLoginResult);
    }

    private void OnDestroy()
    {
        MessageDispatcher.RemoveListener(Events.EVENT_WX_LOGIN_INFO, OnWxLoginResult);
    }

    private void OnEnable()
    {
        ADManager.ShowBanner();
        ShowUserInfo();
    }

    void ShowUserInfo()
    {
        if (UserInfoEntity.GetInstance() != null)
        {
            // The login button is only touched when both of these checks hold, and then it shows
            // only while no openId is stored.
            if (SettingsData.IsProductionShenTong() && SettingsData.IsDebug())
            {
                Transform buttonLogin = gameObject.transform.Find("UserInfo/ButtonLogin");
                if (buttonLogin != null)
                {
                    buttonLogin.gameObject.SetActive(string.IsNullOrEmpty(UserInfoEntity.GetInstance().openId));
                }
            }

            if (textNick != null && UserInfoEntity.GetInstance().nickName != null)
            {
                textNick.text = UserInfoEntity.GetInstance().nickName;
            }

            if (textID != null && UserInfoEntity.GetInstance().userId != null)
            {
                string id = UserInfoEntity.GetInstance().userId;
                string showID = "";
                // IDs shorter than 11 characters are left-padded with zeros to nine: "1234"
                // becomes "000001234". A 9- or 10-character ID gets no zeros, because 9 - length
                // is not positive.
                if (UserInfoEntity.GetInstance().userId.Length < 11)
                {
                    for (int i = 0; i < (9 - id.Length); i++)
                    {
                        showID += "0";
                    }

                    showID += id;
                }
                else
                {
                    showID = id;
                }

                textID.text = string.Format("ID:{0}", showID.ToUpper());
            }

            if (imageHead != null && UserInfoEntity.GetInstance().headUrl != null)
            {
                AsyncImageDownload.Instance.SetAsyncImage(UserInfoEntity.GetInstance().headUrl, imageHead, false);
            }
        }
    }

    private void OnDisable()
    {
        ADManager.HideBanner();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ClickClose()
    {
        gameObject.SetActive(false);
    }

    public void ClickPrivacy()
    {
        ClickClose();
        SettingsData.OpenPrivacy();
    }

    void RefreshUI()
    {
        if (UserData.GetSound())
        {
            objSoundOn.SetActive(true);
            objSoundOff.SetActive(false);
        }
        else
        {
            objSoundOn.SetActive(false);
            objSoundOff.SetActive(true);
        }

        if (UserData.GetMusic())
        {
            objMusicOn.SetActive(true);
            objMusicOff.SetActive(false);
        }
        else
        {
            objMusicOn.SetActive(false);
            objMusicOff.SetActive(true);
        }
    }

    public void ClickSound(bool bOpen)
    {
        // The choice is saved first, so that RefreshUI and CheckSoundSwitch both read the new
        // value.
        UserData.SetSound(bOpen);
        RefreshUI();
        SoundBase.Instance.CheckSoundSwitch();
    }

    public void ClickMusic(bool bOpen)
    {
        UserData.SetMusic(bOpen);
        RefreshUI();
        SoundBG.Instance.CheckMusicSwitch();
    }

    public void ClickLoginWeiXin()
    {
        Events.SendEvent(Events.EVENT_WX_LOGIN_INFO, "{}");
    }

    public void OnWxLoginResult(IMessage message)
    {
        string content = message.Data as string;
        Debug.Log("OnWxLoginResult:" + content);
        // Expects a JSON object whose openid, nickname and headimgurl fields are strings. The
        // openid serves as both openId and userId, and is saved locally before the panel is
        // redrawn.
        JsonData jsonData = JsonMapper.ToObject(content);
        if (UserInfoEntity.GetInstance() != null)
        {
            UserInfoEntity.GetInstance().openId = (string)jsonData["openid"];
            UserInfoEntity.GetInstance().userId = (string)jsonData["openid"];
            UserInfoEntity.GetInstance().nickName = (string)jsonData["nickname"];
            UserInfoEntity.GetInstance().headUrl = (string)jsonData["headimgurl"];
            UserInfoEntity.GetInstance().SaveToLocal();
            ShowUserInfo();
        }
    }
}
