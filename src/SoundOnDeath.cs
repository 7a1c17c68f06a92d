using UnityEngine;

/// <summary>
/// A sound that gets played whenever the object the script is attached to dies.
/// </summary>
public class SoundOnDeath : RandomSFX, IOnDeath
{
    private SoundOnDeath()
    {
        // Set in the constructor so the base class does not play the sound on spawn.
        PlayOnAwake = false;
    }

    public void OnDeath()
    {
        PlaySFX(1.0f);
    }
}
