/*
 * Holds the current room number as a static field starting at 1.
 */
using UnityEngine;

public class To_next_room : MonoBehaviour {
    public static int NowRoom = 1;
}
