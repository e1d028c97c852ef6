/*
 * Holds the static flag bom, true at start.
 */
using UnityEngine;

public class attack_to_enemy : MonoBehaviour {
    public static bool bom = true;
}
