using UnityEngine;
using UnityEngine.UI;

public class getmyid : MonoBehaviour {

    public UnityEngine.UI.Text id;
    // Use this for initialization
    void Start () {
        // Shows the same id that gacha sends with each server request.
        id.text = cre_userid.GetOrCreateUUID();
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
