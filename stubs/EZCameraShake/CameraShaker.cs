// Stand-in for EZ Camera Shake (CameraShaker, CameraShakeInstance, CameraShakePresets): shakes are kept as state, nothing moves.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    /// <summary>Keeps the active shakes and drops each one when it has faded in and out.</summary>
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        private readonly List<CameraShakeInstance> shakes = new List<CameraShakeInstance>();

        public List<CameraShakeInstance> ShakeInstances
        {
            get { return shakes; }
        }

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Unlike EZ Camera Shake, this Update computes no position or rotation offset and applies
        /// nothing to the transform. It only adds scaled Time.deltaTime to each shake, so when
        /// Time.timeScale is 0 no shake ever expires.
        /// </summary>
        void Update()
        {
            for (int i = shakes.Count - 1; i >= 0; i--)
            {
                shakes[i].elapsed += Time.deltaTime;
                if (shakes[i].elapsed >= shakes[i].fadeInDuration + shakes[i].fadeOutDuration)
                {
                    shakes.RemoveAt(i);
                }
            }
        }

        public CameraShakeInstance Shake(CameraShakeInstance shake)
        {
            shakes.Add(shake);
            return shake;
        }
    }

    public class CameraShakeInstance
    {
        public float magnitude;
        public float roughness;
        public float fadeInDuration;
        public float fadeOutDuration;
        public float elapsed;
        public Vector3 PositionInfluence = new Vector3(0.2f, 0.2f, 0.2f);
        public Vector3 RotationInfluence = new Vector3(1f, 1f, 1f);

        public CameraShakeInstance(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            this.magnitude = magnitude;
            this.roughness = roughness;
            fadeInDuration = fadeInTime;
            fadeOutDuration = fadeOutTime;
        }
    }

    /// <summary>Ready-made shakes; each property returns a new instance.</summary>
    public static class CameraShakePresets
    {
        public static CameraShakeInstance Explosion
        {
            get { return new CameraShakeInstance(4f, 10f, 0f, 1.2f); }
        }

        public static CameraShakeInstance ExplosionLight
        {
            get { return new CameraShakeInstance(2f, 10f, 0f, 0.8f); }
        }

        public static CameraShakeInstance ExplosionTiny
        {
            get { return new CameraShakeInstance(1f, 10f, 0f, 0.5f); }
        }

        public static CameraShakeInstance VibrationLight
        {
            get { return new CameraShakeInstance(0.3f, 20f, 0.5f, 1f); }
        }
    }
}
