/*
 * A serializable data class with no fields and an empty constructor.
 */
using UnityEngine;
using System;
using RalmeNex.MySelfieStory2;

namespace RalmeNex.MySelfieStory2.ProfileActivity
{
    [Serializable]
    public class ProfileActivityData
    {
        public ProfileActivityData()
        {
         
        }
    }
}
