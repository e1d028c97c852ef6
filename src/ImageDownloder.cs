/*
 * Downloads the image at the static url and shows it on this object's RawImage at the image's own
 * pixel size. Update starts a new download coroutine on every frame, so the fetch repeats each
 * frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ImageDownloder : MonoBehaviour
{
    // ダウンロードするイメージファイルのURL
    public static string url = "";

    private void Update()
    {
        StartCoroutine("img_disp");
    }

    // イメージファイルをダウンロードして画面に表示するコルーチン
    private IEnumerator img_disp()
    {
        // イメージファイルをダウンロードする
        WWW www = new WWW(url);

        // ダウンロードが完了するまで待機する
        yield return www;

        // RawImageのImageComponetを取得
        RawImage rawImage = GetComponent<RawImage>();

        // ダウンロードした画像をRawImageにはめ込む
        rawImage.texture = www.textureNonReadable;

        // RawImageを画像サイズに合わせる
        rawImage.SetNativeSize();
    }
}
