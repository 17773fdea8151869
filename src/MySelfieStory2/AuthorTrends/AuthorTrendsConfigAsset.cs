/*
 * Unity asset that holds one trends config so it can be loaded from Resources.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.AuthorTrends
{
    public class AuthorTrendsConfigAsset : ScriptableObject
    {
        public AuthorTrendsConfig config;
    }
}
