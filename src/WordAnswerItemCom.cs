/*
 * Acts as one answer tile in the tray, showing a single character. A tap plays a sound, shrinks
 * and deactivates the tile, and sends CLICK_ANSWER_GRID_ITEM with the tile as sender; the level
 * panel then fills its selected cell. Show brings the tile back with a pop animation.
 */
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 底部的答案文字框
/// </summary>
public class WordAnswerItemCom : MonoBehaviour
{

    private Text textNormal;

    void Awake()
    {
        // Takes the first Text on this object or its children; Awake runs during Instantiate for
        // an active prefab, so the Text is ready before SetWordNormal is called.
        textNormal = transform.GetComponentInChildren<Text>();
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetWordNormal(string _word)
    {
        textNormal.text = _word;
    }

    public void updateFontSize(int size)
    {
        // Leaves a 30 px margin, e.g. a 100 px tile gets size 70.
        textNormal.fontSize = size - 10 - 20;
    }

    public void Show()
    {
        gameObject.SetActive(true);

        PlayShowAnimation();
    }

    public void Hide()
    {
        var scaleXY = 0.1f;

        // Shrinks over 0.1 s after a 0.1 s delay, then restores full scale before deactivating, so
        // the next Show starts at normal size.
        LeanTween.scale(transform as RectTransform, new Vector3(scaleXY, scaleXY, 1), 0.1f).setDelay(0.1f).setOnComplete(() =>
        {
         
            //还原大小
            transform.localScale = Vector3.one;
            gameObject.SetActive(false);
           
        });
    }
    //点击文字框
    public void ClickItem()
    {
        SoundBase.Instance.PlaySound(SoundBase.Instance.common);

        Hide();

        // Sent at once, while the tile is still active and its hide tween is still running.
        MessageDispatcher.SendMessage(this, Events.CLICK_ANSWER_GRID_ITEM, null, 0);
    }

    public string GetText()
    {
        return textNormal.text;
    }

    public void PlayShowAnimation()
    {
        var scaleXY = 1.1f;
        // One ping-pong loop: grows to 1.1 and returns to normal size.
        LeanTween.scale(transform as RectTransform, new Vector3(scaleXY, scaleXY, 1), 0.1f).setLoopPingPong(1).setDelay(0.1f);
    }
    public void PlayHideAnimation()
    {
        var scaleXY = 0.1f;

        // Same shrink as Hide, but the tile stays active.
        LeanTween.scale(transform as RectTransform, new Vector3(scaleXY, scaleXY, 1), 0.1f).setDelay(0.1f).setOnComplete(() =>
        {
            //还原大小
            transform.localScale = Vector3.one;
        });
    }
}
