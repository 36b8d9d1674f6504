/*
 * Parses the list again on every call; a missing asset or a weight total of zero or less gives
 * null.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// 按权重从 Resources/H5Config 里选一个页面.
/// </summary>
public class WeightConfig
{
    public static H5ConfigEntity getH5ConfigEntityByWeight()
    {
        TextAsset textAsset = Resources.Load<TextAsset>("H5Config");
        if (!textAsset)
            return null;

        List<H5ConfigEntity> list = JsonMapper.ToObject<List<H5ConfigEntity>>(textAsset.text);
        int total = 0;
        foreach (var entity in list)
            total += entity.weight;
        if (total <= 0)
            return null;

        // Weights 3 and 1 give r from 0 to 3. An r of 0 to 2 picks the first entry; an r of 3
        // drops to 0 after subtracting 3 and picks the second.
        int r = Random.Range(0, total);
        foreach (var entity in list)
        {
            if (r < entity.weight)
                return entity;
            r -= entity.weight;
        }
        return null;
    }
}
