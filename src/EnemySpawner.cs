/*
 * Spawns one enemy at the spawner's position every SpawnDelay seconds, choosing the prefab by
 * weighted chance. Start scales the weights so they add up to 1. The coroutine then walks the
 * list, subtracting each weight from a random roll until the roll falls within one of them.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// Continously spawns enemies around the spawner between a min and max range, with a constanly updating spawn delay.
/// </summary>
public class EnemySpawner : MonoBehaviour
{
    public float SpawnDelay
    {
        get => _spawnDelay;
        set => _spawnDelay = value;
    }

    [SerializeField]
    private float _spawnDelay = 1f;

    [SerializeField]
    private List<Enemy> Enemies;

    [System.Serializable]
    public class Enemy
    {
        [Tooltip("The enemy prefab.")]
        public GameObject EnemyPrefab;
        [Tooltip("The chance to spawn this enemy.")]
        public float SpawnChance;
    }

    private void Start()
    {
        if (Enemies.Count == 0)
        {
            Debug.LogError("No enemies assigned to spawner.");
            return;
        }
        // Scaling example: weights of 1 and 3 become 0.25 and 0.75.
        float sum = Enemies.Sum(x => x.SpawnChance);
        foreach (Enemy enemy in Enemies)
        {
            enemy.SpawnChance /= sum;
        }
        StartCoroutine(StartSpawner());
    }

    private IEnumerator StartSpawner()
    {
        while (true)
        {
            yield return new WaitForSeconds(_spawnDelay);
            float rn = Random.Range(0f, 1f);
            for (int i = 0; i < Enemies.Count; i++)
            {
                Enemy enemy = Enemies[i];
                // With 0.25 and 0.75, a roll of 0.6 misses the first entry, drops to 0.35 and
                // picks the second. The last entry is always taken if reached, which covers any
                // rounding left over.
                if (rn <= enemy.SpawnChance || i == Enemies.Count - 1)
                {
                    GameObject obj = Instantiate(enemy.EnemyPrefab);
                    obj.transform.position = transform.position;
                    break;
                }
                else
                {
                    rn -= enemy.SpawnChance;
                }
            }
        }
    }
}
