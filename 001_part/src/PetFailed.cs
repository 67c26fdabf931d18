/*
 * Handles a failed pet tutorial: when the player reaches the stored position, it shows the pet at
 * level 1 if it is hidden, clears skills and auto-releases the pet skill. Clearing
 * isTutorialFailed makes this happen once per failure.
 */
using UnityEngine;

public class PetFailed 
{
	public Vector3 position;
	
	public bool isTutorialFailed;
	
	public void Reset()
	{
		isTutorialFailed = false;
	}
	
	public void Logic()
	{
		if(isTutorialFailed)
		{
			if(GameConfig.GetEnemyDistance(Player.self.transform.position, position) <= 0.0f)
			{
				isTutorialFailed = false;
		
				if(!ObjectPool.self.pet.activeSelf)
				{
					GameDataManager.setVal(G_DataType.ROLE_PET_LEVEL, 1);
					ObjectPool.self.pet.SetActive(true);
					Player.self.petControl.Initalization();
				}
				
				if(Player.self.wingControl.CheckWingType(WingType.WING_RUSH))
				{
					Player.self.wingControl.CloseWingEffect();
				}
				
				Player.self.skillManager.Reset();
				RoadManager.self.levelManager.isPetTutorial = false;
				Player.self.petControl.ReleaseSkill(true, true, 0, 0, 0);
			}
		}
	}
}
