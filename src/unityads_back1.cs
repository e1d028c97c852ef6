/*
 * Shows a Unity Ads video and, once it is skipped or finished, loads the scene named by stagename
 * asynchronously while a loading panel shows the percentage; a failed ad only logs and loads
 * nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class unityads_back1 : MonoBehaviour
{
    public GameObject loading;
    public Text progless;

    public string stagename = "enemy_stage";

    public void ShowAd()
    {
        if (UnityEngine.Advertisements.Advertisement.IsReady())
        {
            UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
            options.resultCallback = resAds;

            UnityEngine.Advertisements.Advertisement.Show(null, options);
        }

    }
    // リザルトが返ってくる処理
    public void resAds(UnityEngine.Advertisements.ShowResult res)
    {
        if (res == UnityEngine.Advertisements.ShowResult.Failed)
        {
            Debug.Log("再生失敗");
        }
        else if (res == UnityEngine.Advertisements.ShowResult.Skipped)
        {
            Debug.Log("途中でスキップした");
            StartCoroutine("LoadScene");
        }
        else if (res == UnityEngine.Advertisements.ShowResult.Finished)
        {
            Debug.Log("最後まで再生した");
            StartCoroutine("LoadScene");
        }

    }
    private IEnumerator LoadScene()
    {
        AsyncOperation async = Application.LoadLevelAsync(stagename);
        // Holding activation keeps Unity's progress from passing 0.9, so the loop below ends when
        // loading is done but before the scene switches.
        async.allowSceneActivation = false;

        loading.SetActive(true);

        while (async.progress < 0.9f)
        {
            // A progress of 0.427 shows as "NowLoading...42%".
            progless.text = "NowLoading..." + Mathf.Floor(async.progress * 100).ToString() + "%";
            yield return new UnityEngine.WaitForEndOfFrame();
        }

        Debug.Log("Scene Loaded");

        yield return new WaitForSeconds(1);

        loading.SetActive(false);

        // Only after the one-second pause and hiding the panel is the new scene allowed to replace
        // this one.
        async.allowSceneActivation = true;
    }
}
