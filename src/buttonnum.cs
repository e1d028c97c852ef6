using UnityEngine;

public class buttonnum : MonoBehaviour {
    //押されている方向ボタン(0:上 1:下 2:左 3:右 9:なし)
    public static int buttonct = 9;
}
