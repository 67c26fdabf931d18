/*
 * Pet pickup: on player contact, it shows and initializes the pet if it is hidden, moves the
 * player back to road 1, hides the pickup's parent and saves the pet level as petId+1.
 */
using UnityEngine;

public class PetItemTrigger : MonoBehaviour 
{
	[HideInInspector]
	public int animationId;
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.CompareTag( "playercollider" ))
		{
			if(!ObjectPool.self.pet.activeSelf)
			{
				ObjectPool.self.pet.SetActive(true);
				Player.self.petControl.Initalization();
			}

			Player.self.skillManager.Reset();
			
			// 第一个神灵，重新排列角色位置
			Player.self.roadIndex = 1;
			Player.self.AdjustPosition();
			
			transform.parent.gameObject.SetActive(false);
			int petId = ObjectPool.self.petId == -1 ? 0 : ObjectPool.self.petId;
			GameDataManager.setVal(G_DataType.ROLE_PET_LEVEL, petId + 1);
			
			if(Player.self.wingControl.CheckWingType(WingType.WING_RUSH))
            {
			    Player.self.wingControl.CloseWingEffect();
            }
			
			// With an animation id during the pet tutorial, it raises the pick-up event and sets
			// the tutorial flag for PetControl's key-frame wait. Otherwise it creates the pet and
			// auto-releases its skill at once.
			if(animationId >= 0 && RoadManager.self.levelManager.isPetTutorial)
			{
				RoadManager.self.levelManager.isPetTutorial = false;
				Player.self.petControl.isTutorial = true;
				GameEventDispatcher.dispatcherEvent( null, new PickUpEvent( 3, petId ) );
                if(ObjectPool.self.petId >= 0)
                {
                    Player.self.CreatePet(petId,true);
                }
			}
			else
			{
				Player.self.CreatePet(petId,true);
				Player.self.petControl.ReleaseSkill(true, true, 0, 0, 0);
			}
		}
	}
}
