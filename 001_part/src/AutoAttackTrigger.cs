/*
 * Makes the player attack on trigger entry while auto attack is on.
 */
using UnityEngine;

public class AutoAttackTrigger : MonoBehaviour {

	private void OnTriggerEnter () 
    {
        if(Player.self.openAutoAttack)
        {
            Player.self.attack();
        }
	}
}
