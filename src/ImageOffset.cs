/*
 * Moves a UI element away from its starting anchored position by an offset built up from the
 * gyroscope's rotation rate, clamped on each axis to maxOffset. Awake records the starting
 * position and turns on the gyroscope where the device supports one. Pause and Resume switch the
 * per-frame update on and off, and Reset returns the element to where it started.
 */
using UnityEngine;

public class ImageOffset : MonoBehaviour 
{
	public RectTransform goTransform;
	public Vector2 maxOffset;

	public float speed;

	private Gyroscope gyro = null;
	private Vector2 initialPosition;
	private Vector2 currentOffset;
	private bool isActive = true;

	void Awake()
	{
		if (SystemInfo.supportsGyroscope) 
		{
			gyro = Input.gyro;
			gyro.enabled = true;
		}

		if (goTransform == null) 
			goTransform = transform as RectTransform;

		initialPosition = goTransform.anchoredPosition;
	}

	public void Resume()
	{
		isActive = true;
		if (gyro != null) 
			gyro.enabled = true;
	}

	public void Pause()
	{
		isActive = false;
		if (gyro != null) 
			gyro.enabled = false;
	}

	public void Reset()
	{
		goTransform.anchoredPosition = initialPosition;
		currentOffset = Vector2.zero;
	}

	void Update()
	{
		if (gyro == null || !isActive) 
			return;

		// The y rotation rate drives x and the x rate drives y, and the offset keeps accumulating
		// from frame to frame without deltaTime. For example, speed 2 and a rate of 0.5 add 1 unit
		// per frame until the clamp is reached.
		float x = Mathf.Clamp(gyro.rotationRateUnbiased.y * speed + currentOffset.x, -maxOffset.x, maxOffset.x);
		float y = Mathf.Clamp(gyro.rotationRateUnbiased.x * speed + currentOffset.y, -maxOffset.y, maxOffset.y);

		currentOffset = new Vector2(x, y);

		goTransform.anchoredPosition = initialPosition + currentOffset;
	}
}
