/*
 * When a collider tagged SuperSkill enters, it checks the name of its grandparent object and tells
 * the StoneBoss or TreeBoss found there to die.
 */
using UnityEngine;

public class StoneBossTrigger : MonoBehaviour {

	void OnTriggerEnter(Collider collider) {

		if(collider.CompareTag("SuperSkill"))
		{
			if(transform.parent.parent.name.Equals("StoneBoss"))
			{
				StoneBoss stoneBoss = transform.parent.parent.GetComponent<StoneBoss>();
				stoneBoss.PlayDeadAsSuperSkill();
			}
			else if(transform.parent.parent.name.Equals("TreeBoss"))
			{
				TreeBoss treeBoss = transform.parent.parent.GetComponent<TreeBoss>();
				treeBoss.PlayDeadAsSuperSkill();
			}
		}
	}
}
