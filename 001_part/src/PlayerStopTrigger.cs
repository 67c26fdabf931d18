/*
 * Stops the player at a defend point and starts enemies according to the kind of level. On entry,
 * it parses the level's other string and passes the values to DefendEnemyManager.OnStart. On wave
 * defend levels, a set skillIcon instead hands CreateEnemy and two other callbacks to
 * WaveDefendCamera. The scene whose parent is named scene1_normal_defend3 instead waits for
 * LastDefenseEvent to call CreateEnemy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerStopTrigger : MonoBehaviour
{
	public DefendEnemyManager defendEnemyManager;

	public GameObject skillIcon;

	public WaveDefendCamera waveCamera;

	/// <summary>
	/// Set on each enable and cleared on the first entry, so later entries do nothing until the
	/// object is re-enabled.
	/// </summary>
	private bool isFirstGame;

	private bool isLastScene;

	private void OnTriggerEnter()
	{
		if (!RoadManager.self.levelManager.IsCompleted() && this.isFirstGame)
		{
			this.isFirstGame = false;
			Player.self.stopRunInBossLevel = true;
			smoothfollow.self.isPauseCamera = true;
			Player.self.initDefendPosition = Player.self.transform.position;
			int reward = -1;
			int num = -1;
			int nextLevel = -1;
			// Stone defend expects other as "first,second". The first value goes to OnStart as its
			// first argument and the second as reward, while nextLevel stays -1. int.Parse throws
			// on non-numeric text.
			if (RoadManager.self.levelManager.IsStoneDefendLevel())
			{
				string[] array = RoadManager.self.levelManager.GetLevelAttribute().other.Split(new char[]
				{
					','
				});
				reward = int.Parse(array[1]);
				num = int.Parse(array[0]);
			}
			else if (RoadManager.self.levelManager.IsWaveDefendLevel())
			{
				if (Player.self.waveDefend != null)
				{
					Player.self.waveDefend.Reset();
				}
				// The last scene only resets waveDefend here; its enemies start when
				// LastDefenseEvent arrives.
				if (this.isLastScene)
				{
					return;
				}
				if (this.skillIcon != null)
				{
					this.waveCamera.OnStart(new WaveDefendCamera.ReleaseSkill(this.ReleaseSkill), new WaveDefendCamera.CreateEnemy(this.CreateEnemy), new WaveDefendCamera.StoneTutorial(this.StartStoneTutorial));
					this.skillIcon.SetActive(false);
					return;
				}
				string[] array2 = RoadManager.self.levelManager.GetLevelAttribute().other.Split(new char[]
				{
					'/'
				});
				int waveDefendCount = Player.self.attribute.WaveDefendCount;
				// Picks the entry for WaveDefendCount, clamped to the last one. With other
				// "5,1.5,2/8,1,3", a count of 1 gives "8,1,3" and a count of 4 gives the last
				// entry. Each entry needs three comma-separated fields.
				string text = (waveDefendCount >= array2.Length) ? array2[array2.Length - 1] : array2[waveDefendCount];
				string[] array3 = text.Split(new char[]
				{
					','
				});
				num = int.Parse(array3[0]);
				this.defendEnemyManager.interval = float.Parse(array3[1]);
				nextLevel = int.Parse(array3[2]);
			}
			else
			{
				string[] array4 = RoadManager.self.levelManager.GetLevelAttribute().other.Split(new char[]
				{
					','
				});
				this.defendEnemyManager.interval = float.Parse(array4[1]);
				// Other levels read "first,interval" and also start the level countdown before
				// enemies begin.
				RoadManager.self.levelManager.StartCountdown();
				num = int.Parse(array4[0]);
			}
			this.defendEnemyManager.OnStart(num, reward, nextLevel);
		}
	}

	private void OnEnable()
	{
		this.isFirstGame = true;
		// Requires a parent transform. The last-scene listener is only registered on wave defend
		// levels.
		if (RoadManager.self.levelManager.IsWaveDefendLevel() && base.transform.parent.name.Equals("scene1_normal_defend3"))
		{
			this.isLastScene = true;
			GameEventDispatcher.addListener("LastDefenseEvent", new OnGameEvent(this.OnWaveDefendEvent));
		}
	}

	private void OnDisable()
	{
		if (this.isLastScene)
		{
			this.isLastScene = false;
			// A new delegate for the same target and method matches the one added in OnEnable, so
			// removal succeeds.
			GameEventDispatcher.removeListener("LastDefenseEvent", new OnGameEvent(this.OnWaveDefendEvent));
		}
	}

	private void OnWaveDefendEvent(object sender, GameEvent evt)
	{
		this.CreateEnemy();
	}

	private void ReleaseSkill()
	{
		SuperSkill.self.RotateIn(-1f);
	}

	private void CreateEnemy()
	{
		// Clears tutorial enemies before starting the current wave entry, chosen with the same
		// clamping as in OnTriggerEnter, with reward -1.
		this.defendEnemyManager.EnemyTutorialClearAll();
		string text = RoadManager.self.levelManager.GetLevelAttribute().other;
		string[] array = text.Split(new char[]
		{
			'/'
		});
		int waveDefendCount = Player.self.attribute.WaveDefendCount;
		string text2 = (waveDefendCount >= array.Length) ? array[array.Length - 1] : array[waveDefendCount];
		string[] array2 = text2.Split(new char[]
		{
			','
		});
		int num = int.Parse(array2[0]);
		this.defendEnemyManager.interval = float.Parse(array2[1]);
		int nextLevel = int.Parse(array2[2]);
		this.defendEnemyManager.OnStart(num, -1, nextLevel);
	}

	private void StartStoneTutorial()
	{
		List<StoneEnemy> stoneEnemys = this.defendEnemyManager.GetStoneEnemys();
		for (int i = 0; i < stoneEnemys.Count; i++)
		{
			stoneEnemys[i].StartCameraTutorial();
		}
	}
}
