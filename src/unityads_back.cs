/*
 * Shows a Unity Ads video when one is ready. Through the result callback it fades to the "main"
 * scene over 1.0 seconds if the ad was skipped or watched to the end, while a failed ad only logs.
 */
using UnityEngine;
using UnityEngine.UI;

public class unityads_back : MonoBehaviour
{
    public void ShowAd()
    {
        // If no ad is ready nothing is shown and no scene change follows.
        if(UnityEngine.Advertisements.Advertisement.IsReady())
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
            FadeManager.Instance.LoadScene("main", 1.0f);
        } else if (res == UnityEngine.Advertisements.ShowResult.Finished)
        {
            Debug.Log("最後まで再生した");
            FadeManager.Instance.LoadScene("main", 1.0f);
        }
            
    }
}
