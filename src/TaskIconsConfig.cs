/*
 * Looks up task icon sprites by ball type and color in an asset, returning the first exact match
 * in list order or null when nothing matches.
 */
using System.Collections.Generic;
using UnityEngine;
using RalmeNex.MySelfieStory2.Levels;
using RalmeNex.MySelfieStory2.BallsGame;

public class TaskIconsConfig : ScriptableObject 
{
    public List<BallTypeTaskIconConfig> ballTypes;


    public Sprite GetSpriteByTaskConfig(LevelBaseConfig.LevelTaskConfig taskConfig)
    {
        // An unchecked type falls back to Default and an unchecked color to AnyColor, so tasks
        // that ignore type or color use those icons.
        BallType ballType = taskConfig.checkType ? taskConfig.ballType: BallType.Default;
        BallColor ballColor = taskConfig.checkColor ? taskConfig.ballColor: BallColor.AnyColor;

        foreach( BallTypeTaskIconConfig ballTypeConfig in ballTypes)
        {
            if(ballTypeConfig.ballType == ballType)
            {
                // If no color matches, the search goes on to later entries of the same type.
                foreach( var spriteConfig in ballTypeConfig.sprites)
                {
                    if(spriteConfig.color == ballColor)
                        return spriteConfig.sprite;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The same search without a task config; the color must match exactly, so AnyColor only finds
    /// sprites listed as AnyColor.
    /// </summary>
    public Sprite GetSpriteByType(BallType ballType, BallColor ballColor = BallColor.AnyColor)
    {
        foreach( BallTypeTaskIconConfig ballTypeConfig in ballTypes)
        {
            if(ballTypeConfig.ballType == ballType)
            {
                foreach( var spriteConfig in ballTypeConfig.sprites)
                {
                    if(spriteConfig.color == ballColor)
                        return spriteConfig.sprite;
                }
            }
        }
        return null;
    }
}

[System.Serializable]
public class BallTypeTaskIconConfig
{
    public BallType ballType;
    public List<BallColorSprite> sprites;
}
