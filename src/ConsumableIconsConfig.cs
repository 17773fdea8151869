/*
 * Maps ball types to consumable icon sprites stored in an asset; GetSpriteByType returns the first
 * entry whose type matches.
 */
using System.Collections.Generic;
using UnityEngine;
using RalmeNex.MySelfieStory2.BallsGame;

public class ConsumableIconsConfig : ScriptableObject 
{
    public List<ConsumableIconConfig> sprites;

    public Sprite GetSpriteByType(BallType ballType)
    {
        foreach( ConsumableIconConfig spriteConfig in sprites)
        {
            if(spriteConfig.ballType == ballType)
                return spriteConfig.sprite;
        }
        // Null when no entry has the type.
        return null;
    }
}

[System.Serializable]
public class ConsumableIconConfig
{
    public BallType ballType;
    public Sprite sprite;
}
