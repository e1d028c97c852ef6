/*
 * Takes 3 from the shared player HP whenever an effect_enemy-tagged collider enters.
 */
using UnityEngine;

public class hp_mins : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D other)
    {
         if(other.tag == "effect_enemy")
         {
             walk_player_script2.playerhp -= 3;
         }
    }
}
