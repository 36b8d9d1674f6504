/*
 * Controls one cell of a word puzzle grid through a state enum. SetWordState shows exactly one of
 * seven child visuals for each listed state other than None, which hides the whole cell. The
 * SetWord... setters fill the matching text and remember which answer item filled the cell. Cells
 * coordinate selection through a broadcast: ClickSelected sends CLICK_QUESTION_GRID_ITEM_SELECTED
 * with itself as sender. Each listening cell then turns the sender into the empty selected slot
 * and returns other selected cells to unselected or wrong.
 */
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.UI;

public class WordQuestionItemCom : MonoBehaviour
{
    private GameObject unSelectedObj;
    private GameObject selectedObj;
    private GameObject wordNormalObj;
    private GameObject wordWrongObj;
    private GameObject wordWrongSelectedObj;
    private GameObject wordFinishedObj;
    private GameObject wordCorrectObj;
    private Text textNormal;
    private Text textWrong;
    private Text textWrongSelected;
    private Text textFinished;
    private Text textCorrect;
    /// <summary>
    /// Changed only through SetWordState; every click and broadcast handler branches on it.
    /// </summary>
    private WordComState currentState;
    /// <summary>
    /// The answer item that filled this cell. It is set by SetWordWrong, SetWordWrongSelected and
    /// SetWordFinished, and used when the cell is cleared.
    /// </summary>
    public WordAnswerItemCom currentSelectWordAnswerItemCom;
    /// <summary>
    /// Kept apart from currentState and only read back through GetInitWordState; nothing here
    /// applies it.
    /// </summary>
    private WordComState initWordState;
    /// <summary>
    /// Stays -1 until assigned from outside.
    /// </summary>
    public int posXIndex = -1;
    public int posYIndex = -1;

