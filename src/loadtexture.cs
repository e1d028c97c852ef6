/*
 * Downloads an image and, once the download finishes, sets it as the renderer's main texture. It
 * must be started as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class loadtexture : MonoBehaviour {

    public static IEnumerator set_texture(string url, Renderer renderer)
    {
        var www = new WWW(url);
        yield return www;

        renderer.material.mainTexture = www.textureNonReadable;
    }

}
