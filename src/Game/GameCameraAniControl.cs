/*
 * Keeps at most one animated camera rig alive. CreateCameraAnim destroys any previous rig,
 * instantiates a new one under the given parent and plays its Animation. While the clip plays,
 * LateUpdate puts the static mainCamera at the rig's first child and aims it at the second.
 * mainCamera must be assigned from outside, or LateUpdate does nothing.
 */
using ZenmeNia;
using UnityEngine;

namespace Game
{
    public class GameCameraAniControl : MonoBehaviour
    {
        private Transform m_MoveTrans;

        private Transform m_LookTrans;

        private Animation ani;

        public static Camera mainCamera;

        private static GameCameraAniControl cameraControl;

        public float Length
        {
            get
            {
                return GetComponent<Animation>().clip.length;
            }
        }

        private void Play()
        {
            // Child order matters: child 0 gives the camera position and child 1 the look-at
            // point.
            m_MoveTrans = base.transform.GetChild(0);
            m_LookTrans = base.transform.GetChild(1);
            ani = GetComponent<Animation>();
            ani.Play();
        }

        public bool IsPlaying
        {
            get
            {
                if (ani == null)
                {
                    return false;
                }
                return ani.isPlaying;
            }
        }

        public static GameCameraAniControl CreateCameraAnim(string path, Transform parent)
        {
            if (cameraControl != null)
            {
                Object.Destroy(cameraControl.gameObject);
                cameraControl = null;
            }
            cameraControl = TallenorLoad.Instantiate<GameCameraAniControl>(path, parent, TallenorLoad.TransStayOption.Non);
            cameraControl.Play();
            return cameraControl;
        }

        public static void ClearCameraAnim()
        {
            if (cameraControl != null)
            {
                Object.Destroy(cameraControl.gameObject);
                cameraControl = null;
            }
        }

        /// <summary>
        /// Running in LateUpdate lets the camera follow the pose the animation has already applied
        /// this frame.
        /// </summary>
        private void LateUpdate()
        {
            if (mainCamera == null)
            {
                return;
            }
            if (ani.isPlaying)
            {
                mainCamera.transform.position = m_MoveTrans.position;
                mainCamera.transform.LookAt(m_LookTrans.position);
            }
        }
    }
}
