/*
 * Holds the static flag pauseb, false at start.
 */
using UnityEngine;

public class enemy_script : MonoBehaviour {
    public static bool pauseb = false;
}
