/*
 * Checks lights, the spotlight, the machinegun and the enemy spawner in a running match, reading
 * scene objects and private fields after timed waits. Each fight test plays, stops the spawner and
 * places enemies by hand, while the spawner tests let it run or restart it with new fields.
 * Whether an enemy is lit is read from its LitCollider child, which the machinegun tests depend
 * on.
 */
using Example;
using UnityEngine;
using Xunit;

public class FightTests : Driver
{
    static bool Lit(GameObject enemy) => enemy.transform.Find("LitCollider").gameObject.activeSelf;
    /// <summary>
    /// Counts only objects active in the hierarchy, so bullets that exist but are switched off do
    /// not count.
    /// </summary>
    static int Count(string name)
    {
        int n = 0;
        foreach (GameObject o in EngineHost.Objects) if (o.name == name && o.activeInHierarchy) n++;
        return n;
    }

    [Fact]
    public void LightsLightAnEnemyUntilTheLastOneGoesOff()
    {
        Play();
        StopSpawner();
        // Both lights cover the enemy at (-4,0), so it stays lit until the second light is
        // disabled too.
        Build("Point light", (-2, 2), (-2, -2));
        GameObject enemy = SpawnEnemy(-4, 0, 0);
        Run("wait 0.1");
        Assert.True(Lit(enemy));
        Run("mouse -2 2", "left", "click Disable", "wait 0.1");
        Assert.True(Lit(enemy));
        Run("mouse -2 -2", "left", "click Disable", "wait 0.1");
        Assert.False(Lit(enemy));
        // Enable acts on the light still selected, at (-2,-2), which alone is enough to light the
        // enemy again.
        Run("click Enable", "wait 0.1");
        Assert.True(Lit(enemy));
        enemy.transform.position = new Vector3(2.5f, 0, 0);
        Run("wait 0.1");
        Assert.True(Lit(enemy));
    }

    [Fact]
    public void SpotlightSweepsAndFollowsTheEnemyItLights()
    {
        Play();
        StopSpawner();
        Build("Spotlight", (2, -2));
        Transform lights = Find("Spotlight(Clone)/ActiveParts/Lights").transform;
        Run("wait 1");
        float swept = lights.eulerAngles.z;
        // With nothing to follow, the spotlight's Lights part has swept to between 7 and 9 degrees
        // after one second.
        Assert.InRange(swept, 7f, 9f);
        Assert.Equal(8.5f, Find("Spotlight(Clone)/ActiveParts/Lights/LightCollider").transform.localScale.x);

        // (8,-2) is 6 units straight right of the spotlight at (2,-2), that is, at 0 degrees.
        GameObject enemy = SpawnEnemy(8, -2, 0);
        Run("wait 0.1");
        Assert.True(Lit(enemy));
        // The enemy is walked round a quarter circle of radius 6 about the spotlight in 3-degree
        // steps, 31 positions at 0.02 seconds each, and the Lights must turn with it to about 90
        // degrees.
        for (int angle = 0; angle <= 90; angle += 3)
        {
            double a = angle * System.Math.PI / 180;
            enemy.transform.position = new Vector3(2 + 6 * (float)System.Math.Cos(a), -2 + 6 * (float)System.Math.Sin(a), 0);
            Run("wait 0.02");
        }
        Assert.InRange(lights.eulerAngles.z, 89f, 91f);
        Assert.True(Lit(enemy));
        enemy.transform.position = new Vector3(40, 40, 0);
        Run("wait 0.5");
        Assert.False(Lit(enemy));
        // Once the enemy is unlit the sweep resumes from where following left it, so the angle
        // only moves a little past 90 in half a second.
        Assert.InRange(lights.eulerAngles.z, 91f, 95f);
    }

