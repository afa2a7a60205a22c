/*
 * Each frame this measures an instant frame rate from the last frame time and a smoothed rate
 * averaged over windows of at least 0.3 seconds. It also counts scene objects whose Renderer is
 * currently visible. OnGUI draws these figures, together with screen size and system and graphics
 * memory, as a single text label.
 */
using System.Text;

namespace ProjectX
{
    public class SystemMonitor : UnityEngine.MonoBehaviour
    {
        private float mAccurateFPS;
        private float mCumulantTime;
        private float mCumulantFrame;
        private float mSmoothFPS;
        private int mRenderObjects;

        void Start()
        {
            mAccurateFPS = 0.0f;
            mCumulantTime = 0.0f;
            // The frame counter starts each window at 1, not 0, both here and on every reset
            // below.
            mCumulantFrame = 1.0f;
            mSmoothFPS = 0.0f;
            mRenderObjects = 0;
        }

        void Update()
        {
            // Example: a deltaTime of 0.02 s gives 50; a deltaTime of zero would give infinity.
            mAccurateFPS = 1.0f / UnityEngine.Time.deltaTime;

            mCumulantTime += UnityEngine.Time.deltaTime;
            ++mCumulantFrame;

            // Example: after 18 frames totalling 0.3 s the counter is 19, giving 19 / 0.3 ≈ 63.3
            // as the smoothed rate.
            if (mCumulantTime >= 0.3f)
            {
                mSmoothFPS = mCumulantFrame / mCumulantTime;
                mCumulantTime = 0.0f;
                mCumulantFrame = 1.0f;
            }

            mRenderObjects = 0;
            // Every active GameObject is scanned each frame, so this cost grows with scene size;
            // isVisible is true when any camera renders the object.
            UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.GameObject));
            foreach (UnityEngine.GameObject gameObj in objects)
            {
                UnityEngine.Renderer renderer = gameObj.GetComponent<UnityEngine.Renderer>();
                if (renderer != null && renderer.isVisible)
                {
                    ++mRenderObjects;
                }
            }
        }

        void OnGUI()
        {
            StringBuilder BUILDER = new StringBuilder();

            BUILDER.AppendFormat("Screen : {0} x {1} \n", UnityEngine.Screen.width, UnityEngine.Screen.height);
            BUILDER.AppendFormat("Sys Mem : {0} \n", UnityEngine.SystemInfo.systemMemorySize);
            BUILDER.AppendFormat("Grp Mem : {0} \n", UnityEngine.SystemInfo.graphicsMemorySize);
            BUILDER.AppendFormat("Accurate FPS : {0:F2} \n", mAccurateFPS);
            BUILDER.AppendFormat("Smooth FPS : {0:F2} \n", mSmoothFPS);
            BUILDER.AppendFormat("Render Objects : {0} \n", mRenderObjects);
            UnityEngine.GUILayout.Label(BUILDER.ToString());
        }
    }
}
