/// <summary>
/// NormalBullet passes it the tag of whatever it hit, just before the bullet is destroyed.
/// </summary>
interface IOnBulletCollision
{
    void OnDestroyedByCollision(string tag);
}
