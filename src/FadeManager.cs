/*
 * Loads a scene after a delay through one FadeManager, created on first use of Instance and kept
 * across scene loads. LoadScene starts a coroutine on it that waits the given seconds and then
 * calls SceneManager.LoadScene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeManager : MonoBehaviour {

    static FadeManager instance;

    //シーンをまたいで残る
    public static FadeManager Instance {
        get {
            if (instance == null) {
                GameObject obj = new GameObject("FadeManager");
                DontDestroyOnLoad(obj);
                instance = obj.AddComponent<FadeManager>();
            }
            return instance;
        }
    }

    //interval秒のフェードアウトの後でシーンを読み込む
    public void LoadScene(string scene, float interval) {
        StartCoroutine(fade(scene, interval));
    }

    private IEnumerator fade(string scene, float interval) {
        // Only waits: LoadScene("main", 1) switches scenes one second later.
        yield return new WaitForSeconds(interval);
        SceneManager.LoadScene(scene);
    }
}
