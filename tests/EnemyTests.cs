/*
 * Drives four enemy types through short scripted matches and checks their behaviour by reading
 * pathfinding destinations and private fields. Each test starts the named enemy's match with
 * PlayAgainst, stops the spawner so only hand-placed enemies exist, builds what it needs, then
 * advances time with Run("wait ...") before asserting. Object.Destroy only takes effect at the end
 * of the frame in Unity, so a destroyed enemy is only gone once a later wait has run. Field and
 * Kit.Set reach into component state by name, so renaming those fields breaks these tests.
 */
using Example;
using Pathfinding;
using UnityEngine;
using Xunit;

public class EnemyTests : Driver
{
    /// <summary>
    /// Counts live circle objects by name; Unity names instantiated prefab copies with the
    /// "(Clone)" suffix, so 0 means none are in the scene.
    /// </summary>
    static int Circles()
    {
        int n = 0;
        foreach (GameObject o in EngineHost.Objects) if (o.name == "Circle(Clone)") n++;
        return n;
    }

    /// <summary>
    /// Reads the point the AIPath agent is steering towards, which is how these tests see where an
    /// enemy has decided to go.
    /// </summary>
    static Vector3 Destination(GameObject enemy) => enemy.GetComponent<AIPath>().destination;

    void PlayAgainst(string enemy)
    {
        Start(enemy);
        Run("click Play", "wait 0.1");
        // Stopping the spawner after the 0.1 second wait leaves the scene free of spawned enemies,
        // so counts and destinations below come only from SpawnEnemy.
        StopSpawner();
    }

    [Fact]
    public void EnemyT1ShootsANearBuildingAndHeadsForTheShooterWhenHit()
    {
        PlayAgainst("EnemyT1");
        Build("Power station", (2, 0));
        // The attacker starts 1.4 units from the station at (2,0), close enough that within 1.5
        // seconds it has halted and already damaged the station below 100.
        GameObject attacker = SpawnEnemy(3.4f, 0, 0);
        Run("wait 1.5");
        Assert.True(attacker.GetComponent<AIPath>().isStopped);
        Assert.True(Field<int>(Find("PowerStation(Clone)").GetComponent<BuildingHealthScript>(), "currentHealth") < 100);
        // At 3.2 seconds in total the station is gone and the warning names it.
        Run("wait 1.7");
        Assert.Null(Find("PowerStation(Clone)"));
        Assert.Equal("powerStation destroyed!", Warning);
        Run("wait 0.7");
        Assert.False(attacker.GetComponent<AIPath>().isStopped);

        Object.Destroy(attacker);
        Build("Machinegun", (-1, 0));
        GameObject wanderer = SpawnEnemy(3, 0, 0);
        Run("wait 1.5");
        // 90 is one 10-point hit from the machinegun at (-1,0); the wanderer's destination about
        // 0.6 from the gun shows it turned towards the shooter.
        Assert.Equal(90, Field<int>(wanderer.GetComponent<EnemyHealthScript>(), "health"));
        Assert.InRange(Vector3.Distance(Destination(wanderer), new Vector3(-0.4f, 0, 0)), 0f, 0.1f);
    }

    [Fact]
    public void EnemyT2FleesAloneAndRalliesItsAlliesToTheShooter()
    {
        PlayAgainst("EnemyT2");
        Build("Machinegun", (-1, 0));
        GameObject lone = SpawnEnemy(3, 0, 0);
        Run("wait 1.5");
        // A lone EnemyT2 heads to (6.4,0), on the far side from the gun at (-1,0), and while
        // fleeing it shows circles that are gone one second later.
        Assert.InRange(Vector3.Distance(Destination(lone), new Vector3(6.4f, 0, 0)), 0f, 0.1f);
        Assert.True(Circles() > 0);
        Run("wait 1");
        Assert.Equal(0, Circles());

        Object.Destroy(lone);
        // The circles are switched off before the group test, which is why 0 circles is asserted
        // at the end even though enemies react.
        Run("click Circles off");
        var group = new GameObject[6];
        // i/3 and i%3-1 lay the six enemies out as a 2 by 3 block: i=0..2 at x=3 with y=-1,0,1,
        // and i=3..5 at x=4 with the same y values.
        for (int i = 0; i < 6; i++) group[i] = SpawnEnemy(3 + i / 3, i % 3 - 1, 0);
        Run("wait 1.5");
        foreach (GameObject ally in group)
            Assert.InRange(Vector3.Distance(Destination(ally), new Vector3(-0.4f, 0, 0)), 0f, 0.2f);
        Assert.Equal(0, Circles());
    }

