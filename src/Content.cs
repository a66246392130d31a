/*
 * Holds the colors, lock icon and info arrays for the story, level and credits screens as one
 * asset edited in the Unity inspector.
 */
using UnityEngine;

/// <summary>
/// Adds a Create menu entry under ScriptableObject that makes an asset named Content.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObject/Content", fileName = "Content")]
public class Content : ScriptableObject {

    // STORY SCREEN
    [Header("Story")]
    public Color storyLockedColor;
    public Color storyUnlockedColor;
    public Sprite storyLockIcon;
    public StoryInfo[] storyInfo;
    
    // LEVEL SCREEN
    [Header("Levels")]
    public Color levelLockedColor;
    public Color levelOpenedColor;
    public Color lockColor;
    public LevelInfo[] levelInfo;
    
    // CREDITS
    [Header("Credits")]
    public Color creditsBackgroundColor;
    public Color creditsRegularTextColor;
    public Color creditsExitButtonColor;
    public Creditsinfo[] creditsInfo;
}
