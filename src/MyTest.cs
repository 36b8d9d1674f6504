/*
 * Debug component whose button handlers check two helpers by hand. ClickTest logs the index groups
 * built from MyUtility.GetPosStartArray. The other handlers spawn gold-gain animation prefabs
 * under the Canvas and log a message when the animation calls back.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.UI;

public class MyTest : MonoBehaviour
{
    public int targetIndex;
    public int arrayLength;
    public int constLength;

    public GameObject prefabGoldAddAni1;
    public GameObject prefabGoldAddAni2;
    public GameObject prefabGoldAddAni2Min;

    public Transform transStart;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ClickTest()
    {
        // Each returned start index is expanded into constLength consecutive indices joined by
        // hyphens, with ### between groups; e.g. start 3 with constLength 4 adds 3-4-5-6###.
        List<int> list = MyUtility.GetPosStartArray(targetIndex, arrayLength, constLength);
        string message = "[";
        for (int i = 0; i < list.Count; i++)
        {
            int index = list[i];
            for (int j = 0; j < constLength; j++)
            {
                if (j != constLength - 1)
                {
                    // index + j is summed as integers before the hyphen is appended, so the output
                    // shows 3-, not 30-.
                    message += index + j + "-";
                }
                else
                {
                    message += index + j;
                }
            }
            message += "###";
        }
        message += "]";
        Debug.Log(message);
    }

    public void ClickTest1()
    {
        GameObject parent = GameObject.Find("Canvas");
        // The animation is parented to the Canvas so it draws in UI space, and its target is found
        // by hierarchy path, so the scene must contain Canvas/Button.
        GameObject goldAniGo = Instantiate(prefabGoldAddAni1, parent.transform);
        GoldAddAni1 goldAni = goldAniGo.GetComponent<GoldAddAni1>();
        goldAni.transTarget = GameObject.Find("Canvas/Button").transform;
        goldAni.action = () =>
        {
            Debug.Log("播放完毕");
        };
    }

    public void ClickTest2()
    {
        GameObject parent = GameObject.Find("Canvas");
        GameObject goldAniGo = Instantiate(prefabGoldAddAni2, parent.transform);
        GoldAddAni2 goldAni = goldAniGo.GetComponent<GoldAddAni2>();
        // GoldAddAni2 also takes a start transform; ClickTest3 runs the same flow with the smaller
        // prefab variant.
        goldAni.transStart = transStart;
        goldAni.transTarget = GameObject.Find("Canvas/Button1").transform;
        goldAni.action = () =>
        {
            Debug.Log("播放完毕");
        };
    }

    public void ClickTest3()
    {
        GameObject parent = GameObject.Find("Canvas");
        GameObject goldAniGo = Instantiate(prefabGoldAddAni2Min, parent.transform);
        GoldAddAni2 goldAni = goldAniGo.GetComponent<GoldAddAni2>();
        goldAni.transStart = transStart;
        goldAni.transTarget = GameObject.Find("Canvas/Button1").transform;
        goldAni.action = () =>
        {
            Debug.Log("播放完毕");
        };
    }
}
