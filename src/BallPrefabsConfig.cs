/*
 * Maps ball types to ball prefabs stored in an asset; GetPrefab scans the list in order and
 * returns the first entry whose type matches.
 */
using System.Collections.Generic;
using UnityEngine;
using RalmeNex.MySelfieStory2.BallsGame;

public class BallPrefabsConfig : ScriptableObject 
{
    public List<BallPrefabConfig> prefabs;

    public Ball GetPrefab(BallType ballType)
    {
        foreach( BallPrefabConfig prefab in prefabs)
        {
            if(prefab.ballType == ballType)
                return prefab.prefab;
        }
        // Null when no entry has the type, so callers must check before instantiating.
        return null;
    }
}

[System.Serializable]
public class BallPrefabConfig
{
    public BallType ballType;
    public Ball prefab;
}
