/*
 * Runs one level of a grid puzzle of four-character idioms. ShowLevel builds a square grid of
 * question cells and a tray of answer tiles, fills the cells from the level data, and hands out
 * the answer characters to the tiles in shuffled order. It then counts idioms that are already
 * complete and selects a first blank cell. Answer taps arrive as dispatcher messages: the selected
 * cell is filled, and CheckAnswer tests every four-cell window through it, across and down.
 * Completed idioms add to correctWordCount, and reaching the level's idiom count wins. After each
 * fill the selection moves to another blank, and a paid hint replays the tile taps that place the
 * right character.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡界面.
/// </summary>
public class UIPanelGame : UIPanelBase
{
    /// <summary>
    /// Static handle to the panel, set in Awake; a later-awakened instance overwrites it.
    /// </summary>
    public static UIPanelGame Instance;

    /// <summary>
    /// Parent of the question cells; all its children are destroyed each time a level's grid is
    /// rebuilt.
    /// </summary>
    public Transform gameRootTrans;

    /// <summary>
    /// Parent of the answer tiles; cleared the same way when the tray is rebuilt.
    /// </summary>
    public Transform gameAnswerRootTrans;
    //关卡
    public Text levelText;
    //编辑关卡
    public InputField editText;
    //减少过关体力
    public GameObject objEnergy;

    //开始体力按钮
    public GameObject objEnergyBtn;

    /// <summary>
    /// Side of the square grid and width of the tray in pixels; when it is below 640 the grid is
    /// centred with a margin of (640 - WIDTH) / 2, e.g. WIDTH 600 gives 20 px left and bottom.
    /// </summary>
    public int WIDTH = 640;

    public GameObject prefabWordQuestionItem;

    public GameObject prefabWordAnswerItem;

    public MoneyCom moneyCom;

    public MoneyCom coinCom;

    /// <summary>
    /// Cells indexed [x, y], with x growing rightward and y growing upward (y = 0 is the bottom
    /// row); sized rowColumnCount on both axes by CreateQuestionGrid.
    /// </summary>
    public WordQuestionItemCom[,] wordsQuestionItemCom;

    /// <summary>
    /// Tray tiles in layout order (index i is slot i); their words are assigned through a shuffled
    /// copy, so this order says nothing about which character a tile holds.
    /// </summary>
    public List<WordAnswerItemCom> wordsAnswerItemCom;
    //当前选中的test
    WordQuestionItemCom currentSelectedQuestionItem;
    //当前正确词组数量
    int correctWordCount;
    //当前关卡信息
    private WordLevelInfo _wordLevelInfo;
    //提示LT
    private LTDescr _ltDescrHint;

    private void Awake()
    {
        Instance = this;
        // Listeners live for the whole life of the panel, not just while enabled; OnDestroy
        // removes the same four pairs.
        MessageDispatcher.AddListener(Events.CLICK_ANSWER_GRID_ITEM, OnEventClickAnswer);
        MessageDispatcher.AddListener(Events.CLICK_QUESTION_GRID_ITEM_SELECTED, OnEventClickQuestion);
        MessageDispatcher.AddListener(Events.SCORE_CHANGED, OnEventChange);
        MessageDispatcher.AddListener(Events.CASH_CHANGED, OnEventChange);
    }

    void OnDestroy()
    {
        // Mirrors Awake so the dispatcher keeps no handler that points at a destroyed panel.
        MessageDispatcher.RemoveListener(Events.CLICK_ANSWER_GRID_ITEM, OnEventClickAnswer);
        MessageDispatcher.RemoveListener(Events.CLICK_QUESTION_GRID_ITEM_SELECTED, OnEventClickQuestion);
        MessageDispatcher.RemoveListener(Events.SCORE_CHANGED, OnEventChange);
        MessageDispatcher.RemoveListener(Events.CASH_CHANGED, OnEventChange);
    }

    void Start()
    {
        CheckState();

        // The guide opens on top of the game panel when UIPanelGuide says it should.
        if (UIPanelGuide.CheckShowGuide())
            UIManager.OpenUI("PanelGuide", false);

        if (SettingsData.IsProductionZhuangYuan())
        {
            Tracking.Instance.init("YOUR_TRACKING_APP_KEY", Config.GetChannelId());
        }
    }

    void Update()
    {

    }

    void OnEnable()
    {        
        // Runs on every enable: restarts game music and reloads both counters from UserData.
        SoundBG.Instance.PlaySound(SoundBG.Instance.bgGame);

        coinCom.RefreshUI(UserData.GetTotalScore());

        moneyCom.RefreshUI(UserData.GetTotalCash());
    }

    void CreateQuestionGrid()
    {
        // Immediate destruction removes old cells before new ones are added, so no leftovers
        // remain in the same frame.
        MyUtility.DestroyImmediateAllChilds(gameRootTrans);

        // Example: an 8x8 level with WIDTH 640 gives perSize 80, margins 0, cell (0,0) centred at
        // (40, -600) and cell (7,7) at (600, -40), so the grid fills x 0..640, y -640..0 below the
        // root.
        int rowColumnCount = _wordLevelInfo.GetMaxRowColumn();

        //格子单元大小        
        int perSize = WIDTH / rowColumnCount;

        int calcWidth = 640 - WIDTH;
        int left = calcWidth / 2;
        int bottom = calcWidth / 2;

        wordsQuestionItemCom = new WordQuestionItemCom[rowColumnCount, rowColumnCount];

        for (int x = 0; x < rowColumnCount; x++)
        {

            for (int y = 0; y < rowColumnCount; y++)
            {

                GameObject obj = Instantiate(prefabWordQuestionItem);

                obj.name = string.Format("{0}_{1}", x, y);

                WordQuestionItemCom wordQuestionItemCom = obj.GetComponent<WordQuestionItemCom>();

                if (wordQuestionItemCom == null)
                {

                    wordQuestionItemCom = obj.AddComponent<WordQuestionItemCom>();
                }

                // Every cell starts as None; ShowLevel later changes only cells that hold a
                // character, so the rest stay None and act as gaps that stop searches and skip
                // idiom windows.
                wordQuestionItemCom.SetWordState(WordComState.None);

                RectTransform rect = obj.transform as RectTransform;

                rect.position = new Vector3(x * perSize + perSize / 2 + left, y * perSize - WIDTH + perSize / 2 - bottom, 0);
                rect.sizeDelta = new Vector2(perSize, perSize);

                wordsQuestionItemCom[x, y] = wordQuestionItemCom;

                // With worldPositionStays false the position set above becomes the local position,
                // so the coordinates are relative to gameRootTrans.
                obj.transform.SetParent(gameRootTrans, false);

                // Font size follows the cell size, so denser grids get smaller characters.
                wordQuestionItemCom.updateFontSize(perSize);
            }
        }
    }

    void CreateAnswerGrid()
    {

        // Tray layout: six tiles per row at 640 / 6 = 106 px wide and 100 px high, which fits up
        // to 18 tiles in three rows.
        MyUtility.DestroyImmediateAllChilds(gameAnswerRootTrans);

        //默认每行6个
        int eachLimitCount = 6;
        //格子单元大小        
        int perSize = WIDTH / eachLimitCount;
        //默认高度
        int perAnswerBoxHeight = 100;

        int answerCount = _wordLevelInfo.answer.Count;
        //超过18个，每行显示最少3个格子
        if (answerCount > 18)
        {
            // Above 18 tiles the row width grows so three rows suffice; e.g. 20 answers gives
            // ceil(6.67) = 7 per row, perSize 640 / 7 = 91, and square 91 px tiles in rows 0..2.
            eachLimitCount = Mathf.CeilToInt(answerCount / 3f);
            perSize = WIDTH / eachLimitCount;
            //修改为等宽高
            perAnswerBoxHeight = perSize;
        }

        wordsAnswerItemCom = new List<WordAnswerItemCom>();

        for (int i = 0; i < _wordLevelInfo.answer.Count; i++)
        {
            int rowIndex = i / eachLimitCount;

            GameObject obj = Instantiate(prefabWordAnswerItem);
            RectTransform rect = obj.transform as RectTransform;
            // Column i % eachLimitCount sets x; row i / eachLimitCount steps downward from the
            // root by one box height, each tile centred in its slot.
            rect.position = new Vector3(i % eachLimitCount * perSize + perSize / 2, 0 - rowIndex * perAnswerBoxHeight - perAnswerBoxHeight / 2, 0);

            rect.sizeDelta = new Vector2(perSize, perAnswerBoxHeight);

            WordAnswerItemCom wordAnswerItemCom = obj.GetComponent<WordAnswerItemCom>();

            if (wordAnswerItemCom == null)
            {
                wordAnswerItemCom = obj.AddComponent<WordAnswerItemCom>();
            }

            wordsAnswerItemCom.Add(wordAnswerItemCom);

            obj.transform.SetParent(gameAnswerRootTrans, false);

            // The font uses the smaller side of the tile; with the default 106x100 box that is
            // 100.
            int fontSize = perSize > perAnswerBoxHeight ? perAnswerBoxHeight : perSize;
            wordAnswerItemCom.updateFontSize(fontSize);
            // Show activates the tile and plays its pop animation.
            wordAnswerItemCom.Show();
        }
    }

    //显示关卡信息
    public void ShowLevel(WordLevelInfo wordLevelInfo)
    {
        // For a missing level, the panel shows a notice and puts a level-range hint in the edit
        // field; the current grid and state are left as they are.
        if (wordLevelInfo == null)
        {
            levelText.text = "没有此关卡";
            editText.text = "[1-11400]";
            return;
        }

        //当前关卡
        levelText.text = wordLevelInfo.id.ToString();
        //编辑界面
        editText.text = levelText.text;

        //当前关卡信息
        _wordLevelInfo = wordLevelInfo;

        //正确汉字数量
        correctWordCount = 0;
        // Clearing the selection keeps a cell from the previous grid, which is about to be
        // destroyed, from being filled.
        currentSelectedQuestionItem = null;

        //创建格子
        CreateQuestionGrid();
        //创建所有格子
        for (int i = 0; i < wordLevelInfo.word.Count; i++)
        {

            // Word i of the level lands in the cell at (GetPosX(i), GetPosY(i)); the cell also
            // stores these indices, which CheckAnswer later reads.
            int posX = wordLevelInfo.GetPosX(i);
            int posY = wordLevelInfo.GetPosY(i);

            string word = wordLevelInfo.word[i];

            WordQuestionItemCom wordQuestionItemCom = wordsQuestionItemCom[posX, posY];

            wordQuestionItemCom.posXIndex = posX;
            wordQuestionItemCom.posYIndex = posY;
            //先把文字修改为正确
            wordQuestionItemCom.SetWordCorrect(word);

            // Answer indices become blanks (UnSelected) for the player to fill; all other
            // characters are fixed (Normal). The initial state is stored separately so later
            // checks still know which cells were blanks after their current state changes.
            if (wordLevelInfo.IsAnswer(i))
            {
                wordQuestionItemCom.SetInitWordState(WordComState.UnSelected);
                wordQuestionItemCom.SetWordState(WordComState.UnSelected);
                wordQuestionItemCom.SetWordNormal(word);

            }
            else
            {
                wordQuestionItemCom.SetInitWordState(WordComState.Normal);
                wordQuestionItemCom.SetWordNormal(word);
                wordQuestionItemCom.SetWordState(WordComState.Normal);

            }
        }

        CreateAnswerGrid();


        //创建下方底部的答案列表
        MyRandom<WordAnswerItemCom> myRandom = new MyRandom<WordAnswerItemCom>(wordsAnswerItemCom.ToArray());

        // The i-th tile of the shuffled list receives the character of word index answer[i]; e.g.
        // answers [5, 9, 2] put word[5], word[9] and word[2] on three tiles in shuffled tray
        // order.
        var shuffledAnswerItemComs = myRandom.GetDisruptedItemsList();

        for (int i = 0; i < wordsAnswerItemCom.Count; i++)
        {
            WordAnswerItemCom wordAnswerItemCom = shuffledAnswerItemComs[i];


            // answer holds indices into word, not characters.
            var index = _wordLevelInfo.answer[i];

            var word = _wordLevelInfo.word[index];

            wordAnswerItemCom.SetWordNormal(word);
        }

        //根据题目信息，已经修改过的，不需要再选择
        //已修改为正确，就不在显示
        CheckAutoFill();

        //手动调用一次，刷新红色光圈
        LeanTween.delayedCall(0.2f, () =>
        {
            // Called with no reference cell, so the search falls through to FindNextDefault and
            // selects the first blank in scan order.
            SetNextUnselected();
        });

        //显示包红提示
        UIBannerRedbagHint.CheckShowRedbagHint(gameObject);
    }
    //点击底部答案回调
    void OnEventClickAnswer(IMessage message)
    {
        // A cell with a pending Wrong, Finished or WrongSelected fill is reset and its tile
        // returned to the tray first, so refilling the same cell swaps tiles rather than losing
        // one.
        RevertCurrentQuestionGridItem();

        // The sender is null when the message did not come from an answer tile; the cell is still
        // marked Finished, but CheckAnswer is skipped.
        var sender = message.Sender as WordAnswerItemCom;

        // With no cell selected, or with a correct cell selected, the tap fills nothing, so a
        // completed idiom is never checked and counted again. The tile is still hidden by ClickItem.
        if (currentSelectedQuestionItem != null && currentSelectedQuestionItem.GetWordState() != WordComState.Correct)
        {
            currentSelectedQuestionItem.SetWordState(WordComState.Finished);
            currentSelectedQuestionItem.SetWordFinished(sender);
        }
        else
        {
            return;
        }

        if (sender != null)
        {
            CheckAnswer(currentSelectedQuestionItem, sender);
        }
    }
    //点击上方关卡格子回调
    void OnEventClickQuestion(IMessage message)
    {
        // Whatever sent the message becomes the fill target; if the sender is not a question cell
        // the cast gives null, and answer taps then fill nothing.
        currentSelectedQuestionItem = message.Sender as WordQuestionItemCom;
    }
    /// <summary>
    /// 找寻下一个选中的汉字
    /// 从选择当前汉字的上下左右开始寻找
    /// 优先级 左边->右边-> 上面->下面
    /// </summary>
    /// <param name="wordQuestionItemCom"></param>
    /// <returns></returns>
    WordQuestionItemCom FindNextUnselected(WordQuestionItemCom wordQuestionItemCom = null)
    {
        // With no reference cell the method returns null, so the caller moves on to its other
        // searches.
        if (wordQuestionItemCom != null)
        {
            int indexX = -1;
            int indexY = -1;

            // Locates the reference cell by a full scan of the grid; each cell appears once, so
            // scan direction does not change the result.
            for (int x = wordsQuestionItemCom.GetLength(0) - 1; x >= 0; x--)
            {
                for (int y = wordsQuestionItemCom.GetLength(1) - 1; y >= 0; y--)
                {
                    if (wordsQuestionItemCom[x, y] == wordQuestionItemCom)
                    {
                        indexX = x;
                        indexY = y;
                    }
                }
            }

            if (indexX != -1 && indexY != -1)
            {

                //上下查找，x轴
                var indexXArray = MyUtility.GetPosStartArray(indexX, wordsQuestionItemCom.GetLength(0), 4);

                for (int i = 0; i < indexXArray.Count; i++)
                {
                    for (int x = indexXArray[i]; x < indexXArray[i] + 4; x++)
                    {
                        var wordQuestionItemTempCom = wordsQuestionItemCom[x, indexY];

                        if (wordQuestionItemTempCom.GetWordState() == WordComState.None)
                            break;

                        if (wordQuestionItemTempCom.GetWordState() == WordComState.UnSelected)
                            return wordQuestionItemTempCom;
                    }
                }

                //左右查找，Y轴
                var indexYArray = MyUtility.GetPosStartArray(indexY, wordsQuestionItemCom.GetLength(1), 4);

                for (int i = 0; i < indexYArray.Count; i++)
                {
                    // Vertical windows are read from start+3 down to start, top to bottom on
                    // screen, the same order in which vertical idioms are read elsewhere.
                    for (int y = indexYArray[i] + 4 - 1; y >= indexYArray[i]; y--)
                    {
                        var wordQuestionItemTempCom = wordsQuestionItemCom[indexX, y];

                        if (wordQuestionItemTempCom.GetWordState() == WordComState.None)
                            break;

                        if (wordQuestionItemTempCom.GetWordState() == WordComState.UnSelected)
                            return wordQuestionItemTempCom;
                    }
                }
            }
        }

        return null;
    }
    /// <summary>
    /// 查找第一个选中的汉字
    /// </summary>
    /// <returns></returns>
    WordQuestionItemCom FindNextDefault()
    {
        // Fallback order: columns from left to right, and within each column from top to bottom;
        // null when no blank remains.
        for (int x = 0; x < wordsQuestionItemCom.GetLength(0); x++)
        {
            for (int y = wordsQuestionItemCom.GetLength(1) - 1; y >= 0; y--)
            {
                if (wordsQuestionItemCom[x, y].GetWordState() == WordComState.UnSelected)
                    return wordsQuestionItemCom[x, y];
            }
        }

        return null;
    }
    /// <summary>
    ///  查找下一个没有修改过的汉字, 并修改为选中状态
    ///  1、先到的同行或者同列数据寻找
    /// </summary>
    void SetNextUnselected(WordQuestionItemCom wordQuestionItemCom = null, WordQuestionItemCom[] wordQuestionItemComsX = null, WordQuestionItemCom[] wordQuestionItemComsY = null)
    {
        // Search order: the reference cell's own row and column, then the cells of a completed
        // horizontal idiom, then those of a vertical one, then the first blank anywhere.
        // CheckAnswer passes only the reference cell, so the middle two tiers are skipped there.
        var nextQuestionItemCom = FindNextUnselected(wordQuestionItemCom);

        if (nextQuestionItemCom == null)
        {
            if (wordQuestionItemComsX != null && wordQuestionItemComsX.Length > 0)
            {
                //完成词组的上下寻找
                for (int i = 0; i < wordQuestionItemComsX.Length; i++)
                {
                    nextQuestionItemCom = FindNextUnselected(wordQuestionItemComsX[i]);

                    // Unity's object-to-bool conversion is false for null and also for destroyed
                    // objects.
                    if (nextQuestionItemCom)
                        break;
                }
            }
        }
        if (nextQuestionItemCom == null)
        {
            if (wordQuestionItemComsY != null && wordQuestionItemComsY.Length > 0)
            {             
                //完成词组的左右寻找
                for (int i = 0; i < wordQuestionItemComsY.Length; i++)
                {
                    nextQuestionItemCom = FindNextUnselected(wordQuestionItemComsY[i]);

                    if (nextQuestionItemCom)
                        break;
                }
            }
        }

        if (nextQuestionItemCom == null)
        {
            nextQuestionItemCom = FindNextDefault();
        }

        if (nextQuestionItemCom)
        {
            // SelectedEmpty marks the new target; GetSelectedWord looks for this state when giving
            // a hint. If nothing is found, currentSelectedQuestionItem keeps its previous value.
            nextQuestionItemCom.SetWordState(WordComState.SelectedEmpty);
            currentSelectedQuestionItem = nextQuestionItemCom;
        }      
    }
    //还原当前格子状态为默认状态
    public void RevertCurrentQuestionGridItem()
    {
        if (currentSelectedQuestionItem != null)
        {
            //只将修改的内容复原
            if (currentSelectedQuestionItem.GetWordState() == WordComState.Wrong
                || currentSelectedQuestionItem.GetWordState() == WordComState.Finished
                || currentSelectedQuestionItem.GetWordState() == WordComState.WrongSelected)
            {
                // The tile returned by GetSelectWordAnswerItemCom is shown again, which puts it
                // back in the tray.
                currentSelectedQuestionItem.SetWordState(WordComState.UnSelected);

                //显示选择的组件
                currentSelectedQuestionItem.GetSelectWordAnswerItemCom().Show();
            }
        }
    }

    /// <summary>
    /// 检查是否正确，并更新相应界面
    /// </summary>
    void CheckAnswer(WordQuestionItemCom wordQuestionItemCom, WordAnswerItemCom wordAnswerItemCom)
    {
        // These indices were set in ShowLevel, so only cells that hold a character can be checked.
        int indexX = wordQuestionItemCom.posXIndex;
        int indexY = wordQuestionItemCom.posYIndex;

        //1、检查x轴
        var positionArrayX = MyUtility.GetPosStartArray(indexX, wordsQuestionItemCom.GetLength(0), 4);

        WordQuestionItemCom[] correctQuestionItemComsX;
        // The result is the state of the last window that was not skipped; the out array holds the
        // cells of the last OK or ERROR window.
        var wordCheckStateX = CheckRowColumnWords(positionArrayX, true, indexY, wordQuestionItemCom, wordAnswerItemCom, out correctQuestionItemComsX);

        if (wordCheckStateX == WordCheckState.OK)
        {
            // Correct cells bounce in sequence, e.g. delays of 0, 0.05, 0.1 and 0.15 s.
            PlayCorrectAnimation(correctQuestionItemComsX);
        }
        else
        if (wordCheckStateX == WordCheckState.ERROR)
        {
            PlayErrorAnimation(correctQuestionItemComsX);
        }

        //2、检查Y轴
        var positionArrayY = MyUtility.GetPosStartArray(indexY, wordsQuestionItemCom.GetLength(1), 4);

        WordQuestionItemCom[] correctQuestionItemComsY;
        var wordCheckStateY = CheckRowColumnWords(positionArrayY, false, indexX, wordQuestionItemCom, wordAnswerItemCom, out correctQuestionItemComsY);

        if (wordCheckStateY == WordCheckState.OK)
        {
            PlayCorrectAnimation(correctQuestionItemComsY);
        }
        else
        if (wordCheckStateY == WordCheckState.ERROR)
        {
            PlayErrorAnimation(correctQuestionItemComsY);
        }

        //3、检查是否胜利
        if (CheckGameWin())
        {
            // On a win the coin animation runs first and the win screen appears in its completion
            // callback; the return skips moving the selection.
            AddScore(() => {
                SoundBase.Instance.PlaySound(SoundBase.Instance.congratulate);
                Debug.Log("游戏胜利");
                WordGameMgr.Instance.ShowGameWin();
            }, wordQuestionItemCom.transform);

            return;
        }

        //4、查找下一个还没有修改过的
        //词组判断过
        if (wordCheckStateX == WordCheckState.UNSURE || wordCheckStateY == WordCheckState.UNSURE
            || wordCheckStateX == WordCheckState.OK || wordCheckStateY == WordCheckState.OK)
        {
            //词组判断过后，结果是错误
            if (wordCheckStateX == WordCheckState.ERROR || wordCheckStateY == WordCheckState.ERROR)
            {
                //下一行还未判断是否正确，这个词组怎么知道是否正确，所在这里修改为xxx选中了格子
                if (wordQuestionItemCom.GetWordState() != WordComState.Correct)
                {
                    //词组错误
                    wordQuestionItemCom.SetWordState(WordComState.WrongSelected);
                    wordQuestionItemCom.SetWordWrongSelected(wordAnswerItemCom);
                }
                else
                {
                    SetNextUnselected(wordQuestionItemCom);
                }
            }
            else
            {
                SetNextUnselected(wordQuestionItemCom);
            }
        }
        else if (wordCheckStateX == WordCheckState.ERROR || wordCheckStateY == WordCheckState.ERROR)
        {
            //下一列还未判断是否正确，这个词组怎么知道是否正确，所在这里修改为xxx选中了格子
            if (wordQuestionItemCom.GetWordState() != WordComState.Correct)
            {

                //词组错误
                wordQuestionItemCom.SetWordState(WordComState.WrongSelected);
                wordQuestionItemCom.SetWordWrongSelected(wordAnswerItemCom);
            }
            else
            {
                SetNextUnselected(wordQuestionItemCom);
            }
        }

        //5、滚动金币数量
        if (wordCheckStateX == WordCheckState.OK || wordCheckStateY == WordCheckState.OK)
            AddScore(null, wordQuestionItemCom.transform);
        else if (wordCheckStateX == WordCheckState.ERROR || wordCheckStateY == WordCheckState.ERROR)
        {
            SoundBase.Instance.PlaySound(SoundBase.Instance.error);
        }
    }
    /// <summary>
    /// 添加金币，滚动金币
    /// </summary>
    void AddScore(Action action, Transform transQuestionItem)
    {
        // The right sound plays on every call, including the win path.
        SoundBase.Instance.PlaySound(SoundBase.Instance.right);

        //先记录之前的数值
        var awardScoreOld = UserData.GetTotalScore();

        //奖励多少
        var awardCoin = 0;
        //累加金币
        UserData.AddTotalScore(awardCoin);

        //金币到背包动画
        var animComponent = GetComponent<CoinToBagAnimation>();

        // With a CoinToBagAnimation on the panel, coins fly from the filled cell; otherwise the
        // counter rolls and then runs the callback.
        if (animComponent != null)
        {
            animComponent.transStart = transQuestionItem;
            animComponent.StartAnimation();
            // The callback is set after StartAnimation. It works only if the animation reads
            // actionComplete when it finishes, not when it starts.
            animComponent.actionComplete = action;
        }
        else
        {
            //滚动金币数量
            coinCom.SetTargetCount(awardScoreOld + awardCoin, () =>
            {
                if (action != null)
                    action();
            }, false);
        }
    }
    /// <summary>
    /// 检查游戏是否胜利
    /// </summary>
    private bool CheckGameWin()
    {
        // Each idiom is counted once: a correct cell is never filled again, so a completed window
        // is not checked again.
        if (_wordLevelInfo.idiom.Count <= correctWordCount)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 检查横竖区域是否正确
    /// </summary>
    public WordCheckState CheckRowColumnWords(List<int> listPos, bool xAxis, int posAnotherIndex, WordQuestionItemCom wordQuestionItemCom, WordAnswerItemCom wordAnswerItemCom, out WordQuestionItemCom[] correctQuestionItemComs)
    {
        // NONE comes back when the list is empty or every window contains a gap.
        WordCheckState wordCheckState = WordCheckState.NONE;

        //赋值为空
        correctQuestionItemComs = null;

        for (int i = 0; i < listPos.Count; i++)
        {
            int pos = listPos[i];

            //取出来一个词组
            WordQuestionItemCom wordQuestionItemCom1 = xAxis ? wordsQuestionItemCom[pos, posAnotherIndex]
                                                            :
                                                            wordsQuestionItemCom[posAnotherIndex, pos + 3];

            WordQuestionItemCom wordQuestionItemCom2 = xAxis ? wordsQuestionItemCom[pos + 1, posAnotherIndex]
                                                            :
                                                            wordsQuestionItemCom[posAnotherIndex, pos + 2];

            WordQuestionItemCom wordQuestionItemCom3 = xAxis ? wordsQuestionItemCom[pos + 2, posAnotherIndex]
                                                            :
                                                            wordsQuestionItemCom[posAnotherIndex, pos + 1];


            WordQuestionItemCom wordQuestionItemCom4 = xAxis ? wordsQuestionItemCom[pos + 3, posAnotherIndex]
                                                            :
                                                            wordsQuestionItemCom[posAnotherIndex, pos];


            //如果词组中有一个数据为空，就跳过
            if (wordQuestionItemCom1.GetInitWordState() == WordComState.None
                || wordQuestionItemCom2.GetInitWordState() == WordComState.None
                || wordQuestionItemCom3.GetInitWordState() == WordComState.None
                || wordQuestionItemCom4.GetInitWordState() == WordComState.None
                )
            {
                continue;
            }
            //取出词组
            var first = wordQuestionItemCom1.GetCurrentText();
            var second = wordQuestionItemCom2.GetCurrentText();
            var third = wordQuestionItemCom3.GetCurrentText();
            var fourth = wordQuestionItemCom4.GetCurrentText();

            // The verdict comes from the level data; each window that is not skipped overwrites
            // it.
            wordCheckState = _wordLevelInfo.CheckAnswer(first, second, third, fourth);

            //判断词组是否正确
            if (wordCheckState == WordCheckState.OK)
            {
                // Marking all four cells Correct stops any of them from being filled or reverted
                // again.
                wordQuestionItemCom1.SetWordState(WordComState.Correct);
                wordQuestionItemCom2.SetWordState(WordComState.Correct);
                wordQuestionItemCom3.SetWordState(WordComState.Correct);
                wordQuestionItemCom4.SetWordState(WordComState.Correct);

                correctQuestionItemComs = new WordQuestionItemCom[4];
                correctQuestionItemComs[0] = wordQuestionItemCom1;
                correctQuestionItemComs[1] = wordQuestionItemCom2;
                correctQuestionItemComs[2] = wordQuestionItemCom3;
                correctQuestionItemComs[3] = wordQuestionItemCom4;

                //词组数量加1
                correctWordCount++;
            }
            else if (wordCheckState == WordCheckState.ERROR)
            {
                //词组判断过后结果是错误，需要判断之前填写数据的是否是正确的数据
                if (wordQuestionItemCom1.GetInitWordState() == WordComState.UnSelected && wordQuestionItemCom1.GetWordState() != WordComState.Correct)
                {
                    wordQuestionItemCom1.SetWordState(WordComState.Wrong);

                    if (wordQuestionItemCom1.currentSelectWordAnswerItemCom != null)
                        wordQuestionItemCom1.SetWordWrong(wordQuestionItemCom1.currentSelectWordAnswerItemCom);

                    if (wordQuestionItemCom1 == wordQuestionItemCom)
                    {
                        wordQuestionItemCom.SetWordWrong(wordAnswerItemCom);
                    }
                }

                if (wordQuestionItemCom2.GetInitWordState() == WordComState.UnSelected && wordQuestionItemCom2.GetWordState() != WordComState.Correct)
                {
                    wordQuestionItemCom2.SetWordState(WordComState.Wrong);

                    if (wordQuestionItemCom2.currentSelectWordAnswerItemCom != null)
                        wordQuestionItemCom2.SetWordWrong(wordQuestionItemCom2.currentSelectWordAnswerItemCom);

                    if (wordQuestionItemCom2 == wordQuestionItemCom)
                    {
                        wordQuestionItemCom.SetWordWrong(wordAnswerItemCom);
                    }
                }
                if (wordQuestionItemCom3.GetInitWordState() == WordComState.UnSelected && wordQuestionItemCom3.GetWordState() != WordComState.Correct)
                {
                    wordQuestionItemCom3.SetWordState(WordComState.Wrong);
                    if (wordQuestionItemCom3.currentSelectWordAnswerItemCom != null)
                        wordQuestionItemCom3.SetWordWrong(wordQuestionItemCom3.currentSelectWordAnswerItemCom);

                    if (wordQuestionItemCom3 == wordQuestionItemCom)
                    {
                        wordQuestionItemCom.SetWordWrong(wordAnswerItemCom);
                    }

                }
                if (wordQuestionItemCom4.GetInitWordState() == WordComState.UnSelected && wordQuestionItemCom4.GetWordState() != WordComState.Correct)
                {
                    wordQuestionItemCom4.SetWordState(WordComState.Wrong);

                    if (wordQuestionItemCom4.currentSelectWordAnswerItemCom != null)
                        wordQuestionItemCom4.SetWordWrong(wordQuestionItemCom4.currentSelectWordAnswerItemCom);

                    if (wordQuestionItemCom4 == wordQuestionItemCom)
                    {
                        wordQuestionItemCom.SetWordWrong(wordAnswerItemCom);
                    }
                }

                // All four cells, fixed ones included, are returned for the shake animation.
                correctQuestionItemComs = new WordQuestionItemCom[4];
                correctQuestionItemComs[0] = wordQuestionItemCom1;
                correctQuestionItemComs[1] = wordQuestionItemCom2;
                correctQuestionItemComs[2] = wordQuestionItemCom3;
                correctQuestionItemComs[3] = wordQuestionItemCom4;
            }
            else if (wordCheckState == WordCheckState.UNSURE)
            {
                //词组不确定，将选择文字设置为选中状态不改变
                if (wordQuestionItemCom.GetWordState() != WordComState.Correct)
                {
                    wordQuestionItemCom.SetWordState(WordComState.Finished);
                    wordQuestionItemCom.currentSelectWordAnswerItemCom = wordAnswerItemCom;
                }
            }
        }
        return wordCheckState;
    }

    void PlayCorrectAnimation(WordQuestionItemCom[] wordQuestionItemComs)
    {
        for (int i = 0; i < wordQuestionItemComs.Length; i++)
        {
            // Each cell starts its bounce 0.05 s after the previous one.
            wordQuestionItemComs[i].PlayCorrectAnimator(0.05f * i);
        }
    }

    void PlayErrorAnimation(WordQuestionItemCom[] wordQuestionItemComs)
    {
        for (int i = 0; i < wordQuestionItemComs.Length; i++)
        {
            // Every cell starts its shake after the same 0.05 s, so the cells shake together.
            wordQuestionItemComs[i].PlayErrorAnimator(0.05f);
        }
    }

    #region 按钮事件回调

    //返回
    public void ClickHome()
    {
        // Sends an analytics event for the tap; a second event records whether the player quit or
        // stayed.
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_GAME_CLICK_HOME, 1);

        UIMessage.ShowMiddleTwo("温馨提示", "重新闯关，会再次扣除体力的哦.", (i) =>
         {
             if (i == UIMessage.OK)
             {
                 // Confirming opens the main panel; nothing about the current level is saved here.
                 UIManager.OpenUI("PanelMain", true);
                 TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_GAME_QUIT_GAME, 1);
             }
             else
             {
                 TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_GAME_RESUME_GAME, 1);
             }
         }, true, 300, "仍然退出", "我再试试", TextAnchor.MiddleCenter);
    }
    //刷新关卡
    public void ClickReplay()
    {
        int level;
        // Text that is not an integer is ignored; any integer is passed to WordGameMgr, even if no
        // such level exists.
        if (!int.TryParse(editText.text, out level))
            return;

        WordGameMgr.Instance.LoadLevel(level);
    }
    //提示，选择生命卡更多的汉字
    public void ClickHintVoid()
    {
        // Re-entry guard: ignores taps while the energy animation is running.
        if (_ltDescrHint != null)
        {
            return;
        }

        // With no energy left, the empty-energy panel opens and nothing is spent.
        if (UserData.GetEnergy() <= 0)
        {
            UIManager.OpenUI("PanelEnergyEmpty", false);
            return;
        }

        // With no selected cell to hint, no energy is spent.
        if (GetSelectedWord() == null)
        {
            return;
        }

        //消耗体力
        UserData.RemoveEnergy(1);

        //飞动画LT
        _ltDescrHint = MyUtility.PlayMoveAnimator(objEnergy, objEnergyBtn.transform, () =>
         {
             ClickHint();

             // Cleared after ClickHint so the next hint is allowed.
             _ltDescrHint = null;

         }, 0.5f);
    }

    //提示，选择生命卡更多的汉字
    public bool ClickHint()
    {
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_GAME_CLICK_HINT, 1);
        //目标汉字
        var target = GetSelectedWord();

        if (target == null)
        {
            return false;
        }
        //当前选择的汉字
        var word = target.GetWordCorrect();

        WordAnswerItemCom wordAnswerItemCom = null;

        //先判断当前选中的是否在底部选择框中存在，有直接选择
        for (int i = 0; i < wordsAnswerItemCom.Count; i++)
        {
            wordAnswerItemCom = wordsAnswerItemCom[i];

            if (wordAnswerItemCom.GetText().Equals(word))
            {
                // A tile tapped moments ago still counts as active for about 0.2 s, until its Hide
                // tween deactivates it.
                if (wordAnswerItemCom.gameObject.activeSelf)
                {
                    wordAnswerItemCom.ClickItem();
                    return true;
                }
            }
        }

        // Second pass: no free tile has the character, so cells that hold such a tile in a Wrong,
        // WrongSelected or Finished state get ClickWrong or ClickFinish before the tray is
        // searched again.
        for (int xIndex = 0; xIndex < wordsQuestionItemCom.GetLength(0); xIndex++)
        {
            for (int yIndex = 0; yIndex < wordsQuestionItemCom.GetLength(1); yIndex++)
            {
                var wordQuestionItemCom = wordsQuestionItemCom[xIndex, yIndex];

                if (wordQuestionItemCom != null && wordQuestionItemCom.GetWordState() != WordComState.None && wordQuestionItemCom.GetWordState() != WordComState.Normal)
                {
                    if (wordQuestionItemCom.currentSelectWordAnswerItemCom != null)
                    {
                        if (wordQuestionItemCom.currentSelectWordAnswerItemCom.GetText().Equals(word))
                        {     
                            string text = wordQuestionItemCom.GetCurrentText();
                            Debug.Log("当前汉字:" + text);
                            if (wordQuestionItemCom.GetWordState() == WordComState.Wrong 
                                || wordQuestionItemCom.GetWordState() == WordComState.WrongSelected)
                            {
                                wordQuestionItemCom.ClickWrong();
                            }
                            else
                            if (wordQuestionItemCom.GetWordState() == WordComState.Finished)
                            {
                                wordQuestionItemCom.ClickFinish();
                            }
                        }
                    }
                }
            }
        }

        // The target cell itself is clicked according to its state, which makes it the selection
        // again before the last tray search.
        if (target.GetWordState() == WordComState.Wrong || target.GetWordState() == WordComState.WrongSelected)
        {
            target.ClickWrong();
        }
        else if (target.GetWordState() == WordComState.Finished)
        {
            target.ClickFinish();
        }
        else
            target.ClickSelected();


        //再次判断当前选中的是否在底部选择框中存在，有直接选择
        for (int i = 0; i < wordsAnswerItemCom.Count; i++)
        {
            wordAnswerItemCom = wordsAnswerItemCom[i];

            if (wordAnswerItemCom.GetText().Equals(word))
            {
                if (wordAnswerItemCom.gameObject.activeSelf)
                {
                    wordAnswerItemCom.ClickItem();
                    return true;
                }
            }
        }
        // False when no visible tile with the expected character exists after both passes.
        return false;
    }
    //点击指引
    public void ClickGuide()
    {
        UIManager.OpenUI("PanelGuide", false);
    }

    /// <summary>
    /// Scans column by column and returns the first cell that is awaiting a fill; null if there is
    /// none.
    /// </summary>
    WordQuestionItemCom GetSelectedWord()
    {
        //1、先判断选择的格子
        for (int xIndex = 0; xIndex < wordsQuestionItemCom.GetLength(0); xIndex++)
        {
            for (int yIndex = 0; yIndex < wordsQuestionItemCom.GetLength(1); yIndex++)
            {
                var wordQuestionItemCom = wordsQuestionItemCom[xIndex, yIndex];

                if (wordQuestionItemCom != null)
                {
                    if (wordQuestionItemCom.GetWordState() == WordComState.SelectedEmpty || wordQuestionItemCom.GetWordState() == WordComState.WrongSelected)
                    {
                        return wordQuestionItemCom;
                    }
                }
            }
        }
        return null;
    }

    #endregion



    void OnEventChange(IMessage message)
    {
        // Both counters reload from UserData on either score or cash messages.
        coinCom.RefreshUI(UserData.GetTotalScore());

        moneyCom.RefreshUI(UserData.GetTotalCash());
    }

    //删掉已经表面修改过的
    void CheckAutoFill()
    {
        //修改表面为已选中， 并记下来多少个已经修改过的
        int xLength = wordsQuestionItemCom.GetLength(0);
        int yLength = wordsQuestionItemCom.GetLength(1);

        // Vertical windows in every column, read top to bottom from j+3 to j; starts run from 0 to
        // length-4. E.g. an 8x8 grid has 5 starts per column, which gives 40 windows.
        for (int i = 0; i < xLength; i++)
        {
            for (int j = 0; j < yLength - 3; j++)
            {

                if (Check(wordsQuestionItemCom[i, j + 3],
                    wordsQuestionItemCom[i, j + 2],
                    wordsQuestionItemCom[i, j + 1],
                    wordsQuestionItemCom[i, j]))
                {
                    // Each complete window counts once, so an idiom is counted once for the single
                    // direction it lies in.
                    correctWordCount++;
                }

            }
        }

        // Horizontal windows in every row, read left to right, with the same start range as the
        // vertical pass.
        for (int i = 0; i < yLength; i++)
        {
            for (int j = 0; j < xLength - 3; j++)
            {
                if (Check(wordsQuestionItemCom[j, i],
                    wordsQuestionItemCom[j + 1, i],
                    wordsQuestionItemCom[j + 2, i],
                    wordsQuestionItemCom[j + 3, i]
                    ))
                {

                    correctWordCount++;
                }
            }
        }
    }

    bool Check(WordQuestionItemCom wordQuestionItemCom1, WordQuestionItemCom wordQuestionItemCom2, WordQuestionItemCom wordQuestionItemCom3, WordQuestionItemCom wordQuestionItemCom4)
    {
        // Same gap rule as CheckRowColumnWords; on any result other than OK no cell state changes,
        // and counting is left to the caller.
        if (wordQuestionItemCom1.GetInitWordState() == WordComState.None
            || wordQuestionItemCom2.GetInitWordState() == WordComState.None
            || wordQuestionItemCom3.GetInitWordState() == WordComState.None
            || wordQuestionItemCom4.GetInitWordState() == WordComState.None
            )

        {
            return false;
        }

        //取出词组
        var first = wordQuestionItemCom1.GetCurrentText();
        var second = wordQuestionItemCom2.GetCurrentText();
        var third = wordQuestionItemCom3.GetCurrentText();
        var fourth = wordQuestionItemCom4.GetCurrentText();

        var wordCheckState = _wordLevelInfo.CheckAnswer(first, second, third, fourth);

        //判断词组是否正确
        if (wordCheckState == WordCheckState.OK)
        {
            wordQuestionItemCom1.SetWordState(WordComState.Correct);
            wordQuestionItemCom2.SetWordState(WordComState.Correct);
            wordQuestionItemCom3.SetWordState(WordComState.Correct);
            wordQuestionItemCom4.SetWordState(WordComState.Correct);

            return true;
        }
        return false;
    }
}
