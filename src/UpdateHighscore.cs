/*
 * Fills this object's Text with the best kills, rescues and survival time saved in PlayerPrefs,
 * showing 0 for any key never set.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateHighscore : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        GetComponent<Text>().text = "Highscore:\n\n Enemies Killed: " + PlayerPrefs.GetInt("EnemiesKilled") + "\n Knights Rescued: " + PlayerPrefs.GetInt("KnightsRescued") + "\n Time Survived: " + PlayerPrefs.GetInt("Minutes") + ":" + PlayerPrefs.GetInt("Seconds").ToString("00");
	}
}
