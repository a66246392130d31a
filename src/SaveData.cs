/*
 * Serializable save records for mode progress, level locks and purchased items, each with a Clone
 * method. SaveModeData.Clone builds a new levels array and clones every level, so the copy shares
 * no level objects with the source. A null levels array throws.
 */
using System;

[Serializable]
public class SaveModeData {
	public string ID;
	public bool locked;
	public SaveLevelData[] levels;

	public SaveModeData Clone() {
		SaveModeData modeData = new SaveModeData();
		modeData.ID = ID;
		modeData.locked = locked;

		modeData.levels = new SaveLevelData[levels.Length];
		for (int i = 0; i < levels.Length; i++)
			modeData.levels[i] = levels[i].Clone();

		return modeData;
	}
}

[Serializable]
public class SaveLevelData {
	public string ID;
	public bool locked;

	public SaveLevelData Clone() {
		return new SaveLevelData() {
			ID = ID,
				locked = locked
		};
	}
}

[Serializable]
public class SavePurchasableItem {
	public string ID;
	public bool purchased;
	public bool selected;

	public SavePurchasableItem Clone() {
		return new SavePurchasableItem() {
			ID = ID,
				purchased = purchased,
				selected = selected
		};
	}
}
