/*
 * Player weapon that aims at the CrosshairCursor every frame and, while the left mouse button is
 * held, fires the Bullet prefab on a jittered cooldown with random angular spread. Each shot also
 * drives the animator, notifies IOnFire components for particles and pushback, and kicks the
 * camera when a CameraEffects component is present. Fire orients each new bullet along the shot
 * while keeping the prefab's own rotation, then hands off to its BulletBase.
 */
using UnityEngine;

public class PlayerWeapon : WeaponBase
{
    [SerializeField]
    [Tooltip("The fire cooldown of the weapon.")]
    [Header("Gameplay")]
    float _fireCooldown;
    [Tooltip("The accuracy margin of the weapon.")]
    [SerializeField]
    float _accuracyRadius = 30f;
    [Tooltip("The random difference in cooldown in seconds, must be positive.")]
    public float FireRateFluctuation;
    [SerializeField]
    float _offset = 2f;
    public float PerpendicularOffset = 0.25f;

    public GameObject Bullet;
    GameObject _cursor;
    float _cooldown;
    Animator _anim;
    public override float FireCooldown
    {
        get { return _fireCooldown; }
        set { _fireCooldown = value; }
    }
    public float AccuracyRadius
    { 
        get { return _accuracyRadius; }
        set { _accuracyRadius = value; }
    }

    void Awake()
    {
        // Taking the absolute value keeps the Random.Range spans below ordered even when the
        // inspector value is negative.
        FireRateFluctuation = Mathf.Abs(FireRateFluctuation);
        _anim = GetComponentInChildren<Animator>();
    }

    void Start()
    {
        _cursor = FindObjectOfType<CrosshairCursor>().gameObject;
    }
    void Update()
    {
        bool canShoot = Input.GetMouseButton(0);
        Vector3 dir = (_cursor.transform.position - this.transform.position);
        dir = dir.normalized;
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(new Vector3(angle - 270, 270, 90));
        // The cooldown keeps falling while idle, so it can reach well below zero before the next
        // press.
        _cooldown -= Time.deltaTime;
        if (!canShoot)
        {
           if (_anim != null)
            {
                _anim.SetBool("isShooting", false);
                _anim.speed = 1;
            }
            return;
        }

        if (_cooldown > 0f)
            return;

        // The first frame of a press never fires; it replaces any negative idle cooldown with a
        // random delay between 0 and FireRateFluctuation.
        if (Input.GetMouseButtonDown(0))
        {
            _cooldown = Random.Range(0f, FireRateFluctuation);
            return;
        }
        Vector2 dirN = lessAccurate(dir);
        Vector3 pO = new Vector2(PerpendicularOffset * -Mathf.Sin(dir.y), PerpendicularOffset * Mathf.Sin(dir.x));
        // pos is scaled by _offset here and again in the Fire call, so with _offset 2 and a unit
        // direction the bullet spawns about 4 units out while the particle point is about 2 units
        // out.
        Vector3 pos = ((Vector3)dirN + pO) * _offset;
        Fire(this.transform.position + pos * _offset, dirN, 1f);


        if (_anim != null)
        {
            _anim.SetBool("isShooting", true);
            // When the animator's Speed parameter is below 0.25, Blend is set to 0.5.
            if (_anim.GetFloat("Speed") < 0.25f)
            {
                _anim.SetFloat("Blend", 0.5f);
            }
            // Animation speed is 1 / (2 × FireCooldown); for example, a cooldown of 0.25 plays it
            // at speed 2.
            _anim.speed = 1 / FireCooldown / 2; 
        }

        IOnFire[] particle = this.GetComponents<IOnFire>();
        foreach (IOnFire item in particle)
        {
            item.OnFireParticle(this.transform.position + pos, _fireCooldown);
        }
        // Adding rather than assigning keeps leftover time; for example, -0.01 with FireCooldown
        // 0.2 and no fluctuation becomes 0.19.
        _cooldown += FireCooldown + Random.Range(-FireRateFluctuation, FireRateFluctuation);

        IOnFire[] fire = this.GetComponents<IOnFire>();
        foreach (IOnFire item in fire)
        {
            item.OnFirePushback(-dir);
        }
        CameraEffects cameraEffects = GetComponent<CameraEffects>();
        if (cameraEffects == null)
            return;

        cameraEffects.Kick(-dir);
    }

    Vector2 lessAccurate(Vector2 dir)
    {
        // The spread angle is uniform within half of _accuracyRadius either side, so 30 degrees
        // gives ±15 degrees, converted to radians.
        float angle = Random.Range(-_accuracyRadius * Mathf.Deg2Rad / 2, _accuracyRadius * Mathf.Deg2Rad / 2);

        // Standard 2D rotation of dir by that angle, renormalized.
        float x = dir.x * Mathf.Cos(angle) - dir.y * Mathf.Sin(angle);
        float y = dir.x * Mathf.Sin(angle) + dir.y * Mathf.Cos(angle);
        return new Vector2(x, y).normalized;
    }

    public override void Fire(Vector3 origin, Vector3 direction, float strength)
    {
        GameObject bullet = Instantiate(Bullet);

        Quaternion fireRot = Quaternion.LookRotation(direction);
        Quaternion prefabRot = bullet.transform.rotation;
        // Right-multiplying applies the prefab's own rotation in the shot's local frame, so the
        // model keeps its authored orientation.
        fireRot *= prefabRot;
        bullet.transform.rotation = fireRot;
        bullet.transform.position = origin;

        BulletBase bulletComp = bullet.GetComponent<BulletBase>();

        bulletComp.FireBullet(origin, direction, strength);
    }
}
