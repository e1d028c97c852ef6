/*
 * Sends form POSTs from one HTTP object, created on the first Post and kept across scene loads so
 * requests outlive the scene. Each call starts a send coroutine, which copies the dictionary into
 * a WWWForm, yields until the WWW finishes and then picks a callback by its error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HTTP : MonoBehaviour {

    static HTTP instance;

    //項目をPOSTし、結果を受け取る関数を呼ぶ
    public static void Post(string url, Dictionary<string, string> post, Action<WWW> onSuccess, Action<WWW> onError = null) {
        if (instance == null) {
            //シーンをまたいで通信を続ける
            GameObject obj = new GameObject("HTTP");
            DontDestroyOnLoad(obj);
            instance = obj.AddComponent<HTTP>();
        }
        instance.StartCoroutine(instance.send(url, post, onSuccess, onError));
    }

    private IEnumerator send(string url, Dictionary<string, string> post, Action<WWW> onSuccess, Action<WWW> onError) {
        var form = new WWWForm();
        foreach (var post_arg in post) {
            form.AddField(post_arg.Key, post_arg.Value);
        }
        var www = new WWW(url, form);
        yield return www;

        if (www.error == null) {
            onSuccess(www);
        } else if (onError != null) {
            onError(www);
        }
    }
}
