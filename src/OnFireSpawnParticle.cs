/*
 * Muzzle flash on firing: spawns the flash prefab at the muzzle and sets the light to a random
 * brightness, which Update then fades linearly to zero.
 */
using UnityEngine;

/// <summary>
/// How an object reacts when it fires.
/// </summary>
public class OnFireSpawnParticle : MonoBehaviour, IOnFire
{
    public GameObject MuzzleFlashParticle;
    public Light MuzzleLight;
    private bool _flash;

    public float MinIntensity = 0.5f;
    public float MaxIntensity = 1.0f;
    public float ResetSpeed = 0.1f;


    public void OnFireParticle(Vector3 origin, float fireCooldown)
    {
        GameObject muzzleFlashGameObject = Instantiate(MuzzleFlashParticle);
        muzzleFlashGameObject.transform.position = origin;
        MuzzleLight.intensity = Random.Range(MinIntensity, MaxIntensity);
    }

    private void Update()
    {
        // The light dims by MaxIntensity every ResetSpeed seconds, so starting from 1.0 with a
        // ResetSpeed of 0.1 it goes dark after 0.1 s.
        MuzzleLight.intensity = Mathf.Max(0, MuzzleLight.intensity - Time.deltaTime * MaxIntensity/ResetSpeed);
    }

    public void OnFirePushback(Vector3 dir)
    {
    }
}
