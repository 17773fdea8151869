/*
 * A ball-type asset holding an image. Title and Description look up I2 translations from terms
 * built from the asset name plus a suffix, and fall back to the bare asset name when no
 * translation exists.
 */
using UnityEngine;
using RalmeNex.MySelfieStory2.BallsGame;
using I2.Loc;

public class BonusDescriptionConfig : ScriptableObject
{
    public BallType ballType;
    public Sprite image;

    public string Title 
    { 
        get 
        {
            var outString = string.Empty;
            // For an asset named Fire, the term looked up is Fire_Title.
            var termStr = string.Format("{0}_Title", name);
            if (LocalizationManager.TryGetTermTranslation(termStr, out outString))
            {
                return outString;
            }
            return name;
        } 
    }

    public string Description 
    { 
        get 
        { 
            var outString = string.Empty;
            var termStr = string.Format("{0}_Description", name);
            if(LocalizationManager.TryGetTermTranslation(termStr, out outString) == true)
            {
                return outString; 
            }
            return name;
        } 
    }
}
