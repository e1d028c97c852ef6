/*
 * Sets the assigned label to the fixed gacha title on start.
 */
using UnityEngine;
using UnityEngine.UI;

public class gachaname_text : MonoBehaviour {

    public Text gacya_label;
    void Start()
    {
        gacya_label.text = "ガチャ";
    }
}
