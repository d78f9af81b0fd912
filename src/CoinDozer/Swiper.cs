/*
 * Rocks this object about the world z axis between -angle and +angle on a sine wave, using the
 * same phase scheme as Pusher through ILerpTime.
 */
using UnityEngine;

namespace CoinDozer
{
    public class Swiper : MonoBehaviour, ILerpTime
    {
        private Quaternion qStart;
        private Quaternion qEnd;
        
        [Range(0, 2)] public float speed = 0.75f;

        public float angle = 25.0f;

        private float startTime;
        private float lerpTime;

        void Start()
        {
            qStart = Quaternion.AngleAxis(-angle, Vector3.forward);
            qEnd = Quaternion.AngleAxis(angle, Vector3.forward);
        }

        void FixedUpdate()
        {
            lerpTime = startTime + Time.time;
            
            // At phase 0 the blend is 0.5, which is the upright rotation. With speed 0.75, one
            // full swing cycle takes 2π / 0.75, about 8.4 seconds.
            float lerp = (Mathf.Sin(lerpTime * speed) + 1) / 2.0f;

            // Sets the world rotation, so any parent rotation is overridden.
            transform.rotation = Quaternion.Lerp(qStart, qEnd, lerp);
        }

        public void SetInitialTime(float initTime)
        {
            startTime = initTime;
        }

        public float GetLerpTime()
        {
            return lerpTime;
        }
    }
}
