using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, through the example's scenes as the example builds and loads them.
/// </summary>
public class ArenaJobsTests
{
    static GameObject Player => GameObject.Find("Player");

    [Fact]
    public void MainMenuShowsTheSavedBests()
    {
        PlayerPrefs.SetInt("EnemiesKilled", 12);
        PlayerPrefs.SetInt("KnightsRescued", 3);
        PlayerPrefs.SetInt("Minutes", 2);
        PlayerPrefs.SetInt("Seconds", 6);
        Stage.Menu();
        Assert.Equal("Highscore:\n\n Enemies Killed: 12\n Knights Rescued: 3\n Time Survived: 2:06", GameObject.Find("Highscore").GetComponent<Text>().text);
    }

    [Fact]
    public void DeathHandsOverToTheFirstKnightThenTheLastShowsTheEndScreen()
    {
        Stage.Arena();
        var health = Player.GetComponent<HealthComponent>();
        Player.GetComponent<FreeTrailHead>().AddNode(Player.GetComponent<LevelComponent>().NodePrefab);
        GameObject knight = GameObject.Find("Knight(Clone)");
        knight.transform.position = new Vector3(-3f, 1f, 0f);
        Stage.Frames(238);
        health.OnTakeDamage(80f, Vector3.zero);
        Assert.Equal(knight.transform.position, Player.transform.position);
        Assert.Equal(health.MaxHealth, health.Health);
        Assert.False(knight.activeSelf);

        GameObject player = Player;
        var ui = GameObject.Find("Canvas").GetComponent<UIManager>();
        health.OnTakeDamage(80f, Vector3.zero);
        Assert.False(player.activeSelf);
        Assert.False(player.GetComponent<Renderer>().enabled);
        Assert.Equal("TIME ALIVE: 0:04", ui.TimeAliveText.text);
        Assert.Equal("ENEMIES KILLED: 0", ui.EnemiesKilledText.text);
        Stage.Frames(250);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1f, GameObject.Find("EndScreen").GetComponent<CanvasGroup>().alpha);
    }
}
