using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class hpbar : MonoBehaviour {

	/// <summary>
	/// The bar shows playerhp × 0.02, so on a 0–1 slider 50 HP is full and 35 HP shows 0.7.
	/// </summary>
	public Slider hpgage;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	    //体力ゲージを毎フレーム更新。walk_player_script2のplayerhpを参照
	    this.hpgage.value = walk_player_script2.playerhp * 2 * 0.01f;
	}
}
