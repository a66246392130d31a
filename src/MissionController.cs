/*
 * Sets up and tracks the current story mission. On Start, SetMission picks the mode and mission
 * chosen in GameManager, subscribes to the mission's completed and failed events and activates it.
 * It then starts the timer, prepares weapons, and activates the level, player and bot. It ends by
 * starting the tutorial, or by pausing the game behind a briefing chosen from the mission's
 * constraints. Completion adds the reward, unlocks the next level and broadcasts
 * MISSION_OBJECTIVE_COMPLETED. Failure deactivates the bot and broadcasts MISSION_FAILED.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TORRORIX.Data;

public class MissionController : SingletonDestroyable<MissionController> {

	public Mission mission {get; private set;}
	public StoryModeInfo mode {get; private set;}
	public StoryModeInfo[] modes;

	protected override void Initialize () {
	}

	/// <summary>
	/// Deactivates the mission before the singleton base cleanup runs, whether or not it finished.
	/// </summary>
	protected override void OnDestroy () {
		mission.Deactivate();
		base.OnDestroy ();
	}

	void Start () {
		SetMission();
	}
	void AddListener (Mission mission) {
		mission.completed += OnMissionCompleted;
		mission.failed += OnMissionFailed;
	}
	void RemoveListener (Mission mission) {
		mission.completed -= OnMissionCompleted;
		mission.failed -= OnMissionFailed;
	}
	void OnMissionCompleted (Mission mission) {
		MissionCompleted(mission);
	}
	void OnMissionFailed (Mission mission) {
		MissionFailed(mission);
	}

	void SetMission () {
		// The mode is a numeric string, and modes is indexed from mode 2. So mode "2" maps to
		// modes[0] and "3" to modes[1]. int.Parse throws on a non-numeric value.
		int modeNumber = int.Parse(GameManager.Instance.chosenMode.mode);

		mode = modes[modeNumber - 2];
		// The chosen level is used directly as an index into the mode's missions.
		mission = mode.missions[GameManager.Instance.chosenMode.level];

		int weaponAmount = 0;

		// Subscribing before Activate means any event raised during activation already reaches
		// this controller.
		AddListener (mission);
		mission.Activate();

		if ((mission.constraints & MissionType.Timer) == MissionType.Timer) {
			Timer.Instance.StartCountDown(mission.timerAmount);
		}
		if ((mission.constraints & MissionType.LimitWeapons) == MissionType.LimitWeapons) {
			weaponAmount = mission.weaponAmount;
		}

		WeaponManager.Instance.PrespawnSelected(50);
		// weaponAmount stays 0 unless the mission has the LimitWeapons flag.
		WeaponManager.Instance.SetWeapon(weaponAmount);

		// healths is a lazy query. It is turned into hitAmounts once, and each healths.Any() call
		// below runs it again. Hit submissions with amounts 3 and 5 give hitAmounts {3, 5}: the
		// bot gets 3 and the briefing reads x3.
		IEnumerable<int> healths = mission.activeSubmissions.Where(submission => submission.target.objective == ObjectiveType.Hit).Select(submission => submission.target.amount);
		int[] hitAmounts = healths.ToArray();

		LevelGenerator.Instance.Activate(mode.rival.backgroundCameraColor,
			mode.rival.backgroundGameColor);

		PlayerManager.Instance.Activate (0, mission.positionStartPlayer.position,
			mission.positionStartPlayer.rotation, 1);

		// The second-to-last scale argument is a ratio: with the BotInfo defaults, 5 / 1 gives 5.
		// A mission without Hit submissions passes 0 as the hit amount.
		BotManager.Instance.Activate(mode.rival.prefab, mission.positionStartBot.position,
			mission.positionStartBot.rotation, mission.bot.scale, mission.bot.maxHealth, healths.Any() ? hitAmounts[0] : 0,
			mission.bot.initialScale / mission.bot.scale, mode.rival.avatar, mission.bot.startChasingDistance);

		WeaponManager.Instance.GiveSelected(PlayerManager.Instance.currentObject.GetComponent<HunterController>());

		// Tutorial missions skip the briefing and do not pause the game here.
		if (mission.tutorial) {
			StartCoroutine (Tutorial ());
			return;
		}

		// Briefings are chosen in this order: Hit targets first, then a timer (with or without a
		// weapon limit), then a weapon limit alone. A mission with none of these starts without
		// pausing.
		if (healths.Any()) {
			GameManager.Instance.Pause();
			GUIManager.Instance.ShowMissionMessage("You should hit all weak points",
				String.Format("x{0}", hitAmounts[0].ToString()), false, false, true);
		}
		else if ((mission.constraints & MissionType.Timer) == MissionType.Timer) {
			if ((mission.constraints & MissionType.LimitWeapons) == MissionType.LimitWeapons) {
				GameManager.Instance.Pause();
				GUIManager.Instance.ShowMissionMessage("You have limited in time and weapons", null, true, true, false);
			}
			else {
				GameManager.Instance.Pause();
				GUIManager.Instance.ShowMissionMessage("You have limited in time",
					String.Format("{0}s", mission.timerAmount.ToString()), false, true, false);
			}
		}
		else if ((mission.constraints & MissionType.LimitWeapons) == MissionType.LimitWeapons) {
			GameManager.Instance.Pause();
			GUIManager.Instance.ShowMissionMessage("You have limited in weapons",
				String.Format("x{0}", mission.weaponAmount.ToString()), true, false, false);
		}
	}

	void MissionCompleted (Mission mission) {
		ShopManager.Instance.AddScore(mission.Reward, true);

		// After unsubscribing, further events from this mission are no longer handled here.
		RemoveListener (mission);

		GameManager.Instance.UnlockNextLevel();
		Messenger<Mission>.Broadcast ("MISSION_OBJECTIVE_COMPLETED", mission);
	}
	void MissionFailed (Mission mission) {
		RemoveListener (mission);
		BotManager.Instance.Deactivate ();
		Messenger<Mission>.Broadcast ("MISSION_FAILED", mission);
	}

	public void OnMoveNextLevel() {

	}

	/// <summary>
	/// Waits one frame before showing the tutorial, so it opens after this frame's setup.
	/// </summary>
	IEnumerator Tutorial () {
		yield return null;

		GUIManager.Instance.Tutorial();
	}
}
