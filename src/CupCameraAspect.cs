/*
 * At start, sizes an orthographic camera and a square background so the view is as wide as the
 * cup, using the narrower of targetAspect and the screen aspect.
 */
using UnityEngine;

public class CupCameraAspect : MonoBehaviour 
{
    public Camera cam;
    public Transform cup;
    public RectTransform backgroundTransform;

    public SpriteRenderer backgroundSpriteRenderer;
    public float targetAspect = 0.5622189f;
    void Start () 
    {
        // Keeps the smaller aspect, so on a wider screen the view is still framed by targetAspect.
        targetAspect = targetAspect <= cam.aspect ? targetAspect:cam.aspect;
        
        // View height that makes the view as wide as the cup, e.g. a cup 4.5 wide at aspect
        // 0.5622189 gives about 8.0 and an orthographic size of 4.0.
        float width = cup.localScale.x / targetAspect;

        cam.orthographicSize = width * 0.5f;
        backgroundTransform.sizeDelta = Vector2.one * width;

        backgroundSpriteRenderer.drawMode = SpriteDrawMode.Sliced;
        backgroundSpriteRenderer.size = Vector2.one * width;

        // Moves the camera so the bottom of the view meets the cup's bottom edge.
        Vector3 cameraOffset = Vector3.up * (cup.localScale.y * 0.5f - cam.orthographicSize);

        cam.transform.position -= cameraOffset;
	}
}
