/*
 * Shared run counters and best results, reached through Instance, which creates a GameObject named
 * GameStats with this component whenever none is cached yet.
 */
using UnityEngine;

public class GameStats : MonoBehaviour
{
    public static GameStats Instance { get { return _inst ?? GetInst(); } }

    static GameStats _inst;

    public int EnemiesKilled;
    public int FollowersCollected;

    public int MaxFollowersCollected;
    public int MaxEnemiesKilled;
    public int MaxTime;

    public int Minutes;
    public int Seconds;

    static GameStats GetInst()
    {
        var go = new GameObject();
        go.name = "GameStats";
        return _inst = go.AddComponent<GameStats>();
    }
}
