/*
 * Holds the cleared-level rank, serialized as the user remark JSON.
 */
using UnityEngine;

public class GameInfoEntity
{
    public int rank = 1; // 过关等级
}