    [Fact]
    public void EnemyT3LearnsSharesAndForgetsLocations()
    {
        PlayAgainst("EnemyT3");
        GameObject scout = SpawnEnemy(2.2f, -1, 0), ally = SpawnEnemy(5, 5, 0);
        var scoutMind = scout.GetComponent<EnemyT3>();
        var allyMind = ally.GetComponent<EnemyT3>();
        // Zeroing the wander chance on both scouts removes random moves, so their destinations
        // depend only on what they know.
        Kit.Set(scoutMind, "randomWanderChance", 0f);
        Kit.Set(allyMind, "randomWanderChance", 0f);
        // The scout starts 0.2 units from (2,-1), so after 0.6 seconds it has recorded that tile
        // in slot 0 and is still looking for green ore.
        Run("wait 0.6");
        Assert.True(Field<bool[]>(scoutMind, "knowsLocation")[0]);
        Assert.Equal(new Vector3(2, -1, 0), Field<Vector3[]>(scoutMind, "bestLocation")[0]);
        Assert.Equal(EnemyT3.TargetTypeT3.GreenOre, Field<EnemyT3.TargetTypeT3>(scoutMind, "lookingFor"));
        // After three more seconds the ally at (5,5) holds the same slot-0 knowledge and heads for
        // (2,-1), showing the location was passed on.
        Run("wait 3");
        Assert.True(Field<bool[]>(allyMind, "knowsLocation")[0]);
        Assert.Equal(new Vector3(2, -1, 0), Destination(ally));

        var nowhere = new Vector3(6, -6, 0);
        scoutMind.transferInfo(EnemyT3.TargetTypeT3.GreenOre, nowhere);
        allyMind.transferInfo(EnemyT3.TargetTypeT3.GreenOre, nowhere);
        Assert.Equal(nowhere, Destination(scout));
        // At speed 20 the scout covers the roughly 6.3 units to (6,-6) well inside the one-second
        // wait.
        scout.GetComponent<AIPath>().maxSpeed = 20;
        Run("wait 1");
        Assert.False(Field<bool[]>(scoutMind, "knowsLocation")[1]);
        Assert.False(Field<bool[]>(allyMind, "knowsLocation")[1]);
        Assert.True(Field<bool[]>(allyMind, "knowsLocation")[0]);
    }

    [Fact]
    public void EnemyT4RestsScoutsAndDancesWhatItFound()
    {
        PlayAgainst("EnemyT4");
        GameObject scout = SpawnEnemy(2, -1, 0);
        var scoutMind = scout.GetComponent<EnemyT4>();
        // After 50 seconds alone the scout has fallen into its resting state.
        Run("wait 50");
        Assert.True(scoutMind.isResting());
        GameObject listener = SpawnEnemy(0, 3), hunter = SpawnEnemy(-6, 3);
        var hunterMind = hunter.GetComponent<EnemyT4>();
        // A red ore report with value 5 leaves the hunter resting, while the building report with
        // value 16 below wakes it and sets its destination.
        hunterMind.transferInfo(EnemyT4.TargetTypeT4.RedOre, new Vector3(9, 9, 0), 5);
        Assert.True(hunterMind.isResting());
        hunterMind.transferInfo(EnemyT4.TargetTypeT4.Building, new Vector3(-20, 3, 0), 16);
        Assert.False(hunterMind.isResting());
        Assert.Equal(new Vector3(-20, 3, 0), Destination(hunter));
        // Speed 0 keeps the hunter in place so the check after 5.1 seconds sees only the changed
        // speed: 1.5 × 1.15 = 1.725, compared to three decimal places.
        hunter.GetComponent<AIPath>().maxSpeed = 0;
        Run("wait 5.1");
        Assert.Equal(1.5f * 1.15f, hunter.GetComponent<AIPath>().maxSpeed, 3);

        Run("wait 5.5");
        Assert.True(scoutMind.isResting());
        Assert.False(listener.GetComponent<EnemyT4>().isResting());
        // The listener's destination is the scout's spawn point (2,-1), so what the scout found
        // reached an enemy that never went there.
        Assert.Equal(new Vector3(2, -1, 0), Destination(listener));
    }
}
