/*
 * Picks a random voice clip for a level progress rate from a list of thresholds, or null when none
 * applies.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScoreVoicesConfig : ScriptableObject 
{
    public List<ScoreVoiceConfig> scoreVoices;
    
    public AudioClip GetVoiceByLevelProgressRate(float progressRate)
    {
        float prevProgress = 0;
        foreach( var scoreVoice in scoreVoices)
        {
            // It returns on the first hit, so prevProgress is still 0 at each check: the first
            // entry in list order with progress at or below a positive rate wins, e.g. thresholds
            // 0.5 then 0.8 with rate 0.9 pick from the 0.5 entry.
            if(prevProgress < progressRate  && progressRate >= scoreVoice.progress)
            {
                prevProgress = scoreVoice.progress;
                return scoreVoice.sounds[ Random.Range(0,scoreVoice.sounds.Length)];
            }
        }

        return null;
    }
}

[System.Serializable]
public class ScoreVoiceConfig
{
    public float progress;
    public AudioClip[] sounds;
}
