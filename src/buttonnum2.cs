using UnityEngine;

public class buttonnum2 : MonoBehaviour {
    //敵ステージで押されている方向ボタン(0:上 1:下 2:左 3:右 9:なし)
    public static int buttonct2 = 9;
}
