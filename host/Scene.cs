// The game's scene, built in code in place of Unity's scene and prefab files: the canvas with every panel that
// the scripts open by name, the singletons, the prefab assets, and WordGameMgr last as the scene's entry.
// Each object carries what its script's fields and lookups use; art is blank.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every object of the running game in code and registers the prefab templates, in a fixed
/// order: audio and effect singletons, prefab assets, the canvas with all panels, a test object,
/// and WordGameMgr. Most objects are created inactive, given their components and field values,
/// then activated, so Unity runs each script's Awake only once those fields are filled.
/// </summary>
public static class Scene
{
    /// <summary>
    /// One entry per guide page: BuildGuide makes a numbered question label, an "n/total" label and
    /// a dot image for each, so adding a string adds a page.
    /// </summary>
    static readonly string[] GuidePages = { "点击空白格子选中它", "点击下方的字填入格子", "填对一个成语它就变成正确", "填完所有成语即可过关" };

    public static void Build()
    {
        Engine.Reset();
        // Settings are loaded before SettingsData is consulted below; Config.Init reads the file
        // only on its first call, so a later Build keeps values changed since then.
        Config.Init();
        // The number of level grades sets how many house and hero labels BuildMain creates; with 3
        // grades it adds children "1", "2" and "3" under both House and Hero.
        int grades = WordDataManager.Instance.GetLevelGrades().Count;

        var sound = new GameObject("SoundBase");
        // The object stays inactive until the clips are assigned, so SoundBase wakes with its
        // fields set; its AudioSource is added first and is already present at that point.
        sound.SetActive(false);
        sound.AddComponent<AudioSource>();
        var soundBase = sound.AddComponent<SoundBase>();
        soundBase.common = Clip("common");
        soundBase.right = Clip("right");
        soundBase.error = Clip("error");
        soundBase.congratulate = Clip("congratulate");
        sound.SetActive(true);

        var music = new GameObject("SoundBG");
        music.SetActive(false);
        music.AddComponent<AudioSource>();
        var soundBG = music.AddComponent<SoundBG>();
        soundBG.bgMain = Clip("bgMain");
        soundBG.bgGame = Clip("bgGame");
        music.SetActive(true);

        var effects = new GameObject("UIEffectManager");
        effects.SetActive(false);
        // effectYellow is an inactive child of the manager's own object, assigned before the
        // manager is switched on.
        effects.AddComponent<UIEffectManager>().effectYellow = Go(effects.transform, "effectYellow", false);
        effects.SetActive(true);
        // Added to an active object, so AsyncImageDownload's Awake sets Instance at once.
        new GameObject("AsyncImageDownload").AddComponent<AsyncImageDownload>();

        // Prefab templates are registered with Engine before the canvas and its panels are built.
        RegisterPrefabs();

        var canvas = new GameObject("Canvas");
        // The canvas stays inactive while the panels are added; scripts on active children wake
        // when the canvas is switched on, and those on the inactive panels only when a panel is
        // first shown.
        canvas.SetActive(false);
        var c = canvas.transform;
        // PanelStart carries only its script and has no children.
        Go(c, "PanelStart", false).AddComponent<UIPanelStart>();
        BuildMain(Go(c, "PanelMain", false), grades);
        BuildGame(Go(c, "PanelGame", false));
        BuildWin(Go(c, "PanelWin", false));
        BuildGrade(Go(c, "PanelGrade", false));
        BuildGuide(Go(c, "PanelGuide", false));
        BuildSettings(Go(c, "PanelSettings", false));
        BuildSign(Go(c, "PanelSign", false));
        // Both branches use the name PanelTiXian, so a lookup by that name gets the withdraw panel
        // that matches the current flavour.
        if (SettingsData.IsProductionZhuangYuan()) BuildTiXianZhuangYuan(Go(c, "PanelTiXian", false));
        else BuildTiXian(Go(c, "PanelTiXian", false));
        // These three panels hold a single text child and no script.
        Label(Go(c, "PanelEnergyEmpty", false).transform, "text", "体力不足，休息一下再来");
        Label(Go(c, "PanelDuiHuan", false).transform, "text", "兑换");
        Label(Go(c, "PanelRedbag", false).transform, "text", "红包");
        BuildHintUpgrade(Go(c, "PanelHintUpgrade", false));
        var gzh = Go(c, "PanelGongZhongHao", false);
        gzh.AddComponent<UIPanelGongZhongHao>().textContent = Label(gzh.transform, "textContent", "WordGame公众号");
        var web = Go(c, "PanelWebview", false);
        var webview = web.AddComponent<UIPanelWebview>();
        // UniWebView sits on the same object as the panel script that refers to it.
        webview.mUniWebView = web.AddComponent<UniWebView>();
        webview.textTitle = Label(web.transform, "textTitle", "");
        webview.url = "https://example.com/";
        // The two plain labels sit directly under the canvas; Button must exist before the MyTest
        // step, where c.Find searches the canvas's direct children by name.
        Label(c, "Button", "Button");
        Label(c, "Button1", "Button1");
        BuildMessage(Go(c, "UIMessage"));
        var hint = Go(c, "UIHintMessage");
        hint.AddComponent<UIHintMessage>().textHint = Label(hint.transform, "textHint");
        canvas.SetActive(true);

        var test = new GameObject("MyTest");
        test.SetActive(false);
        var myTest = test.AddComponent<MyTest>();
        // The test values 3, 8 and 4 match the worked example of MyUtility.GetPosStartArray, which
        // yields the starts 0, 1, 2 and 3.
        myTest.targetIndex = 3;
        myTest.arrayLength = 8;
        myTest.constLength = 4;
        myTest.prefabGoldAddAni1 = Asset("GoldAddAni1");
        myTest.prefabGoldAddAni1.AddComponent<GoldAddAni1>();
        myTest.prefabGoldAddAni2 = Asset("GoldAddAni2");
        myTest.prefabGoldAddAni2.AddComponent<GoldAddAni2>();
        // The GoldAddAni2Min template uses the GoldAddAni2 script, so it flies the same way, from
        // transStart to transTarget.
        myTest.prefabGoldAddAni2Min = Asset("GoldAddAni2Min");
        myTest.prefabGoldAddAni2Min.AddComponent<GoldAddAni2>();
        myTest.transStart = c.Find("Button");
        test.SetActive(true);

        var mgr = new GameObject("WordGameMgr");
        // WordGameMgr is created and activated last, so its Awake and OnEnable run after every
        // object above exists.
        mgr.SetActive(false);
        mgr.AddComponent<WordGameMgr>();
        mgr.SetActive(true);
    }

