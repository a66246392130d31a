/*
 * Starting data for a new user: an asset holding a score, weapon items and per-mode progress, plus
 * the serializable mode and level records it uses. ModeData.Clone makes a deep copy, so changes to
 * the copy leave the asset untouched.
 */
using System;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObject/Data/User Initial", fileName = "Initial User Data")]
public class InitialUserData: ScriptableObject {
	public int score;
	public SavePurchasableItem[] weaponInfo;
	public ModeData[] gameProgress;
}

[Serializable]
public class ModeData {
	public string ID;
	public bool locked;
	public LevelData[] levels;

	public ModeData Clone() {
		ModeData modeData = new ModeData();
		modeData.ID = ID;
		modeData.locked = locked;
		
		// A null levels array throws here. An empty one yields a copy with an empty array.
		modeData.levels = new LevelData[levels.Length];
		for (int i = 0; i < levels.Length; i++)
			modeData.levels[i] = levels[i].Clone();

		return modeData;
	}
}

[Serializable]
public class LevelData {
	public string ID;
	public bool locked;

	public LevelData Clone() {
		return new LevelData() {
			ID = ID,
				locked = locked
		};
	}
}

[System.Serializable]
public class PurchasableItem {
	public ItemInfo data;
	public bool purchased;
}
