/*
 * Lazily created singleton that loads word-puzzle data from Resources text assets with LitJson.
 * The first access to Instance loads the package holding level 1 and the level-grade tier list,
 * then registers custom JSON parsing. GetLevelInfo later loads other packages on demand and caches
 * their levels by key. The grade list is searched in order by lookups that map a level range, a
 * cash amount or a grade number to a LevelGrade.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using LitJson;

public class WordDataManager
{
    private static WordDataManager instance;

    public static WordDataManager Instance
    {
        get
        {
            // All loading runs inside the getter, so the first caller pays the load time that the
            // two date logs bracket.
            if (instance == null)
            {
                Debug.Log("date1:" + System.DateTime.Now.ToString());
                instance = new WordDataManager();
                instance.LoadWordLevel(1);
                instance.LoadLevelGrade();
                Debug.Log("date2:" + System.DateTime.Now.ToString());
                JsonImporterExt.RegisterCustomJsonParse();
            }
            return instance;
        }
    }

    private Dictionary<string, Word> _words = new Dictionary<string, Word>();
    private Dictionary<string, List<string>> _wordTable = new Dictionary<string, List<string>>();
    private Dictionary<string, WordLevelInfo> _wordLevelInfos = new Dictionary<string, WordLevelInfo>();
    private List<LevelGrade> _levelGradesList;

    private void LoadLevelGrade()
    {
        TextAsset textAsset = Resources.Load<TextAsset>("Word/LevelGrade");

        if (textAsset)
        {
            // The asset holds a JSON array that is mapped straight into LevelGrade objects, in
            // file order.
            _levelGradesList = JsonMapper.ToObject<List<LevelGrade>>(textAsset.text);
            Debug.Log(_levelGradesList);
        }
    }

    private void LoadExplain()
    {
        // Clearing first lets a repeat call rebuild the dictionary without Add failing on keys
        // already present.
        _words.Clear();
        TextAsset textAsset = Resources.Load<TextAsset>("Word/WordInfo");

        if (textAsset)
        {
            JsonData data = JsonMapper.ToObject(textAsset.text);
            Debug.Log("message:" + data.ToString());
            foreach (string key in data.Keys)
            {
                // Each top-level value is itself a JSON string, so it is parsed a second time into
                // a Word.
                Word word = JsonMapper.ToObject<Word>((string)data[key]);
                _words.Add(key, word);
            }
        }
    }

    private void LoadWordTable()
    {
        _wordTable.Clear();
        TextAsset textAsset = Resources.Load<TextAsset>("Word/WordTable");

        if (textAsset)
        {
            JsonData data = JsonMapper.ToObject(textAsset.text);
            foreach (string key in data.Keys)
            {
                // Each key maps to a JSON array of strings, which is copied into a list.
                JsonData jd = data[key];
                List<string> arr = new List<string>();
                for (int i = 0; i < jd.Count; i++)
                {
                    arr.Add((string)jd[i]);
                }
                _wordTable.Add(key, arr);
            }
        }

        Debug.Log(_wordTable);
    }

    private bool LoadWordLevel(int level)
    {
        int perPackageCount = SettingsData.GetPerPackageCount();
        // Levels are grouped into packages of perPackageCount, and the file number is level /
        // perPackageCount + 1; with 50 per package, level 1 reads Word/Level/1, level 50 reads
        // Word/Level/2 and level 120 reads Word/Level/3.
        TextAsset textAsset = Resources.Load<TextAsset>("Word/Level/" + (level / perPackageCount + 1));

        if (textAsset)
        {
            //根据json里的unicode编码的正则表达式
            Regex reg = new Regex(@"(?i)\\[uU]([0-9a-f]{4})");  
            string resultText = reg.Replace(textAsset.text, x => ((char)System.Convert.ToInt32(x.Groups[1].Value, 16)).ToString());
            JsonData data = JsonMapper.ToObject(resultText);
            foreach (string key in data.Keys)
            {
                // Each entry is serialized back to text and parsed by WordLevelInfo.JsonToObject,
                // then stored under the package's own key, which GetLevelInfo looks up as the
                // level number in text.
                string levelJson = JsonMapper.ToJson(data[key]);

                WordLevelInfo wordLevelInfo = WordLevelInfo.JsonToObject(levelJson);
                // A package loaded again, for a level it does not hold, sets the same keys again.
                _wordLevelInfos[key] = wordLevelInfo;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Looks in the cache first; on a miss it loads the package computed from the level and looks
    /// again, returning null when the asset or the key is absent.
    /// </summary>
    public WordLevelInfo GetLevelInfo(int level)
    {
        // 1.直接读取
        if (_wordLevelInfos.TryGetValue(level.ToString(), out WordLevelInfo levelInfo))
        {
            return levelInfo;
        }

        // 2.加载关卡数据
        if (LoadWordLevel(level) && _wordLevelInfos.TryGetValue(level.ToString(), out levelInfo))
        { // 开始新的一关
            return levelInfo;
        }

        Debug.Log(string.Format("Error level: {0}", level));
        return null;
    }

    public LevelGrade GetLevelGrade(int level)
    {
        // The first tier whose inclusive range contains the level wins; null means none does,
        // which GetLevelGradeOrMaxGrade turns into the last tier.
        for (int i = 0; i < _levelGradesList.Count; i++)
        {
            LevelGrade levelGrade = _levelGradesList[i];
            if (level >= levelGrade.GetLevelFrom() && level <= levelGrade.GetLevelTo())
            {
                return levelGrade;
            }
        }
        return null;
    }

    public LevelGrade GetLevelMaxGrade()
    {
        // Relies on list order: the last entry is treated as the highest tier.
        return _levelGradesList[_levelGradesList.Count - 1];
    }

    public LevelGrade GetLevelGradeOrMaxGrade(int level)
    {
        LevelGrade grade = GetLevelGrade(level);
        if (grade == null)
        { // 如果没有找到某一关, 就给一个最大关卡等级
            grade = GetLevelMaxGrade();
        }
        return grade;
    }

    public List<LevelGrade> GetLevelGrades()
    {
        return _levelGradesList;
    }

    /// <summary>
    /// The grade of the first tier whose Cash reaches the amount (fen), or the highest grade if none does.
    /// </summary>
    public int CashToHeroLevel(int cash)
    {
        for (int i = 0; i < _levelGradesList.Count; i++)
        {
            LevelGrade levelGrade = _levelGradesList[i];
            // E.g. with tiers of Cash 100 and 500, cash 300 returns the second tier's grade and
            // cash 600 falls through to the last tier's.
            if (levelGrade.Cash >= cash)
            {
                return levelGrade.GetGrade();
            }
        }
        return GetLevelMaxGrade().GetGrade();
    }

    /// <summary>
    /// Returns the tier with the given grade number, or null if none has it.
    /// </summary>
    public LevelGrade GetHeroGradeByHeroLevel(int level)
    {
        for (int i = 0; i < _levelGradesList.Count; i++)
        {
            LevelGrade levelGrade = _levelGradesList[i];
            if (levelGrade.GetGrade() == level)
            {
                return levelGrade;
            }
        }
        return null;
    }
}
