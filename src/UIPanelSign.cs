/*
 * Shows the daily sign-in panel. Each enable locks the sign button, requests the user's task and
 * today's sign state, and unlocks the button only if the sign query reports that the user hasn't
 * signed yet. A successful sign stores the returned state, redraws the panel, refreshes the
 * balance and broadcasts EVENT_SIGN_TODAY to other panels.
 */
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelSign : MonoBehaviour
{
    public Text textSignDay;

    public Text textCoinReward;

    public Button btnSign;
    public GameObject objHasSign;

    private SignInfoEntity signInfoEntity;
    private TaskInfoEntity taskInfoEntity;

    // Start is called before the first frame update
    void Start()
    {
    }

    private void OnEnable()
    {
        btnSign.interactable = false;
        HttpConst.QueryUserTask("6000",
            (ret, taskInfo) => { taskInfoEntity = taskInfo; });
        HttpConst.QuerySignToday((ret, signInfo) =>
        {
            signInfoEntity = signInfo;
            Refresh();
        });
        ADManager.ShowBanner();
    }

    void Refresh()
    {
        // Runs only from the sign-query callbacks, so signInfoEntity has been set; the coin reward
        // shown is fixed at 1000.
        textSignDay.text = signInfoEntity.serialDay.ToString();
        textCoinReward.text = 1000.ToString();
        if (!signInfoEntity.isSignDay)
        {
            btnSign.interactable = true;
            objHasSign.SetActive(false);
        }
        else
        {
            btnSign.interactable = false;
            objHasSign.SetActive(true);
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

    public void ClickSign()
    {

        if (signInfoEntity != null && !signInfoEntity.isSignDay)
        {
            HttpConst.SignToday((s, entity) =>
            {
                signInfoEntity = entity;
                Refresh();
                HttpConst.QueryBalance(null);
                MessageDispatcher.SendMessage(Events.EVENT_SIGN_TODAY);


            });
           
        }
        else
        {
            UIHintMessage.Show("今日已签到，明日再来。", 1f);
        }
        // The analytics event and the full-screen ad fire on every click, whether or not a sign
        // request was sent.
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_SIGN_CLICK_GET,1);
        ADManager.ShowFullVideo();
    }


    public void ClickClose()
    {
        gameObject.SetActive(false);
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_SIGN_CLICK_CLOSE,1);
    }
}
