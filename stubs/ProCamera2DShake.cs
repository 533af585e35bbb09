// Replaces the ProCamera2D camera asset's ProCamera2DShake, kept small: Shake(name) plays the scene's
// preset of that name, displacing the camera by up to its strength each frame for a short time.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    [System.Serializable]
    public class ShakePreset
    {
        public string Name;
        public float Strength;
    }

    public class ProCamera2DShake : MonoBehaviour
    {
        public static ProCamera2DShake Instance;

        public List<ShakePreset> ShakePresets = new List<ShakePreset>();
        // The preset now playing, null when the camera is still.
        public ShakePreset CurrentShake;

        private const float shakeDuration = 0.5f;
        private ProCamera2D theCamera;

        void Awake()
        {
            Instance = this;
            theCamera = GetComponent<ProCamera2D>();
        }

        public void Shake(string presetName)
        {
            ShakePreset preset = ShakePresets.Find(p => p.Name == presetName);
            if (preset == null)
            {
                Debug.LogWarning("ProCamera2DShake: no shake preset named " + presetName);
                return;
            }
            StopAllCoroutines();
            StartCoroutine(ShakeCo(preset));
        }

        private IEnumerator ShakeCo(ShakePreset preset)
        {
            CurrentShake = preset;
            for (float elapsed = 0f; elapsed < shakeDuration; elapsed += Time.deltaTime)
            {
                float strength = preset.Strength;
                theCamera.ApplyInfluence(new Vector2(Random.Range(-strength, strength), Random.Range(-strength, strength)));
                yield return null;
            }
            CurrentShake = null;
        }
    }
}
