/*
 * Maps ball colors to sprites from an inspector list. The lookup dictionary is built on the first
 * query and reused after that. A color listed twice makes Dictionary.Add throw, and
 * GetSpriteByColor returns null for an unmapped color.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class GameSpritesConfig : ScriptableObject
    {
        public List<BallColorSprite> colorSprites;

        private Dictionary<BallColor, Sprite> colorSpritesDict;
        private Dictionary<BallColor, Sprite> ColorSpritesDict
        {
            get
            {
                if (colorSpritesDict == null)
                {
                    colorSpritesDict = new Dictionary<BallColor, Sprite>();
                    foreach (var item in colorSprites)
                    {
                        colorSpritesDict.Add(item.color, item.sprite);
                    }
                }
                return colorSpritesDict;
            }
        }

        public Sprite GetSpriteByColor(BallColor color)
        {
            Sprite s = null;
            ColorSpritesDict.TryGetValue(color, out s);
            return s;
        }
    }
}
