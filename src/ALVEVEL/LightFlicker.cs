/*
 * Makes a Light flicker by picking a new random target intensity between MinIntensity and
 * MaxIntensity every FlickerInterval seconds, then blending linearly from the previous target
 * toward it, so the light changes smoothly instead of jumping.
 */
using UnityEngine;

namespace ALVEVEL
{
    public class LightFlicker : MonoBehaviour
    {
        public float FlickerInterval = 0.1f;

        public float MinIntensity;
        public float MaxIntensity;

        private Light _light;
        private float _time;
        private float _lastIntensity;
        private float _nextIntensity;

        private void Start()
        {
            _light = GetComponent<Light>();
            _lastIntensity = _nextIntensity = _light.intensity;
        }

        private void Update()
        {
            _time += Time.deltaTime;

            // A loop rather than an if uses up several intervals after a long frame: with an
            // interval of 0.1 and 0.25 s built up, it runs twice and leaves 0.05, so the lerp
            // fraction stays between 0 and 1.
            while (_time > FlickerInterval)
            {
                _time -= FlickerInterval;

                _lastIntensity = _nextIntensity;
                _nextIntensity = Random.Range(MinIntensity, MaxIntensity);
            }

            _light.intensity = Mathf.Lerp(_lastIntensity, _nextIntensity, _time / FlickerInterval);
        }
    }
}
