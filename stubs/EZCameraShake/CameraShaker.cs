// Stand-in for the EZ Camera Shake package: shakes its own transform, then puts it back.
using System.Collections;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Roughness is ignored here; the package uses it for how jittery the shake is.
        /// </summary>
        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            Debug.Log("CameraShaker: shake");
            StartCoroutine(Shake(magnitude, fadeInTime, fadeOutTime));
        }

        IEnumerator Shake(float magnitude, float fadeInTime, float fadeOutTime)
        {
            Vector3 rest = transform.localPosition;
            float t = 0f;
            while (t < fadeInTime + fadeOutTime)
            {
                float fade = t < fadeInTime ? t / fadeInTime : 1f - (t - fadeInTime) / fadeOutTime;
                transform.localPosition = rest + Random.insideUnitSphere * magnitude * 0.1f * fade;
                yield return null;
                t += Time.deltaTime;
            }
            transform.localPosition = rest;
        }
    }
}
