// Starts the game as the host does: the same scene builder and frame loop, PlayerPrefs in a fresh file for each
// test, and the game server stand-in in this process on a free port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    static readonly string serverUrl = StartServer();
    static int codes;
    protected readonly List<string> logs = new List<string>();

    static string StartServer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        new GameServer(port).Start();
        return "http://127.0.0.1:" + port;
    }

    protected GameTest()
    {
        PlayerPrefs.file = Path.Combine(Path.GetTempPath(), "wordgame-test-prefs.json");
        PlayerPrefs.DeleteAll();
        UserInfoEntity.LoadFromLocal();
        Config.Init();
        Config.serverUrl = serverUrl;
        Application.logMessageReceived += (text, stack, type) => logs.Add(text);
    }

    /// <summary>Builds the scene in a flavour and runs until the start settles.</summary>
    protected void Start(string production = "ZhuangYuan", bool debug = false)
    {
        SettingsData.production = production;
        SettingsData.debug = debug;
        Scene.Build();
        Engine.RunUntilIdle();
    }

    /// <summary>A typed host command, then the loop runs until it settles.</summary>
    protected void Do(string command)
    {
        Assert.Null(Program.Run(command));
        Engine.RunUntilIdle();
    }

    /// <summary>Logs a new player in with a WeChat code that no other test uses.</summary>
    protected void Login()
    {
        Do("answer EVENT_WX_LOGIN {\"errCode\":0,\"code\":\"code" + (++codes) + DateTime.Now.Ticks + "\"}");
    }

    protected static string Screen { get { return Program.Screen(); } }

    protected static bool Shown(string path) { return Program.Find(path) != null; }

    /// <summary>A cell of the shown level's grid.</summary>
    protected static WordQuestionItemCom Cell(int x, int y) { return UIPanelGame.Instance.wordsQuestionItemCom[x, y]; }

    /// <summary>Taps the shown tile with this text.</summary>
    protected void Tap(string text)
    {
        int i = UIPanelGame.Instance.wordsAnswerItemCom.FindIndex(t => t.gameObject.activeSelf && t.GetText() == text);
        Do("click PanelGame/AnswerRoot/" + i + " ClickItem");
    }

    /// <summary>Fills the selected blank with its right tile until no blank is selected.</summary>
    protected void FillLevel()
    {
        foreach (var cell in UIPanelGame.Instance.wordsQuestionItemCom)
            if (cell.GetWordState() == WordComState.SelectedEmpty)
            {
                Tap(cell.GetWordCorrect());
                FillLevel();
                return;
            }
    }
}
