/*
 * Tracks player experience and levels up when it reaches a cap that grows each time. Every
 * level-up shortens the weapon cooldown and the spawn delay of active spawners. Each odd level
 * also adds a trail node, counts a follower, widens bullet spread and activates one more spawner.
 * OnExpGain is the entry point: it adds experience, lets GainExp call OnLevelUp on every
 * ILevelHandler on the object, then sends the ratio to the UI. Awake requires objects named Canvas
 * and Spawners, the latter with at least four EnemySpawner children.
 */
using UnityEngine;

public class LevelComponent : MonoBehaviour, ILevelHandler
{
    [Tooltip("The initial experience cap.")]
    [SerializeField]
    float _experienceCap = 100f;
    [Tooltip("The experience multiplier that triggers on level up.")]
    [SerializeField]
    float _maxExpMultiplier = 1.5f;
    [SerializeField]
    [Tooltip("The decrease in fire delay on level up.")]
    float _fireCooldownDecreaseAmount = 0.05f;
    [Tooltip("The minimum value of the fire delay.")]
    [SerializeField]
    float _fireCooldownMinValue = 0.05f;
    [Tooltip("The decrease in spawn delay on level up.")]
    [SerializeField]
    float _spawnDelayDecreaseAmount = 0.05f;
    [SerializeField]
    [Tooltip("The decrease in spawn delay on level up.")]
    float _spawnDelayMinimum = 1f;
    [Tooltip("The accuracy displacement increase amount.")]
    [SerializeField]
    float _radiusIncreaseAmount = 5f;
    [SerializeField]
    [Tooltip("The max accuracy displacement.")]
    float _accuracyMaxRadius = 120f;

    public GameObject NodePrefab; 
    EnemySpawner[] _spawnerList;
    int _level;
    float _currentExperience;
    FreeTrailHead _head;
    WeaponBase _weapon;
    UIManager _uim;
    /// <summary>
    /// Counts the spawners in play from index 0; it starts at 1 because Awake deactivates indices 1
    /// to 3.
    /// </summary>
    int _spawneridx = 1;

    private void Awake()
    {
        _head = GetComponent<FreeTrailHead>();
        _weapon = GetComponent<WeaponBase>();
        _uim = GameObject.Find("Canvas").GetComponent<UIManager>();
        GameObject obj = GameObject.Find("Spawners");
        _spawnerList = obj.GetComponentsInChildren<EnemySpawner>();
        // Deactivates spawners at indices 1 to 3, leaving index 0 running from the start.
        for (int i = 1; i < 4; i++)
        {
            _spawnerList[i].gameObject.SetActive(false);
        }
    }
    private void Update()
    {
        Debug.Log(_currentExperience);
        Debug.Log(_experienceCap);
    }

    public void OnLevelUp()
    {
        // Player Level UP.
        _level++;
        _uim.UpdateLevel(_level);

        // decrease fire cooldown down to its minimum
        _currentExperience -= _experienceCap;
        _experienceCap *= _maxExpMultiplier;
        _weapon.FireCooldown -= _fireCooldownDecreaseAmount;
        if (_weapon.FireCooldown < _fireCooldownMinValue)
            _weapon.FireCooldown = _fireCooldownMinValue;

        // decrease spawn delay down to its minimum
        for (int i = 0; i <_spawneridx; i++)
        {
            float spawnDelay = _spawnerList[i].GetComponent<EnemySpawner>().SpawnDelay;
            spawnDelay -= _spawnDelayDecreaseAmount;
            if (spawnDelay < _spawnDelayMinimum)
                spawnDelay = _spawnDelayMinimum;
            _spawnerList[i].GetComponent<EnemySpawner>().SpawnDelay = spawnDelay;
        }

        // New Spawner
        if (_level % 2 != 1)
            return;

        // Minion spawn
        _head.AddNode(NodePrefab);
        GameStats.Instance.FollowersCollected += 1;

        // increase bullet spread
        PlayerWeapon playerWeapon = GetComponent<PlayerWeapon>();
        float accuracyRadius = playerWeapon.AccuracyRadius;
        accuracyRadius += _radiusIncreaseAmount;
        // Spread grows by _radiusIncreaseAmount per odd level and stops at _accuracyMaxRadius; for
        // example, 30 reaches 120 after 18 odd levels.
        accuracyRadius = Mathf.Clamp(accuracyRadius, 0, _accuracyMaxRadius);
        GetComponent<PlayerWeapon>().AccuracyRadius = accuracyRadius;

        //Spawn new enemies
        _spawneridx++;
        // The clamp to the spawner count means that once every spawner is active, later odd levels
        // add no new ones.
        if (_spawneridx > _spawnerList.Length)
            _spawneridx = _spawnerList.Length;
        for (int i = 0; i < _spawneridx; i++)
        {
            if(!_spawnerList[i].gameObject.activeInHierarchy)
                _spawnerList[i].gameObject.SetActive(true);
        }
        if (_spawneridx > _spawnerList.Length)
            _spawneridx = _spawnerList.Length;
    }

    public void OnExpGain(float amount)
    {
        _currentExperience += amount;
        // Experience is added before GainExp runs, because GainExp compares the running total, not
        // the amount passed in.
        GainExp(amount);
        // Order matters here: UpdateRemainder sets the bar target to full, and UpdateExperienceBar
        // then overwrites it with the clamped ratio.
        _uim.UpdateRemainder(_currentExperience / _experienceCap);
        _uim.UpdateExperienceBar(_currentExperience / _experienceCap);
    }

    /// <summary>
    /// The amount is only tested for being positive; for example, with cap 100, multiplier 1.5 and
    /// a gain of 260, it levels up to 160 against a cap of 150, then to 10 against 225, and stops.
    /// </summary>
    void GainExp(float amount)
    {
        if (amount <= 0f)
            return;

        if (_currentExperience >= _experienceCap)
        {
            // This includes this component, whose OnLevelUp lowers _currentExperience; that
            // lowering is what ends the recursion below.
            ILevelHandler[] components = GetComponents<ILevelHandler>();
            foreach (ILevelHandler item in components)
            {
                item.OnLevelUp();
            }
            GainExp(_currentExperience);
        }
    }
}
