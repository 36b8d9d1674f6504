/*
 * Holds an array and returns shuffled copies of it; the stored array itself is never reordered.
 */
using System.Collections.Generic;

/// <summary>
/// 打乱数组顺序.
/// </summary>
public class MyRandom<T>
{
    private T[] _items;

    public MyRandom(T[] items)
    {
        _items = items;
    }

    // 洗牌(Fisher-Yates), 返回新列表
    public List<T> GetDisruptedItemsList()
    {
        List<T> list = new List<T>(_items);
        for (int i = list.Count - 1; i > 0; i--)
        {
            // Range with int arguments excludes its upper bound, so i + 1 lets j be i itself and
            // an item may stay in place.
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
        return list;
    }
}
