using UnityEngine;
using UnityEngine.UI;

public class mchicoin : MonoBehaviour {
	/// <summary>
	/// Balance shared across scenes; gacha overwrites it from the server and treats 3 as the draw
	/// price.
	/// </summary>
	static public int chicoin = 0;
	public UnityEngine.UI.Text id;
	static public string userid;

	// Use this for initialization
	void Start () {
		id.text = cre_userid.GetOrCreateUUID();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
