/*
 * Bullet that launches itself with a physics impulse. On its first trigger contact it damages
 * every IOnTakeDamage component on the other collider, reports that collider's tag to its own
 * IOnBulletCollision components, and then removes itself.
 */
using UnityEngine;

public class NormalBullet : BulletBase
{
    [Header("Gameplay")]
    [SerializeField]
    float _damage = 1f;
    [SerializeField]
    float _bulletSpeed = 1f;

    Rigidbody _rb;

    public override float Damage { get { return _damage; } }

    private void Awake()
    {
        _rb = GetComponent<Rigidbody>();
    }

    public override void FireBullet(Vector3 origin, Vector3 direction, float strength)
    {
        // The impulse scales with both strength and _bulletSpeed; the Rigidbody must sit on this
        // object, since Awake caches it from here.
        _rb.AddForce(direction * strength * _bulletSpeed, ForceMode.Impulse);
        _rb.position = origin;
    }
    private void OnTriggerEnter(Collider other)
    {
        IOnTakeDamage[] health = other.GetComponents<IOnTakeDamage>();
        foreach (IOnTakeDamage item in health)
        {
            // The impact direction is the bullet's normalized velocity at the moment of contact.
            item.OnTakeDamage(_damage, _rb.velocity.normalized);
        }
        IOnBulletCollision[] col = this.GetComponents<IOnBulletCollision>();
        foreach (IOnBulletCollision item in col)
        {
            item.OnDestroyedByCollision(other.tag);
        }

        // Destroy only takes effect at the end of the frame, so the object is deactivated first to
        // take it out of play at once.
        this.gameObject.SetActive(false);
        Destroy(this.gameObject);
    }
}
