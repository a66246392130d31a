/*
 * Per-mission bot settings: prototype asset, health, scale, initial scale and chase distance.
 */
using UnityEngine;

[System.Serializable]
public class BotInfo {

	public Bot prototype;
	public int maxHealth;
	public float scale = 1.0f;
	public float initialScale = 5.0f;

	public float startChasingDistance = 100.0f;
}
