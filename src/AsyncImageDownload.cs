/*
 * Fetches an image over HTTP with one shared HttpClient and sets the decoded bytes as a sprite on
 * the given Image, centred on its pivot. Awake publishes the instance through Instance, and errors
 * thrown during the download are logged instead of rethrown.
 */
using System;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 下载网络图片设为 Image 的图.
/// </summary>
public class AsyncImageDownload : MonoBehaviour
{
    public static AsyncImageDownload Instance;

    static readonly HttpClient client = new HttpClient();

    void Awake()
    {
        Instance = this;
    }

    public async void SetAsyncImage(string url, Image image, bool flag)
    {
        try
        {
            byte[] bytes = await client.GetByteArrayAsync(url);
            // 回到帧循环后设置
            Texture2D tex = new Texture2D(2, 2);
            // LoadImage resizes the 2x2 texture to the decoded image, so the sprite rect uses the
            // final width and height.
            tex.LoadImage(bytes);
            image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }
        catch (Exception e)
        {
            Debug.LogError("SetAsyncImage " + url + ": " + e.Message);
        }
    }
}
