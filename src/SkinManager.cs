/*
 * Keeps the index of the selected skin and hands out that skin's booster icons.
 */
using System;
using UnityEngine;

public class SkinManager : MonoBehaviour
{
    // In the order of TGTalkingData.skinList: classic, cat.
    public Skin[] skins = { new Skin(), new Skin() };

    int current;

    public void ChangeSkin()
    {
        // current changes only here. After selectedSkinIndex changes, ChangeSkin must run before
        // GetCurrentSkin. With the two default skins, an index of 2 or more throws in
        // GetCurrentSkin.
        current = GameData.SingleInstance.CurrentUserPref.selectedSkinIndex;
    }

    public Skin GetCurrentSkin()
    {
        return skins[current];
    }
}

[Serializable]
public class Skin
{
    public Sprite iconBlowingBrick;
    public Sprite iconCleanColor;
    public Sprite iconCleanBoard;

    public Sprite GetBoosterIcon(BoosterName booster, SkinBoosterIconType type)
    {
        switch (booster)
        {
            case BoosterName.BlowingBrick: return iconBlowingBrick;
            case BoosterName.CleanColor: return iconCleanColor;
            // CleanBoard and any other value fall through to this icon; the type argument does not
            // change the result.
            default: return iconCleanBoard;
        }
    }
}
