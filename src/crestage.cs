/*
 * Holds the static counter killenemy, starting at 0.
 */
using UnityEngine;

public class crestage : MonoBehaviour {
    public static int killenemy = 0;
}