    [Fact]
    public void MachinegunShootsLitEnemiesDeadAndThenStops()
    {
        Play();
        StopSpawner();
        Build("Machinegun", (-1, 0));
        GameObject enemy = SpawnEnemy(3, 0, 0);
        Run("wait 1.5");
        // The enemy lies straight right of the gun at (-1,0), so the turret top points at about 0
        // degrees.
        Assert.InRange(Find("Machinegun(Clone)/ActiveParts/Top").transform.eulerAngles.z, 0f, 1f);
        Assert.Equal(90, Field<int>(enemy.GetComponent<EnemyHealthScript>(), "health"));
        Run("wait 9.5");
        // Unity's == null is true for a destroyed object, which is how the kill is detected
        // through the stale reference.
        Assert.True(enemy == null);
        Run("wait 1");
        Assert.Equal(0, Count("Bullet(Clone)"));
        Run("wait 2");
        Assert.Equal(0, Count("Bullet(Clone)"));
    }

    [Fact]
    public void ASwitchedOffMachinegunStopsFiringAndTakesTheNextEnemyOnceOn()
    {
        Play();
        StopSpawner();
        Build("Machinegun", (-1, 0));
        var health = SpawnEnemy(3, 0, 0).GetComponent<EnemyHealthScript>();
        Run("wait 1.5", "mouse -1 0", "left", "click Disable", "wait 1");
        // Health is read one second after switching off, and must not change over the next 3
        // seconds.
        int left = Field<int>(health, "health");
        Run("wait 3");
        Assert.Equal(left, Field<int>(health, "health"));
        Run("click Enable", "wait 1.5");
        // Exactly one 10-point hit lands in the 1.5 seconds after the gun is switched back on.
        Assert.Equal(left - 10, Field<int>(health, "health"));
    }

    [Fact]
    public void AMachinegunFiresOneBulletEachSecondWhenItsTargetGoesUnlit()
    {
        Play();
        StopSpawner();
        Build("Machinegun", (-1, 0));
        GameObject first = SpawnEnemy(3, 0, 0);
        Run("wait 1.5");
        // Moving the first enemy far away leaves the gun's target unlit; 70 at the end means three
        // 10-point hits on the second enemy within 4 seconds.
        first.transform.position = new Vector3(40, 40, 0);
        var health = SpawnEnemy(0, 3, 0).GetComponent<EnemyHealthScript>();
        Run("wait 4");
        Assert.Equal(70, Field<int>(health, "health"));
    }

    [Fact]
    public void SpawnerSpawnsByItsModeAtItsPointsAndLogsItsTotals()
    {
        Play();
        Run("wait 1");
        Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
        // The first spawn lands at (20,0,0) within the first second and a second follows by six
        // seconds, and StopSpawner logs the total.
        Assert.InRange(Vector3.Distance(new Vector3(20, 0, 0), GameObject.FindGameObjectsWithTag("Enemy")[0].transform.position), 0f, 0.1f);
        Run("wait 5");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Length);
        string log = Logged(() => StopSpawner());
        Assert.Contains("Total enemies spawned this session: 2", log);
    }

    [Theory]
    [InlineData("All", 4, 8)]
    [InlineData("Spiral", 3, 4)]
    [InlineData("Random", 3, 4)]
    [InlineData("Single", 6, 2)]
    public void SpawnerHoldsBackPastItsLimit(string mode, int limit, int most)
    {
        Play();
        var spawner = Find("EnemySpawner").GetComponent<EnemySpawner>();
        StopSpawner();
        // Existing enemies are destroyed and the 0.1 second wait lets Unity finish the deferred
        // destruction before the spawner restarts.
        foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy")) Object.Destroy(e);
        Kit.Set(spawner, "mode", mode);
        Kit.Set(spawner, "enemyLimit", limit);
        Kit.Set(spawner, "timeBetweenSpawns", 0.5f);
        Run("wait 0.1");
        // The spawner object is switched back on so spawning resumes under the mode, limit and
        // 0.5-second interval just set.
        spawner.gameObject.SetActive(true);
        Run("wait 20");
        // most is the exact count after 20 seconds and can differ from limit per mode: All with
        // limit 4 expects 8, Single with limit 6 expects 2.
        Assert.Equal(most, GameObject.FindGameObjectsWithTag("Enemy").Length);
    }
}
