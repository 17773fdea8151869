// Stand-in for UnityEngine (engine): Input (mouse taps from the host, no touches, gyroscope absent) and SystemInfo.
namespace UnityEngine
{
	public enum DeviceOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		FaceUp = 5,
		FaceDown = 6
	}

	public class Gyroscope
	{
		public bool enabled;

		public Vector3 rotationRateUnbiased
		{
			get { return Vector3.zero; }
		}
	}

	public static class Input
	{
		private static int tapFrame = -1;
		private static readonly Gyroscope gyroscope = new Gyroscope();

		public static Vector3 mousePosition { get; private set; }

		public static DeviceOrientation deviceOrientation
		{
			get { return DeviceOrientation.Portrait; }
		}

		public static Gyroscope gyro
		{
			get { return gyroscope; }
		}

		/// <summary>Host side: a press and release at screenPos during the next frame.</summary>
		public static void Tap(Vector3 screenPos)
		{
			mousePosition = screenPos;
			tapFrame = Time.frameCount;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && tapFrame == Time.frameCount;
		}
	}

	public static class SystemInfo
	{
		public static bool supportsGyroscope
		{
			get { return false; }
		}
	}
}
