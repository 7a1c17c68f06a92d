/*
 * Destroys its GameObject once Lifetime seconds have passed, and switches off any Light on the
 * same object from its first Update onward.
 */
using UnityEngine;

public class LifetimeComponent : MonoBehaviour
{
    public float Lifetime = 1f;

    float _timer;
    Light _light;

    void Awake()
    {
        _light = GetComponent<Light>();
    }

    void Update()
    {
        _timer += Time.deltaTime;
        if (_timer >= Lifetime)
        {
            Destroy(this.gameObject);
        }

        if (_light == null)
            return;
        _light.enabled = false;
    }
}