    void Awake()
    {
        // Visuals are bound by child order 0 to 6, so the prefab's children must keep this order:
        // unselected, selected, normal, wrong, wrong selected, finished, correct.
        unSelectedObj = transform.GetChild(0).gameObject;
        selectedObj = transform.GetChild(1).gameObject;
        wordNormalObj = transform.GetChild(2).gameObject;
        wordWrongObj = transform.GetChild(3).gameObject;
        wordWrongSelectedObj = transform.GetChild(4).gameObject;
        wordFinishedObj = transform.GetChild(5).gameObject;
        wordCorrectObj = transform.GetChild(6).gameObject;

        textNormal = wordNormalObj.GetComponentInChildren<Text>();
        textWrong = wordWrongObj.GetComponentInChildren<Text>();
        textWrongSelected = wordWrongSelectedObj.GetComponentInChildren<Text>();
        textFinished = wordFinishedObj.GetComponentInChildren<Text>();
        textCorrect = wordCorrectObj.GetComponentInChildren<Text>();
        // Starts in None, so the cell stays hidden until a state is assigned.
        SetWordState(WordComState.None);

        MessageDispatcher.AddListener(Events.CLICK_QUESTION_GRID_ITEM_SELECTED, OnEventClickQuestionSelected);
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveListener(Events.CLICK_QUESTION_GRID_ITEM_SELECTED, OnEventClickQuestionSelected);
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void SetInitWordState(WordComState wordComState)
    {
        initWordState = wordComState;
    }

    public WordComState GetInitWordState()
    {
        return initWordState;
    }

    public void SetWordState(WordComState wordComState)
    {
        currentState = wordComState;
        switch (wordComState)
        {
            case WordComState.None:
                // None only deactivates the object and leaves the child visuals as they were.
                // Every other listed state sets all seven explicitly, so leaving None shows no
                // stale visual.
                gameObject.SetActive(false);
                break;
            case WordComState.Normal:
                gameObject.SetActive(true);
                unSelectedObj.SetActive(false);
                selectedObj.SetActive(false);
                wordNormalObj.SetActive(true);
                wordWrongObj.SetActive(false);
                wordWrongSelectedObj.SetActive(false);
                wordFinishedObj.SetActive(false);
                wordCorrectObj.SetActive(false);
                break;
            case WordComState.Correct:
                gameObject.SetActive(true);
                unSelectedObj.SetActive(false);
                selectedObj.SetActive(false);
                wordNormalObj.SetActive(false);
                wordWrongObj.SetActive(false);
                wordWrongSelectedObj.SetActive(false);
                wordFinishedObj.SetActive(false);
                wordCorrectObj.SetActive(true);
                break;
            case WordComState.Finished:
                gameObject.SetActive(true);
                unSelectedObj.SetActive(false);
                selectedObj.SetActive(false);
                wordNormalObj.SetActive(false);
                wordWrongObj.SetActive(false);
                wordWrongSelectedObj.SetActive(false);
                wordFinishedObj.SetActive(true);
                wordCorrectObj.SetActive(false);
                break;
            case WordComState.Wrong:
                gameObject.SetActive(true);
                unSelectedObj.SetActive(false);
                selectedObj.SetActive(false);
                wordNormalObj.SetActive(false);
                wordWrongObj.SetActive(true);
                wordWrongSelectedObj.SetActive(false);
                wordFinishedObj.SetActive(false);
                wordCorrectObj.SetActive(false);
                break;
            case WordComState.UnSelected:
                gameObject.SetActive(true);
                unSelectedObj.SetActive(true);
                selectedObj.SetActive(false);
                wordNormalObj.SetActive(false);
                wordWrongObj.SetActive(false);
                wordWrongSelectedObj.SetActive(false);
                wordFinishedObj.SetActive(false);
                wordCorrectObj.SetActive(false);
                break;
            case WordComState.SelectedEmpty:
                gameObject.SetActive(true);
                unSelectedObj.SetActive(false);
                selectedObj.SetActive(true);
                wordNormalObj.SetActive(false);
                wordWrongObj.SetActive(false);
                wordWrongSelectedObj.SetActive(false);
                wordFinishedObj.SetActive(false);
                wordCorrectObj.SetActive(false);
                break;
            case WordComState.WrongSelected:
                gameObject.SetActive(true);
                unSelectedObj.SetActive(false);
                selectedObj.SetActive(false);
                wordNormalObj.SetActive(false);
                wordWrongObj.SetActive(false);
                wordWrongSelectedObj.SetActive(true);
                wordFinishedObj.SetActive(false);
                wordCorrectObj.SetActive(false);
                break;
            // An unlisted state updates currentState but leaves the visuals untouched.
            default:
                break;
        }
    }

    public WordComState GetWordState()
    {
        return currentState;
    }

    public void SetWordNormal(string _word)
    {
        textNormal.text = _word;
    }

    public void SetWordWrong(WordAnswerItemCom _wordAnswerItemCom)
    {
        currentSelectWordAnswerItemCom = _wordAnswerItemCom;
        textWrong.text = _wordAnswerItemCom.GetText();
    }

    public void SetWordWrongSelected(WordAnswerItemCom _wordAnswerItemCom)
    {
        currentSelectWordAnswerItemCom = _wordAnswerItemCom;
        textWrongSelected.text = _wordAnswerItemCom.GetText();
    }

    public void SetWordFinished(WordAnswerItemCom _wordAnswerItemCom)
    {
        currentSelectWordAnswerItemCom = _wordAnswerItemCom;
        textFinished.text = _wordAnswerItemCom.GetText();
    }

    public void SetWordCorrect(string _word)
    {
        textCorrect.text = _word;
    }

    public string GetWordCorrect()
    {
        return textCorrect.text;
    }

    public void ClickSelected()
    {
        SoundBase.Instance.PlaySound(SoundBase.Instance.common);
        // Broadcasts to every listening cell, this one included; the sender is how each listener
        // tells the clicked cell from the rest.
        MessageDispatcher.SendMessage(this, Events.CLICK_QUESTION_GRID_ITEM_SELECTED, null, 0);
    }

    public void ClickWrong()
    {
        SoundBase.Instance.PlaySound(SoundBase.Instance.common);
        // Only a filled cell is cleared. The state must become UnSelected before ClickSelected,
        // because the selection listener ignores Finished and Wrong; otherwise the cell would not
        // turn into the selected empty slot.
        if (currentState == WordComState.Finished
            || currentState == WordComState.Wrong
            || currentState == WordComState.WrongSelected)
        {

            SetWordState(WordComState.UnSelected);
            // A filled state is expected to follow a SetWord... call, since the stored answer item
            // is dereferenced here.
            currentSelectWordAnswerItemCom.Show();

            ClickSelected();
        }
        // Sent on every call, even when the cell was not filled, with the stored answer item as
        // data.
        MessageDispatcher.SendMessage(this, Events.CLICK_QUESTION_GRID_ITEM_WRONG, currentSelectWordAnswerItemCom, 0);
    }

    public void ClickFinish()
    {
        SoundBase.Instance.PlaySound(SoundBase.Instance.common);
        // Same clearing as ClickWrong, but without the wrong-cell message.
        if (currentState == WordComState.Finished
            || currentState == WordComState.Wrong
            || currentState == WordComState.WrongSelected)
        {

            SetWordState(WordComState.UnSelected);
            currentSelectWordAnswerItemCom.Show();

            ClickSelected();
        }
    }

    public void OnEventClickQuestionSelected(IMessage message)
    {
        // Only cells in UnSelected, SelectedEmpty or WrongSelected react to a selection broadcast.
        if (currentState == WordComState.Correct
            || currentState == WordComState.Normal
            || currentState == WordComState.None
            || currentState == WordComState.Wrong
            || currentState == WordComState.Finished)
        {
            return;
        }
        if (message.Sender == this)
        {
            SetWordState(WordComState.SelectedEmpty);
        }
        else
        {
            // A WrongSelected cell that loses the selection drops back to Wrong, keeping its wrong
            // text, and an empty one drops to UnSelected. Example: clicking cell B while A is
            // SelectedEmpty makes B SelectedEmpty and returns A to UnSelected.
            if (currentState == WordComState.WrongSelected)
            {
                SetWordState(WordComState.Wrong);
            }
            else
            {
                SetWordState(WordComState.UnSelected);
            }
        }
    }

    public WordAnswerItemCom GetSelectWordAnswerItemCom()
    {
        return currentSelectWordAnswerItemCom;
    }

    public string GetCurrentText()
    {
        if (currentState == WordComState.Normal)
        {
            return textNormal.text;
        }
        else if (currentState == WordComState.UnSelected || currentState == WordComState.SelectedEmpty)
        {
            return "";
        }
        else if (currentState == WordComState.Finished)
        {
            return textFinished.text;
        }
        else if (currentState == WordComState.Wrong)
        {
            return textWrong.text;
        }
        else if (currentState == WordComState.WrongSelected)
        {
            return textWrongSelected.text;
        }
        else if (currentState == WordComState.Correct)
        {
            return textCorrect.text;
        }
        // None and any unlisted state return null, while UnSelected and SelectedEmpty return an
        // empty string, so a hidden cell and an unfilled one can be told apart.
        return null;
    }

    public void PlayCorrectAnimator(float delay = 0f)
    {
        float scale = 1.2f;
        // Scales to 1.2 over 0.1 s and ping-pongs back, starting after the given delay.
        LeanTween.scale(transform as RectTransform, new Vector3(scale, scale, 1), 0.1f).setLoopPingPong(1).setDelay(delay);
    }

    public void PlayErrorAnimator(float delay = 0)
    {
        float scale = 1.1f;
        // Smaller, faster and shaken: 1.1 over 0.05 s with two ping-pong loops.
        LeanTween.scale(transform as RectTransform, new Vector3(scale, scale, 1f), 0.05f).setLoopPingPong(2).setEaseShake().setDelay(delay);
    }

    public void updateFontSize(int size)
    {
        // Text is sized 30 below the given size, so a size of 100 gives 70 for all five texts.
        // Sizes of 30 or less give a font size of zero or below.
        int fontSize = size - 10 - 20;
        textNormal.fontSize = fontSize;
        textWrong.fontSize = fontSize;
        textWrongSelected.fontSize = fontSize;
        textFinished.fontSize = fontSize;
        textCorrect.fontSize = fontSize;
    }
}
