// Stand-in for EZ Camera Shake: the CameraShaker component, which shakes its object's local position and rotation for a while.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShakeInstance
    {
        public float Magnitude, fadeIn, fadeOut, age;
        public Vector3 PositionInfluence = new Vector3(0.15f, 0.15f, 0.15f), RotationInfluence = Vector3.one;
        /// <summary>
        /// The roughness argument is ignored here. EZ Camera Shake uses it to set how fast the
        /// shake's noise changes.
        /// </summary>
        public CameraShakeInstance(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        { Magnitude = magnitude; fadeIn = fadeInTime; fadeOut = fadeOutTime; }
        public float Envelope => fadeIn > 0f && age < fadeIn ? age / fadeIn : fadeOut <= 0f ? (age <= fadeIn ? 1f : 0f) : Mathf.Clamp01(1f - (age - fadeIn) / fadeOut);
        public bool IsDone => age >= fadeIn + fadeOut;
    }

    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;
        readonly List<CameraShakeInstance> shakes = new List<CameraShakeInstance>();
        readonly System.Random rng = new System.Random();

        void Awake() { Instance = this; }
        void OnDestroy() { if (Instance == this) Instance = null; }

        public CameraShakeInstance ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            var s = new CameraShakeInstance(magnitude, roughness, fadeInTime, fadeOutTime);
            shakes.Add(s);
            return s;
        }

        float Noise() => (float)(rng.NextDouble() * 2.0 - 1.0);

        void Update()
        {
            Vector3 pos = Vector3.zero, rot = Vector3.zero;
            foreach (var s in shakes.ToArray())
            {
                s.age += Time.deltaTime;
                if (s.IsDone) { shakes.Remove(s); continue; }
                float amp = s.Magnitude * s.Envelope;
                var n = new Vector3(Noise(), Noise(), Noise()) * amp;
                pos += Vector3.Scale(n, s.PositionInfluence);
                rot += Vector3.Scale(n, s.RotationInfluence);
            }
            transform.localPosition = pos;
            transform.localEulerAngles = rot;
        }
    }
}
