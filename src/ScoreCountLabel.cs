/*
 * Builds a "+N" score popup from digit sprites. It lines up the plus sign and the digits side by
 * side and centers them under centerHelper. The popup is scaled up for larger scores, and in
 * Update it drifts upward and fades out over about a second.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScoreCountLabel : MonoBehaviour
{
    private const int MAX_SCALE_SCORE = 500;
    private const float MAX_SCALE = 0.8f;

    public Color color;
    public Sprite plusSprite;
    public Sprite[] numbersSprites;
    
    public int testVal;

    private List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();
    
    //first one must be on scene
    public SpriteRenderer plusSpriteRendererCopy;
    public SpriteRenderer digitSpriteRenderersCopy;

    public Transform centerHelper;

    private float colorProgress = 0;

    private float labelsFlowUpSpeed = 0.5f;
    private float labelsAlphaFadeOutSpeed = 1.0f;

    public void SetScore(int score)
    {
        plusSpriteRendererCopy.color = color;
        spriteRenderers.Add(plusSpriteRendererCopy);
        
        Transform parentT = digitSpriteRenderersCopy.transform;
        int[] numbers = NumbersIn(score).ToArray();

        // NumbersIn(472) pushes 4, 7, 2, and ToArray gives [2, 7, 4]. Walking it backwards adds 4,
        // 7, 2 after the plus, and only the last digit reuses the scene renderer. A score of 0
        // yields no digits.
        for (int i = numbers.Length - 1; i > -1; i--)
        {
            SpriteRenderer r;
            if (i == 0)
            {
                r = digitSpriteRenderersCopy;
            }
            else
            {
                r = Instantiate(digitSpriteRenderersCopy, parentT.position, parentT.rotation, parentT.parent);
            }
            r.sprite = numbersSprites[numbers[i]];
            r.name = r.sprite.name;
            r.color = color;
            spriteRenderers.Add(r);
        }

        Centering();

        if (centerHelper != null)
        {
            // Scores from 0 to 500 scale from 1 to 2, so 250 gives 1.5, and anything above 500
            // stays at 2.
            centerHelper.localScale = (Mathf.Clamp(score, 0, MAX_SCALE_SCORE) / (float)MAX_SCALE_SCORE + 1f) * Vector3.one;
        }
    }

    private void Centering()
    {
        //first element has absolute local position, other ar relative
        float width = 0f;
        foreach (var r in spriteRenderers)
        {
            Transform rT = r.transform;
            rT.localPosition = new Vector3(width, rT.localPosition.y, rT.localPosition.z);
            // Each sprite starts at the running total of the previous sprites' right edges. The
            // helper is then shifted left by half the total width.
            width += r.sprite.bounds.max.x;
        }
        centerHelper.localPosition = new Vector3(-width / 2, centerHelper.localPosition.y, centerHelper.localPosition.z);
    }

    public Stack<int> NumbersIn(int value)
    {
        if (value == 0)
        {
            return new Stack<int>();
        }
        else
        {
            Stack<int> s = NumbersIn(value / 10);
            s.Push(value % 10);
            return s;
        }
    }

    [ContextMenu("Test val")]
    private void TestVal()
    {
        SetScore(testVal);
    }

    private void Update()
    {
        centerHelper.position += labelsFlowUpSpeed * Vector3.up * Time.deltaTime;
        // At speed 1 the alpha falls from 1 to 0 over one second of scaled time and then stays at
        // 0.
        colorProgress = Mathf.Clamp01(labelsAlphaFadeOutSpeed * Time.deltaTime + colorProgress);
        color.a = 1f - colorProgress;
        foreach (var r in spriteRenderers)
        {
            r.color = color;
        }
    }

}
