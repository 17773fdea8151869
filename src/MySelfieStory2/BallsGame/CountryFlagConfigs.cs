/*
 * Resolves a ball's color from a flag layout: GetBallColor finds the entry for the given color and
 * returns the color of the rect holding the position's x and y. NOColor comes back when no entry
 * or rect matches.
 */
using System.Collections.Generic;
using UnityEngine;
using RalmeNex.MySelfieStory2.BallsGame;


namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class CountryFlagConfigs : ScriptableObject 
    {
        public List<CountryFlagColors> flagColors;

        [System.Serializable]
        public class CountryFlagColors
        {
            public BallColor ballColor;
            public List<CountryFlagColor> flagColors;

            public BallColor GetColorByPosition(Vector3 position)
            {
                BallColor color = BallColor.NOColor;
                // Z is dropped; only x and y are tested against the rects.
                Vector2 pos = new Vector2(position.x, position.y);
                foreach (var item in flagColors)
                {
                    // No break, so where rects overlap the last containing rect in the list wins.
                    if(item.rect.Contains(pos))
                        color = item.color;
                }
                return color;
            }
            
        }

        [System.Serializable]
        public class CountryFlagColor
        {
            public Rect rect;
            public BallColor color;
        }

        public BallColor GetBallColor(BallColor color, Vector3 position)
        {
            foreach (var item in flagColors)
            {
                // The first entry with a matching ballColor is used; later ones with the same
                // color are ignored.
                if(item.ballColor == color)
                   return item.GetColorByPosition(position);
            }
            return BallColor.NOColor;
        }
    }
}
