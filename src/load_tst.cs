/*
 * Opens a fixed web page in the device's browser when open_tst is called.
 */
using UnityEngine;

public class load_tst : MonoBehaviour {

    public void open_tst() {
      Application.OpenURL("http://game.example/low.html");
    }
}
