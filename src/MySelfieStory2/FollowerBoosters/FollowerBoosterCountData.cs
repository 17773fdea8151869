/*
 * Serializable pair of an integer id and a count; the constructor sets only id, so count starts at
 * zero.
 */
using System;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.FollowerBoosters
{
    [Serializable]
    public class FollowerBoosterCountData
    {
        public int id;
        public int count;

        public FollowerBoosterCountData(int id)
        {
            this.id = id;
        }
    }
}
