/*
 * Holds a crack effect's particles and reward sprites, and shows its points label only for a
 * positive reward, hiding the label otherwise.
 */
using UnityEngine;

public class BallCrackEffect : MonoBehaviour 
{
    public ParticleSystem[] particles;
    public SpriteRenderer[] rewardSprites;
    public Sprite[] rewardImages;
    public ScoreCountLabel label;

    public void Setup(int pointsReward = 1)
    {
        if(label != null)
        {
            if(pointsReward > 0)
                label.SetScore(pointsReward);
            else
                label.gameObject.SetActive(false);
        }
    }
}
