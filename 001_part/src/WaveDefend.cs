/*
 * Reports defend progress through GameConfig.gameInterface, with WaveDefendProgress counting
 * finished waves. After OnStart, Logic adds the forward distance covered as a fraction of
 * maxDistance, capped at 1; Reset adds a full wave and stops the updates.
 */
using UnityEngine;

public class WaveDefend {
    private float maxDistance;
    private Vector3 initPosition;
    private bool startMove;

	public WaveDefend() {
        startMove = false;
        GameConfig.gameInterface.changeDefenseModelValue(0f);
	}

    public void Logic() {
        if (startMove) {
            // Progress 2 with 15 of 30 units covered reports 2.5.
            float percent = (Player.self.transform.position.z - initPosition.z) / maxDistance;
		    percent = percent > 1.0f ? 1.0f : percent;
		    GameConfig.gameInterface.changeDefenseModelValue(Player.self.attribute.WaveDefendProgress + percent);
        }
    }

    public void OnStart(Vector3 initPosition, float maxDistance) {
        startMove = true;
        this.initPosition = initPosition;
        this.maxDistance = maxDistance;
    }

    public void Reset() {
        if (startMove) {
            startMove = false;
            Player.self.attribute.WaveDefendProgress += 1.0f;
            GameConfig.gameInterface.changeDefenseModelValue(Player.self.attribute.WaveDefendProgress);
        }
    }

    public bool CheckPlayerMove() {
        return startMove;
    }
}
