using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules and error paths that the jobs rest on, grouped by part.
/// </summary>
public class RulesTests
{
    [Fact]
    public void LevelComponentGivesALevelPerCapCrossedWithOddLevelsAddingKnightSpreadAndSpawners()
    {
        Stage.Arena();
        GameObject player = GameObject.Find("Player");
        var weapon = player.GetComponent<PlayerWeapon>();
        Assert.Null(GameObject.Find("Spawner2"));

        player.GetComponent<LevelComponent>().OnExpGain(1320f);
        Assert.Equal("5", GameObject.Find("Level").GetComponent<Text>().text);
        Assert.Equal(0.05f, weapon.FireCooldown);
        Assert.Equal(25f, weapon.AccuracyRadius);
        Assert.Equal(3, Stage.Count("Knight(Clone)"));
        Assert.All(new[] { "Spawner1", "Spawner2", "Spawner3", "Spawner4" }, name => Assert.NotNull(GameObject.Find(name)));
    }
}
