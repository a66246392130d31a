/*
 * Per-item data for ModalSelectablePanel.Initialize: null sprites or textures and empty
 * descriptions leave their elements hidden, locked and chosen decide whether the lock and check
 * icons show, and ID identifies the item.
 */
using UnityEngine;

public class SelectableInfo
{
    public Sprite iconMain;
    public Color iconMainColor;
    public RenderTexture iconMainAlt;
    public string description1;
    public Color description1Color;
    public string description2;
    public Color description2Color;
    public Sprite lockIcon;
    public Color lockColor;
    public Sprite checkedIcon;
    public Color checkedIconColor;
    public bool locked;
    public Color unlockedColor;
    public bool chosen;
    public string ID;
}   
