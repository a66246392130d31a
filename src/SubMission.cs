/*
 * Asset for one mission objective that counts matching events down from target.amount. Activate
 * resets the count and subscribes to MISSION_ACTION_DONE and WEAK_POINT_HITTED. Each event whose
 * id equals target.id subtracts one, and reaching exactly zero unsubscribes and raises completed.
 * A weak-point hit becomes a Hit action with id "Weak Point", so it counts only for targets with
 * that id.
 */
using UnityEngine;
using System;

[CreateAssetMenuAttribute(menuName = "ScriptableObject/Missions/SubMission", fileName = "SubMission Info")]
public class SubMission : ScriptableObject {

	public MissionTarget target;
	int remainingAmount;

	public Action<SubMission> completed;
	public Action<SubMission> failed;

	public void Activate () {
		remainingAmount = target.amount;

		AddListeners();
	}
	public void Deactivate () {
		remainingAmount = 0;

		RemoveListeners();
	}

	void AddListeners () {
		Messenger<MissionTarget>.AddListener("MISSION_ACTION_DONE", OnMissionActionDone);
		Messenger<GameObject>.AddListener("WEAK_POINT_HITTED", OnWeakPointHitted);
	}
	void RemoveListeners () {
		Messenger<MissionTarget>.RemoveListener("MISSION_ACTION_DONE", OnMissionActionDone);
		Messenger<GameObject>.RemoveListener("WEAK_POINT_HITTED", OnWeakPointHitted);
	}

	void OnWeakPointHitted (GameObject weakPoint) {
		MissionTarget mt = new MissionTarget {
			objective = ObjectiveType.Hit,
			id = "Weak Point",
			amount = 1
		};

		OnMissionActionDone(mt);
	}

	void OnMissionActionDone (MissionTarget objective) {
		if (target.id == objective.id) {
			// Each matching event counts as one, whatever its amount. A target of 3 completes on
			// the third match. A target of 0 drops to -1 and never equals 0.
			remainingAmount--;

			if (remainingAmount == 0)
				Completed();
		}
	}

	void Completed () {
		// Listeners are removed before completed is raised, so later matching events are not
		// counted.
		RemoveListeners();

		if (completed != null)
			completed(this);
	}
	void Failed () {
		RemoveListeners();

		if (failed != null)
			failed(this);
	}

}

[System.Serializable]
public class MissionTarget {
	public ObjectiveType objective;
	public string id;
	public int amount;
}
