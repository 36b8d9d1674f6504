/*
 * LitJson-mapped data for one level: idioms, board words, grid coordinates and answer indices. The
 * posx and posy values may be zero-based or one-based. HasZeroIndex decides which, and GetPosX,
 * GetPosY and GetMaxRowColumn adjust by one so callers get zero-based positions and a board size.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WordLevelInfo
{
    public List<string> word = null;
    public List<int> barrier = null;
    public List<string> idiom = null;
    public List<int> posx = null;
    public List<int> posy = null;
    public List<int> answer = null;

    public int id; // 关卡ID

    // Json转换为对象
    public static WordLevelInfo JsonToObject(string json)
    {
        return LitJson.JsonMapper.ToObject<WordLevelInfo>(json);
    }

    public string toJsonString()
    {
        return JsonUtility.ToJson(this);
    }

    // 是否是正确答案
    public bool IsAnswer(int index)
    {
        return answer.Contains(index);
    }

    // 获取关卡的最大行列
    public int GetMaxRowColumn()
    {
        int maxRow = GetMaxRow();
        int maxColumn = GetMaxColumn();
        // E.g. one-based x up to 5 and y up to 4 give 5, and zero-based coordinates 0 to 4 give 4
        // + 1 = 5, the same board size.
        int maxRowColumn = (maxRow < maxColumn ? maxColumn : maxRow);
        if (!HasZeroIndex())
        {
            return maxRowColumn;
        }
        else
        {
            return maxRowColumn + 1;
        }
    }

    public int GetMaxRow()
    {
        // An empty list returns -1.
        int result = -1;
        for (int i = 0; i < posx.Count; i++)
        {
            if (posx[i] > result)
            {
                result = posx[i];
            }
        }
        return result;
    }
    public int GetMaxColumn()
    {
        int result = -1;
        for (int i = 0; i < posy.Count; i++)
        {
            if (posy[i] > result)
            {
                result = posy[i];
            }
        }
        return result;
    }

    public int GetPosX(int index)
    {
        if (HasZeroIndex())
        {
            // On a zero-based level the stored value is used as is; otherwise one is subtracted.
            return posx[index];
        }
        else
        {
            return posx[index] - 1;
        }
    }
    public int GetPosY(int index)
    {
        if (HasZeroIndex())
        {
            return posy[index];
        }
        else
        {
            return posy[index] - 1;
        }
    }


    // 是否含有0索引
    public bool HasZeroIndex()
    {
        // A zero in either list marks the whole level as zero-based.
        if (posx.Contains(0))
        {
            return true;
        }
        if (posy.Contains(0))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检查猜的词
    /// </summary>
    public WordCheckState CheckAnswer(string _word1, string _word2, string _word3, string _word4)
    {
        string specifyIdiom = _word1 + _word2 + _word3 + _word4;
        // Fewer than four characters in total, e.g. with one part empty, gives UNSURE rather than
        // ERROR; otherwise the joined text must match an idiom entry exactly.
        if (specifyIdiom.Length < 4)
        {
            return WordCheckState.UNSURE;
        }
        if (!idiom.Contains(specifyIdiom))
        {
            return WordCheckState.ERROR;
        }
        return WordCheckState.OK;
    }
}
