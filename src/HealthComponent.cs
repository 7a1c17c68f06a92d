/*
 * Holds an object's health between zero and the maximum. Damage lowers it and passes the new
 * fraction to every IHealthUpdate component on the object; reaching zero calls every IOnDeath
 * component, and later damage is ignored until ReviveHealth sets a new value. RestoreHealth only
 * has an effect while the object is alive.
 */
using UnityEngine;

public class HealthComponent : MonoBehaviour, IOnTakeDamage
{
    [Tooltip("The maximum health of the object.")]
    [SerializeField]
    float _maxHealth = 100f;
    public float _currentHealth;

    public float Health { get { return _currentHealth; } }
    public float MaxHealth { get { return _maxHealth; } }
    public bool IsAlive { get { return _currentHealth > 0f; } }

    private void Awake()
    {
        _currentHealth = MaxHealth;
    }

    public bool ReviveHealth(float amount)
    {
        if (IsAlive)
            return false;

        else
        {
            _currentHealth = amount;
            // The revive amount is capped at the maximum; an amount of zero or below leaves the
            // object dead but still returns true.
            if (_currentHealth > _maxHealth)
                _currentHealth = _maxHealth;
            return true;
        }
    }

    public bool RestoreHealth(float amount)
    {
        if (!IsAlive)
            return false;

        _currentHealth += amount;
        if (_currentHealth > _maxHealth)
            _currentHealth = _maxHealth;
        return true;
    }

    public void OnTakeDamage(float amount, Vector3 impactDirection)
    {
        if (!IsAlive)
            return;

        // Overkill is clamped so health never reads negative, not even to the listeners.
        _currentHealth = Mathf.Max(_currentHealth - amount, 0f);
        UpdateHealth();
        if (_currentHealth > 0)
            return;

        // Alert all components
        IOnDeath[] components = GetComponents<IOnDeath>();
        foreach (IOnDeath item in components)
        {
            item.OnDeath();
        }
    }

    public void UpdateHealth()
	{
        IHealthUpdate[] components = GetComponents<IHealthUpdate>();
        foreach (IHealthUpdate item in components)
        {
            // Sends a fraction of the maximum; for example, 25 of 100 sends 0.25.
            item.HealthUpdate(_currentHealth/_maxHealth);
        }
    }
}
