/*
 * Moves this sprite the same way as the first walking script, driven by buttonnum2.buttonct2 with
 * a larger step of 0.2 per frame. It also holds the player's hit points in the static playerhp,
 * starting at 50. When they reach 0 or less, it loads the "Gameover" scene and resets shared
 * static state for the next run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class walk_player_script2 : MonoBehaviour
{
    public Vector3 SPEED = new Vector3(0.2f, 0.2f, 0.2f);

    public static int playerhp = 50;
    public Sprite Stand, Right;
    public int NowSprite;
    public int height = Screen.height;
    public int width = Screen.width;
    private float timeleft = 0; //経過時間
    
    public bool Down = false;

    private SpriteRenderer MainSpriteRenderer;

    // Start is called before the first frame update
    void Start()
    {
        //GetComponentでSpriteRendererを取得し、MainSpriteRendererに代入しておく
        MainSpriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        NowSprite = 1;
        
    }

    // Update is called once per frame
    void Update()
    {
        if (imouto_walkanim.stop == true)
        {
            if (Down == true)
            {
                // The 0.1-second timer spaces the sprite swaps, and walk clears Down so swapping
                // stops on frames with no move.
                timeleft -= Time.deltaTime;


                //速さ
                if (timeleft <= 0.0f)
                {
                    timeleft = 0.1f;
                    walk();
                }
            }
            Vector3 Position = transform.position; //いま位置の情報を変数に入れる
            if (buttonnum2.buttonct2 == 2)
            {
                // With a step of 0.2 the sprite can pass a bound by up to one step, so x at -8.45
                // becomes -8.65.
                if (-8.5f <= Position.x)
                {
                    Position.x -= SPEED.x; //変数の位置を変更する
                    Down = true;

                }

            }
            if (buttonnum2.buttonct2 == 3)
            {
                if (Position.x <= 8.3f)
                {
                    Position.x += SPEED.x; //変数の位置を変更する

                    Down = true;
                }

            }
            if (buttonnum2.buttonct2 == 0)
            {
                if (Position.y <= 3.7f)
                {
                    Position.y += SPEED.y; //変数の位置を変更する
                    Down = true;

                }

            }
            if (buttonnum2.buttonct2 == 1)
            {
                if (-3.7f <= Position.y)
                {
                    Position.y -= SPEED.y; //変数の位置を変更する
                    Down = true;

                }
            }
            transform.position = Position;//変数の情報をあたえる。キャラが移動する

            
            
        }
        // playerhp is static, so it survives the scene change and must be reset to 50 here, or the
        // next run would begin at zero.
        if(playerhp <= 0) { 
            
                    // SceneManager.LoadScene finishes on a later frame, so the resets below still
                    // run in this one.
                    SceneManager.LoadScene("Gameover");
            enemy_script.pauseb = true;
            crestage.killenemy = 0;
            playerhp = 50;
            // 9 matches none of the direction codes, so the player stays still after the reset.
            buttonnum2.buttonct2 = 9;

            attack_to_enemy.bom = true;
            mute.mutebool = true;
            enemy_script.pauseb = false;
        }
    }
    void walk()
    {
        if (NowSprite == 1)
        {
            MainSpriteRenderer.sprite = Stand;
            NowSprite = 2;

        }
        else if (NowSprite == 2)
        {
            MainSpriteRenderer.sprite = Right;
            NowSprite = 1;

        }
        Down = false;
        


    }
    
}
