/*
 * Drives the HUD bars and level text and runs the end-of-game sequence. Update eases the health
 * bar toward the last fraction given and the experience bar toward _expValue; a near-full bar
 * snaps to empty, and the bar then eases toward _remainder. ShowEndScreen records this run's stats
 * and best results in GameStats, formats them, and starts a coroutine that slows time to a halt
 * and fades in the end panel. DoReplay and DoMainMenu restore time, reset the run counters, save
 * the bests to PlayerPrefs and load a scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    [Tooltip("The experience bar.")]
    [SerializeField]
    Image _healthBar;
    [Tooltip("The interpolation value for the experience bar.")]
    [SerializeField]
    float _interpolationValue = 0.2f;
    [Tooltip("The experience bar.")]
    [SerializeField]
    Image _experienceBar;
    [Tooltip("The Level HUD.")]
    [SerializeField]
    private Text _levelText;
    [SerializeField]
    private CanvasGroup _endOfGameUI;

    public Text FollowersCollected;
    public Text EnemiesKilledText;
    public Text TimeAliveText;

    float _expValue;
    float _remainder;

    float _hp = 1;

    /// <summary>
    /// Real time is used so that the slow-motion end sequence does not change the measured survival
    /// time.
    /// </summary>
    float _startRealTime;

    void Awake()
	{
        _startRealTime = Time.realtimeSinceStartup;
        Cursor.visible = false;
    }
    private void Update()
    {
        if(_expValue > 0f)
		{
            // A constant SmoothStep t of 0.2 moves the fill about 10.4% of the remaining gap each
            // frame, since 3(0.2)² − 2(0.2)³ = 0.104.
            float ease = Mathf.SmoothStep(_experienceBar.fillAmount, _expValue, _interpolationValue);
            _experienceBar.fillAmount = ease;
            // Past 0.98 the bar empties and _expValue clears, so later frames ease from 0 toward
            // _remainder; a target below 0.98 never crosses this, so the bar just settles at it.
            if(ease > 0.98f)
			{
                _experienceBar.fillAmount = 0;
                _expValue = 0f;
			}
		}
		else
		{
            _experienceBar.fillAmount = Mathf.SmoothStep(_experienceBar.fillAmount, _remainder, _interpolationValue);
        }
        _healthBar.fillAmount = Mathf.SmoothStep(_healthBar.fillAmount, _hp, _interpolationValue);
    }
    public void UpdateExperienceBar(float value)
    {
        // Values of 1 or more are capped at a full bar.
        _expValue =  value < 1f ? value : 1f;
    }
    public void UpdateRemainder(float value)
	{
        _remainder = value;
        // Setting a full target here makes the bar run to the top and wrap, unless
        // UpdateExperienceBar then lowers the target.
        _expValue = 1f;
    }
    public void UpdateLevel(int level)
    {
        _levelText.text = level.ToString();
    }
    public void UpdateHealth(float value)
	{
        _hp = value;
	}
    public void ShowEndScreen()
	{

        FollowersCollected.text = "KNIGHTS RESCUED: " + GameStats.Instance.FollowersCollected;
        EnemiesKilledText.text = "ENEMIES KILLED: " + GameStats.Instance.EnemiesKilled;

        // Rounded to whole seconds: 125.6 s becomes 126, shown as 2:06.
        int realTime = Mathf.RoundToInt(Time.realtimeSinceStartup - _startRealTime);
        // The best time is replaced only by a strictly longer run, and its minutes and seconds are
        // split out for saving.
        if (GameStats.Instance.MaxTime < realTime)
        {
            GameStats.Instance.MaxTime = realTime;
            GameStats.Instance.Minutes = realTime/60;
            GameStats.Instance.Seconds = realTime%60;
        }

        int min = realTime/60;
        realTime %= 60;
        
        // Seconds are zero-padded, so 126 s shows as 2:06.
        TimeAliveText.text = "TIME ALIVE: " + min + ":" + realTime.ToString("00");


        if (GameStats.Instance.MaxFollowersCollected < GameStats.Instance.FollowersCollected)
            GameStats.Instance.MaxFollowersCollected = GameStats.Instance.FollowersCollected;

        if (GameStats.Instance.MaxEnemiesKilled < GameStats.Instance.EnemiesKilled)
            GameStats.Instance.MaxEnemiesKilled = GameStats.Instance.EnemiesKilled;

        StartCoroutine(endScreenAnim());
    }
    IEnumerator endScreenAnim()
	{

        // WaitForSeconds counts scaled time, so this pause runs at the current timeScale.
        yield return new WaitForSeconds(2f);

        float timer = 1f;
        // timeScale ramps from 1 to 0 over about one real second; clamping to exactly 0 is what
        // lets the != test end the loop.
        while(timer!=0)
		{
            yield return null;
            timer -= Time.unscaledDeltaTime;
            if (timer <= 0f)
            {
                timer = 0f;
            }
            Time.timeScale = timer;
        }
        _endOfGameUI.alpha = 0f;
        _endOfGameUI.gameObject.SetActive(true);

        // The panel fades in over about one real second; unscaled time is needed because timeScale
        // is now 0.
        while (timer != 1f)
        {
            timer += Time.unscaledDeltaTime;
            if (timer >= 1f)
            {
                timer = 1f;
            }
            _endOfGameUI.alpha = timer;
            yield return null;
        }
        Cursor.visible = true;
    }
    public void DoReplay()
	{
        // The end coroutine leaves timeScale at 0, and timeScale persists across scene loads, so
        // it is restored first.
        Time.timeScale = 1;
        Cursor.visible = false;
        GameStats.Instance.EnemiesKilled = 0;
        GameStats.Instance.FollowersCollected = 0;

        // These are the keys UpdateHighscore reads; the Max values are saved, while the run
        // counters above are zeroed.
        PlayerPrefs.SetInt("EnemiesKilled", GameStats.Instance.MaxEnemiesKilled);
        PlayerPrefs.SetInt("KnightsRescued", GameStats.Instance.MaxFollowersCollected);
        PlayerPrefs.SetInt("Minutes", GameStats.Instance.Minutes);
        PlayerPrefs.SetInt("Seconds", GameStats.Instance.Seconds);
        SceneManager.LoadScene("Scene01_SurvivalArena");
    }
    public void DoMainMenu()
    {
        Time.timeScale = 1;
        Cursor.visible = true;
        GameStats.Instance.EnemiesKilled = 0;
        GameStats.Instance.FollowersCollected = 0;

        PlayerPrefs.SetInt("EnemiesKilled", GameStats.Instance.MaxEnemiesKilled);
        PlayerPrefs.SetInt("KnightsRescued", GameStats.Instance.MaxFollowersCollected);
        PlayerPrefs.SetInt("Minutes", GameStats.Instance.Minutes);
        PlayerPrefs.SetInt("Seconds", GameStats.Instance.Seconds);
        SceneManager.LoadScene("Scene00_MainMenu");
    }
}
