using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    /// <summary>
    /// Full-screen effect of the camera it is added to, drawn with shader; Remove takes it off.
    /// </summary>
    public class CameraPostEffect : MonoBehaviour
    {
        public Shader shader;

        public void Remove()
        {
            Destroy(this);
        }
    }
}
