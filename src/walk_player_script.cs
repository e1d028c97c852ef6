/*
 * Moves this sprite by a fixed step per frame in the direction held in buttonnum.buttonct while
 * imouto_walkanim.stop is true, keeping it inside a box of about x -8.5 to 8.3 and y -3.7 to 3.7.
 * Each move sets Down, and a 0.1-second timer then calls walk to swap between the Stand and Right
 * sprites, giving a two-frame walk cycle.
 */
using UnityEngine;
using UnityEngine.UI;
public class walk_player_script : MonoBehaviour
{
    public Vector3 SPEED = new Vector3(0.05f, 0.05f, 0.02f);
    
    public Sprite Stand, Right;
    public int NowSprite;
    public int height = Screen.height;
    public int width = Screen.width;

    private float timeleft = 0; //経過時間
    
    public bool Down = false;

    private SpriteRenderer MainSpriteRenderer;
    public Text loc;

    // Start is called before the first frame update
    void Start()
    {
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
                // timeleft starts at 0, so the first sprite swap comes on the frame after movement
                // begins.
                timeleft -= Time.deltaTime;


                //速さ
                if (timeleft <= 0.0f)
                {
                    timeleft = 0.1f;
                    walk();
                }
            }
            Vector3 Position = transform.position; //いま位置の情報を変数に入れる
            // Codes 2, 3, 0 and 1 step left, right, up and down. The bound is checked before the
            // step, so x at -8.49 ends at -8.54.
            if (buttonnum.buttonct == 2)
            {
                if (-8.5f <= Position.x)
                {
                    Position.x -= SPEED.x; //変数の位置を変更する
                    Down = true;

                }

            }
            if (buttonnum.buttonct == 3)
            {
                if (Position.x <= 8.3f)
                {
                    Position.x += SPEED.x; //変数の位置を変更する

                    Down = true;
                }

            }
            if (buttonnum.buttonct == 0)
            {
                if (Position.y <= 3.7f)
                {
                    Position.y += SPEED.y; //変数の位置を変更する
                    Down = true;

                }

            }
            if (buttonnum.buttonct == 1)
            {
                if (-3.7f <= Position.y)
                {
                    Position.y -= SPEED.y; //変数の位置を変更する
                    Down = true;

                }
            }
            transform.position = Position;//変数の情報をあたえる。キャラが移動する

            
            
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
        // Clearing Down stops the swaps once movement stops, since only a move sets it again.
        Down = false;
        


    }
    
}