    /// <summary>
    /// SetParent with false keeps the new object's local position, rotation and scale instead of
    /// its world placement; an object marked active still stays hidden while any parent is
    /// inactive.
    /// </summary>
    static GameObject Go(Transform parent, string name, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static Text Label(Transform parent, string name, string text = "", bool active = true)
    {
        // Adds a Text on a new child; the text defaults to empty and the object to active.
        var label = Go(parent, name, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Templates hang under Engine.AssetRoot and are left active themselves.
    /// </summary>
    static GameObject Asset(string name) { return Go(Engine.AssetRoot.transform, name); }

    /// <summary>
    /// The clip and sprite helpers return objects that carry only a name, with no audio or pixel
    /// data.
    /// </summary>
    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    static Sprite Blank(string name) { return new Sprite { name = name }; }

    static Image Img(Transform parent, string name) { return Go(parent, name).AddComponent<Image>(); }

    static Button Btn(Transform parent, string name, string text)
    {
        // The caption is a child called Text, under the object that carries the Button.
        var button = Go(parent, name).AddComponent<Button>();
        Label(button.transform, "Text", text);
        return button;
    }

    static MoneyCom Money(Transform parent, string name, bool cash)
    {
        // The Text sits on the same object as MoneyCom; with bCash true, MoneyCom shows cents as
        // yuan, e.g. 150 as "1.5元".
        var money = Go(parent, name).AddComponent<MoneyCom>();
        money.text = money.gameObject.AddComponent<Text>();
        money.bCash = cash;
        return money;
    }

    /// <summary>
    /// Registers three templates by name: two privacy panels that share UIPanelPrivacy and differ
    /// only in text, each keeping a {0} format slot, and a cash reward panel that has only a label.
    /// </summary>
    static void RegisterPrefabs()
    {
        var privacy = Asset("PanelPrivacy");
        privacy.AddComponent<UIPanelPrivacy>().textContent = Label(privacy.transform, "textContent", "欢迎使用{0}！请阅读并同意《隐私政策》和《用户协议》。");
        Engine.RegisterPrefab("PanelPrivacy", privacy);
        var login = Asset("PanelPrivacyLogin");
        login.AddComponent<UIPanelPrivacy>().textContent = Label(login.transform, "textContent", "欢迎使用{0}！同意《隐私政策》和《用户协议》并微信登录。");
        Engine.RegisterPrefab("PanelPrivacyLogin", login);
        var reward = Asset("PanelCashReward");
        Label(reward.transform, "text", "新人红包已到账，快去提现吧");
        Engine.RegisterPrefab("PanelCashReward", reward);
    }

    static void BuildMain(GameObject go, int grades)
    {
        var t = go.transform;
        var main = go.AddComponent<UIPanelMain>();
        main.scoreText = Label(t, "scoreText");
        main.cashText = Label(t, "cashText");
        main.textHint = Label(Go(t, "TalkHint").transform, "textHint");
        main.objEnergy = Go(t, "objEnergy");
        main.objEnergyBtn = Go(t, "objEnergyBtn");
        main.rootHouseTrans = Go(t, "House").transform;
        main.rootHeroTrans = Go(t, "Hero").transform;
        // Grades count from 1 to match the child names, and the labels start inactive.
        for (int i = 1; i <= grades; i++)
        {
            Label(main.rootHouseTrans, i.ToString(), "房屋" + i + "级", false);
            Label(main.rootHeroTrans, i.ToString(), "主角" + i + "级", false);
        }
        main.btnHouseUpgrade = Btn(t, "btnHouseUpgrade", "升级房屋").gameObject;
        main.effectHouseAni = Go(t, "effectHouseAni", false);
        main.btnHeroUpgrade = Btn(t, "btnHeroUpgrade", "升级主角").gameObject;
        main.effectHeroAni = Go(t, "effectHeroAni", false);
        main.textHeroName = Label(t, "textHeroName");
        // On the main panel, only the cash text is listed as a cash object.
        main.cashObjs = new[] { main.cashText.gameObject };
    }

    static void BuildGame(GameObject go)
    {
        var t = go.transform;
        var game = go.AddComponent<UIPanelGame>();
        game.levelText = Label(t, "levelText");
        game.editText = Go(t, "editText").AddComponent<InputField>();
        game.objEnergy = Go(t, "objEnergy");
        game.objEnergyBtn = Go(t, "objEnergyBtn");
        // The coin counter shows plain counts and the money counter shows cents as yuan; the
        // flying-coin animation targets the coin counter.
        game.coinCom = Money(t, "coinCom", false);
        game.moneyCom = Money(t, "moneyCom", true);
        game.cashObjs = new[] { game.moneyCom.gameObject };
        Label(t, "RedbagHint");
        game.gameRootTrans = Go(t, "GridRoot").transform;
        game.gameAnswerRootTrans = Go(t, "AnswerRoot").transform;
        var anim = go.AddComponent<CoinToBagAnimation>();
        anim.coin = Go(t, "coin", false);
        anim.transTarget = game.coinCom.transform;

        var cell = Asset("WordQuestionItem");
        // The order matters: the first two parts stay bare objects, and only the five from
        // wordNormal on get a Text, through the i >= 2 test.
        var parts = new[] { "unSelected", "selected", "wordNormal", "wordWrong", "wordWrongSelected", "wordFinished", "wordCorrect" };
        for (int i = 0; i < parts.Length; i++)
        {
            var part = Go(cell.transform, parts[i]);
            if (i >= 2) part.AddComponent<Text>();
        }
        cell.AddComponent<WordQuestionItemCom>();
        game.prefabWordQuestionItem = cell;

        var tile = Asset("WordAnswerItem");
        // The answer tile's caption is a child named Text, added before WordAnswerItemCom.
        Label(tile.transform, "Text");
        tile.AddComponent<WordAnswerItemCom>();
        game.prefabWordAnswerItem = tile;
    }

    static void BuildWin(GameObject go)
    {
        var t = go.transform;
        var win = go.AddComponent<UIPanelWin>();
        win.levelText = Label(t, "levelText");
        win.hintText = Label(t, "hintText");
        // The score and cash groups start hidden; both the cash group and the cash counter are
        // listed in cashObjs.
        win.scoreObjRoot = Go(t, "scoreObjRoot", false);
        win.scoreText = Label(win.scoreObjRoot.transform, "scoreText");
        win.cashObjRoot = Go(t, "cashObjRoot", false);
        win.cashText = Label(win.cashObjRoot.transform, "cashText");
        win.coinCom = Money(t, "coinCom", false);
        win.cashCom = Money(t, "cashCom", true);
        win.btnDouble = Btn(t, "btnDouble", "");
        win.objEnergy = Go(t, "objEnergy");
        win.objEnergyBtn = Go(t, "objEnergyBtn");
        win.cashObjs = new[] { win.cashObjRoot, win.cashCom.gameObject };
    }

    static void BuildGrade(GameObject go)
    {
        var grade = go.AddComponent<UIPanelGrade>();
        grade.rootTransContent = Go(go.transform, "Content").transform;
        grade.scrollBar = Go(go.transform, "Scrollbar").AddComponent<Scrollbar>();

        var row = Asset("LevelGradeGridItem");
        var t = row.transform;
        var item = row.AddComponent<LevelGradeGridItem>();
        // The row's background Image sits on the row itself, next to two arrow images and blank
        // sprites for the done, current and undone states.
        item.ImageBg = row.AddComponent<Image>();
        item.imageDot = Img(t, "dot");
        item.imagesArrow = new[] { Img(t, "arrow0"), Img(t, "arrow1") };
        item.textName = Label(t, "textName");
        item.textHint = Label(t, "textHint");
        item.imageDotDo = Blank("dotDo");
        item.imageDotCurrent = Blank("dotCurrent");
        item.imageDotUndo = Blank("dotUndo");
        item.imageBGDo = Blank("bgDo");
        item.imageBGCurrent = Blank("bgCurrent");
        item.imageBGUndo = Blank("bgUndo");
        item.spriteArrawDone = Blank("arrowDone");
        item.spriteArrawUndo = Blank("arrowUndo");
        // The row template's UIScaleAnimatoion starts disabled.
        row.AddComponent<UIScaleAnimatoion>().enabled = false;
        grade.objGridItem = row;
    }

    static void BuildGuide(GameObject go)
    {
        var guide = go.AddComponent<UIPanelGuide>();
        guide.rootQuestionTips = Go(go.transform, "Questions").transform;
        guide.rootAnswerTips = Go(go.transform, "Answers").transform;
        guide.rootDot = Go(go.transform, "Dots").transform;
        for (int i = 0; i < GuidePages.Length; i++)
        {
            // For i = 0 this makes "第1步: ..." and "1/4", plus a dot named dot0.
            Label(guide.rootQuestionTips, "question" + i, string.Format("第{0}步: {1}", i + 1, GuidePages[i]));
            Label(guide.rootAnswerTips, "answer" + i, string.Format("{0}/{1}", i + 1, GuidePages.Length));
            Img(guide.rootDot, "dot" + i);
        }
    }

    static void BuildSettings(GameObject go)
    {
        var t = go.transform;
        var settings = go.AddComponent<UIPanelSettings>();
        // The on and off states are separate objects, each one a label.
        settings.objMusicOn = Label(t, "musicOn", "音乐: 开").gameObject;
        settings.objMusicOff = Label(t, "musicOff", "音乐: 关").gameObject;
        settings.objSoundOn = Label(t, "soundOn", "音效: 开").gameObject;
        settings.objSoundOff = Label(t, "soundOff", "音效: 关").gameObject;
        var info = Go(t, "UserInfo").transform;
        settings.imageHead = Img(info, "imageHead");
        settings.textNick = Label(info, "textNick");
        settings.textID = Label(info, "textID");
        // In ZhuangYuan the account comes from the login panel and the server; only local flavours have this button
        if (!SettingsData.IsProductionZhuangYuan()) Btn(info, "ButtonLogin", "微信登录");
    }

    static void BuildSign(GameObject go)
    {
        var sign = go.AddComponent<UIPanelSign>();
        sign.textSignDay = Label(go.transform, "textSignDay");
        sign.textCoinReward = Label(go.transform, "textCoinReward");
        sign.btnSign = Btn(go.transform, "btnSign", "签到");
        sign.objHasSign = Label(go.transform, "objHasSign", "今日已签到").gameObject;
    }

    static void BuildTiXianZhuangYuan(GameObject go)
    {
        var t = go.transform;
        var tixian = go.AddComponent<UIPanelTiXianZhuangYuan>();
        tixian.textMoney = Label(t, "textMoney");
        tixian.rootNewWithDraw = Go(t, "rootNewWithDraw");
        // Each withdraw group gets a title label and a Content child, and the panel keeps that
        // Content.
        tixian.rootNewWithDrawContent = Section(tixian.rootNewWithDraw, "新人专享");
        tixian.rootQuickWithDraw = Go(t, "rootQuickWithDraw");
        tixian.rootQuickWithDrawContent = Section(tixian.rootQuickWithDraw, "签到提现");
        tixian.rootNormalWithDraw = Go(t, "rootNormalWithDraw");
        tixian.rootNormalWithDrawContent = Section(tixian.rootNormalWithDraw, "普通提现");
        tixian.textHintQuickWithDraw = Label(t, "textHintQuickWithDraw");
        tixian.btnSignToday = Btn(t, "btnSignToday", "去签到");
        tixian.listBtn = new List<UIPanelTiXianZhuangYuanBtn>();

        // The withdraw button template has an Image, a Button, a money label and blank selected
        // and unselected sprites.
        var button = Asset("TiXianButton");
        button.AddComponent<Image>();
        button.AddComponent<Button>();
        var btn = button.AddComponent<UIPanelTiXianZhuangYuanBtn>();
        btn.textMoney = Label(button.transform, "textMoney");
        btn.spriteSelect = Blank("selected");
        btn.spriteUnSelect = Blank("unselected");
        tixian.prefabButton = button;
    }

    static Transform Section(GameObject root, string title)
    {
        Label(root.transform, "title", title);
        return Go(root.transform, "Content").transform;
    }

    static void BuildTiXian(GameObject go)
    {
        var t = go.transform;
        var tixian = go.AddComponent<UIPanelTiXian>();
        tixian.textMoney = Label(t, "textMoney");
        tixian.textHintQuickWithDraw = Label(t, "textHintQuickWithDraw");
        tixian.imageAliPay = Img(t, "AliPay");
        tixian.imageAliPayIcon = Img(tixian.imageAliPay.transform, "icon");
        tixian.textAliPay = Label(tixian.imageAliPay.transform, "text", "支付宝");
        tixian.imageWeChat = Img(t, "WeChat");
        tixian.imageWeChatIcon = Img(tixian.imageWeChat.transform, "icon");
        tixian.textWeChatPay = Label(tixian.imageWeChat.transform, "text", "微信");
        tixian.spriteSelected = Blank("selected");
        tixian.spriteUnSelected = Blank("unselected");
        // One image per amount, named money0 to money3, each with a label; the labels follow
        // getMoneyString's format, where 30 cents gives "0.3元".
        var amounts = new[] { "0.3元", "1元", "5元", "10元" };
        tixian.imageMoneyArray = new Image[amounts.Length];
        for (int i = 0; i < amounts.Length; i++)
        {
            tixian.imageMoneyArray[i] = Img(t, "money" + i);
            Label(tixian.imageMoneyArray[i].transform, "text", amounts[i]);
        }
    }

    static void BuildHintUpgrade(GameObject go)
    {
        var t = go.transform;
        var hint = go.AddComponent<UIPanelHintUpgrade>();
        hint.textHeroTitle = Label(t, "textHeroTitle");
        hint.textNextHeroHint = Label(t, "textNextHeroHint");
        hint.textRemainLevel = Label(t, "textRemainLevel");
        hint.textTiXianHint = Label(t, "textTiXianHint");
        // The hint panel starts with a new WithDrawEntity made with its default constructor.
        hint._WithDrawEntity = new WithDrawEntity();
    }

    static void BuildMessage(GameObject go)
    {
        var message = go.AddComponent<UIMessage>();
        message.textTitle = Label(go.transform, "textTitle");
        message.textContent = Label(go.transform, "textContent");
        // The OK caption sits under btnOk, while the cancel button object and its caption are kept
        // in separate fields.
        message.textOk = Label(Go(go.transform, "btnOk").transform, "textOk");
        message.btnCancel = Go(go.transform, "btnCancel");
        message.textCancel = Label(message.btnCancel.transform, "textCancel");
    }
}
