/*
 * Skill pickup that acts when the object named Player touches it outside wave-defend levels, first
 * resetting the skill manager. On the first qualifying pickup of a skill-tutorial level it hands
 * ReleaseSkill to a pooled SkillCamera as a callback, so the skill fires after the camera
 * sequence; otherwise it releases the skill at once. The parent object is hidden in both cases.
 */
using UnityEngine;
using System;

public class SkillItemTrigger : MonoBehaviour
{
    public int skillType;

    [HideInInspector]
    public int animationId;
    [HideInInspector]
    public int skillId;
    [HideInInspector]
    public EnemySquare enemySquare;

    void OnTriggerEnter(Collider collider)
    {
        if (collider.name.Equals("Player") && !RoadManager.self.levelManager.IsWaveDefendLevel())
        {
            Player.self.skillManager.Reset();

            if (RoadManager.self.levelManager.isSkillTutorial && animationId >= 0)
            {
                // Clearing the flag means only the first pickup with animationId of 0 or more
                // shows the camera.
                RoadManager.self.levelManager.isSkillTutorial = false;

                // An active rush wing is closed before the camera plays.
                if (Player.self.wingControl.CheckWingType(WingType.WING_RUSH))
                {
                    Player.self.wingControl.CloseWingEffect();
                }

                if (Player.self.skillCameraObj == null)
                {
                    Player.self.skillCameraObj = ObjectPool.self.getObject("SkillCamera");
                }

                SkillCamera sc = Player.self.skillCameraObj.GetComponent<SkillCamera>();
                sc.SetSkillEvent(animationId, ReleaseSkill,false,skillId-1);
                sc.enemySquare = enemySquare;

                Player.self.skillCameraObj.transform.position = base.transform.parent.position;
                Player.self.skillCameraObj.transform.rotation = base.transform.parent.rotation;
                Player.self.skillCameraObj.SetActive(true);
            }
            else
            {
                // While the rush wing is active, the skill is not released at all.
                if (!Player.self.wingControl.CheckWingType(WingType.WING_RUSH))
                {
                    ReleaseSkill();
                }
            }
            
            Player.self.StartStarEffect();
            base.transform.parent.gameObject.SetActive(false);
        }
    }

    public void ReleaseSkill()
    {
        // getSkill fills cd, dis and duration by ref; duration is then cut to an int, so 2.8
        // becomes 2.
        float cd = 0;
        float dis = 0;
        float duration = 0;
        SkillConfig.getInstance().getSkill(skillType, ref cd, ref dis, ref duration);

        if (Player.self.skillManager.CharacterSkillEvent(skillType, (int)duration, dis, cd, true, false))
        {
            GameConfig.gameInterface.PlaySkillSound(skillType);
        }
    }
}
