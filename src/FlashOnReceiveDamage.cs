using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// How an object reacts when it receines damage
/// </summary>
public class FlashOnReceiveDamage : MonoBehaviour, IOnTakeDamage
{
    //  Saved renderers
    private Renderer[] _renderers;
    private bool[] _wasEmissionEnabled;

    //  How many live objects use each material whose emission this class turned on
    private static readonly Dictionary<Material, int> _emissionUsers = new Dictionary<Material, int>();

    //  The emission property
    private int _emissionId;

    // flickering properties
    private int _flickersRemaining;

    //  The time between each flicker
    public float FlickerSpeed = 0.075f;

    //  The amount of flickers when damage is received
    public int FlickerCount = 3;

    [Tooltip("The amount of emissiveness to shine."), Range(0, 1)]
    public float FlickerIntensity = 0.05f;

    void Start()
    {
        //  Get renderers
        _renderers = GetComponentsInChildren<Renderer>();
        // Remembers which materials had emission of their own, so OnDestroy turns off only a
        // keyword this class enabled, once the last object using it is gone.
        _wasEmissionEnabled = new bool[_renderers.Length];

        //  Process materials
        for (int i = 0; i < _renderers.Length; i++)
        {
            // sharedMaterial is edited, so the keyword change affects every renderer using that
            // material, not just this object.
            Material m = _renderers[i].sharedMaterial;

            if (m.IsKeywordEnabled("_EMISSION") && !_emissionUsers.ContainsKey(m))
            {
                _wasEmissionEnabled[i] = true;
            }
            else
            {
                // Emission must be on for the _EmissionColor set in the property blocks to show.
                m.EnableKeyword("_EMISSION");
                _emissionUsers.TryGetValue(m, out int users);
                _emissionUsers[m] = users + 1;
            }
        }
        _emissionId = Shader.PropertyToID("_EmissionColor");
    }

    void OnDestroy()
    {
        int i = _renderers.Length;
        while (i-- > 0)
        {
            //  Restore materials
            Material m = _renderers[i].sharedMaterial;
            if (!_wasEmissionEnabled[i] && --_emissionUsers[m] == 0)
            {
                _emissionUsers.Remove(m);
                m.DisableKeyword("_EMISSION");
            }
        }
    }

    public void OnTakeDamage(float amount, Vector3 impactDirection)
    {
        if(isActiveAndEnabled)
            startFlickering();
    }

    private void startFlickering()
    {
        // Only one flicker coroutine runs at a time; a hit during a flicker just refills the
        // remaining count.
        if (_flickersRemaining <= 0)
        {
            _flickersRemaining = FlickerCount;
            StartCoroutine(doFlicker());
        }
        // Keeps the count at least FlickerCount, so repeated hits extend the flashing instead of
        // stacking coroutines.
        _flickersRemaining = Mathf.Max(FlickerCount, _flickersRemaining);
    }

    private IEnumerator doFlicker()
    {
        MaterialPropertyBlock[] propDefault = new MaterialPropertyBlock[_renderers.Length];
        MaterialPropertyBlock[] propEmissive = new MaterialPropertyBlock[_renderers.Length];

        for (int i = 0; i < _renderers.Length; ++i)
        {
            propDefault[i] = new MaterialPropertyBlock();
            propEmissive[i] = new MaterialPropertyBlock();
            // The current block is captured as the default so the flash restores whatever other
            // overrides were present.
            _renderers[i].GetPropertyBlock(propDefault[i]);
            _renderers[i].GetPropertyBlock(propEmissive[i]);
        }

        foreach (MaterialPropertyBlock propBlock in propEmissive)
        {
            propBlock.SetColor(_emissionId, new Color(FlickerIntensity, FlickerIntensity, FlickerIntensity));
        }

        while (true)
        {
            for (int i = 0; i < _renderers.Length; ++i)
            {
                _renderers[i].SetPropertyBlock(propEmissive[i]);
            }

            yield return new WaitForSeconds(FlickerSpeed);

            for (int i = 0; i < _renderers.Length; ++i)
            {
                _renderers[i].SetPropertyBlock(propDefault[i]);
            }

            // One flicker equals one bright and one normal phase; with 3 and 0.075s that is about
            // 0.45 seconds.
            if (--_flickersRemaining <= 0)
            {
                break;
            }

            yield return new WaitForSeconds(FlickerSpeed);
        }
    }
}
