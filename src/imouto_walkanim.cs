/*
 * Makes this object follow the player in steps and animate as it walks. Every 0.2 s it moves a
 * tenth of the remaining gap toward the player and alternates between standing and walking sprites
 * that face the step's direction. Touching the player loads the end scene. The static stop flag
 * pauses movement for every instance at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class imouto_walkanim : MonoBehaviour{

	public GameObject imouto;
	public GameObject Player;

    //アニメーション
    public Sprite StandLeft;
    public Sprite StandRight;
    public Sprite WalkLeft;
    public Sprite WalkRight;
    public int NowSprite;
    private float timeleft;
    public static bool stop = true;
    public bool Down;
    public bool muki;
    private SpriteRenderer MainSpriteRenderer;

    void Start(){
        MainSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        NowSprite = 1;
        Down = true;
        muki = true;
    }
    void Update()
    {

    	Vector3 Pos = Player.transform.position;
		float playerx=Pos.x;
		float playery=Pos.y;

		float imoutox=transform.position.x;
		float imoutoy=transform.position.y;

		float imoutoAddx=playerx-imoutox;
		float imoutoAddy=playery-imoutoy;

		// Each step covers a tenth of the gap, so a 5-unit gap gives steps of 0.5, then 0.45, and
		// the object slows as it closes in.
		imoutoAddx = (imoutoAddx/10);
		imoutoAddy = (imoutoAddy/10);

		if (Down == true && stop == true)
        {
            timeleft -= Time.deltaTime;
            if (timeleft <= 0)
            {
                timeleft = 0.2f;
                // Mathf.Sign returns 1 for zero, so with no horizontal gap the sprite faces right.
                if(Mathf.Sign(imoutoAddx) == 1.0f)
                {
                    muki = true;
                }else{
                    muki = false;
                }
			 	transform.position += new Vector3(imoutoAddx,imoutoAddy,0);//座標を変更
                walk();
            }
        }
	}

    private void walk()
    {
        // NowSprite toggles between 1 and 2, so stand and walk frames alternate on each step.
        if (NowSprite == 1)
        {
            if (muki == true)
            {
                MainSpriteRenderer.sprite = StandRight;
            }
            else
            {
                MainSpriteRenderer.sprite = StandLeft;
            }
            NowSprite = 2;
        }
        else if (NowSprite == 2)
        {
            if (muki == true)
            {
                MainSpriteRenderer.sprite = WalkRight;
            }
            else
            {
                MainSpriteRenderer.sprite = WalkLeft;
            }
            NowSprite = 1;
        }
    }



    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            // Touching the player loads the end scene, then sets buttonct to 9 and puts the room
            // index back to 1.
            SceneManager.LoadScene("end");
            buttonnum.buttonct = 9;
            To_next_room.NowRoom = 1;
        }
    }
}
