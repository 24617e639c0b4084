/*
 * Spawns an enemy prefab at spawn points in one of four modes while enabled, and skips a spawn
 * while the counted live enemies exceed the limit. Start moves each spawn point onto a circle of
 * radius spawnPointDistance around the world origin. OnEnable schedules the spawner for the chosen
 * mode plus a stats refresh every 0.5 s. OnDisable cancels every invoke and logs the totals.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    [SerializeField]
    private float timeBetweenSpawns;

    [SerializeField]
    private GameObject enemyPrefab;

    [SerializeField]
    private Transform[] spawnPoints;

    [SerializeField]
    private Mode mode;
    private enum Mode { All, Spiral, Random, Single };

    [SerializeField]
    private float spawnPointDistance;

    [SerializeField]
    private int enemyLimit;

    int spiralID;

    int total;
    int alive;

    float sessionTime;

    void Start()
    {
        foreach (Transform spawnPoint in spawnPoints)
        {
            // Only direction is kept, e.g. (3, 4, 0) at distance 20 becomes (12, 16, 0), and a
            // point at the origin stays at zero.
            spawnPoint.position = Vector3.Normalize(spawnPoint.position) * spawnPointDistance;
        }
    }

    void OnEnable()
    {
        if (timeBetweenSpawns > 0.0001f && enemyPrefab != null && spawnPoints.Length > 0)
        {
            switch (mode)
            {
                case Mode.All:
                    // All and Single stretch the interval by point count, so with 4 points and 2
                    // s, All spawns 4 enemies every 8 s, the same rate as Spiral's one every 2 s.
                    InvokeRepeating(nameof(spawnEnemiesAll), 1f, timeBetweenSpawns * spawnPoints.Length);
                    break;
                case Mode.Spiral:
                    InvokeRepeating(nameof(spawnEnemiesSpiral), 1f, timeBetweenSpawns);
                    break;
                case Mode.Random:
                    InvokeRepeating(nameof(spawnEnemiesRandom), 1f, timeBetweenSpawns);
                    break;
                    case Mode.Single:
                    InvokeRepeating(nameof(spawnEnemiesSingle), 1f, timeBetweenSpawns * spawnPoints.Length);
                    break;
                default:
                    break;
            }
        }
        else
        {
            Debug.LogWarning("Wrong EnemySpawner setup");
        }

        // The stats refresh is scheduled even when the setup check fails.
        InvokeRepeating(nameof(getStats), 0.1f, 0.5f);
    }

    private void spawnEnemiesAll()
    {
        // alive is refreshed only every 0.5 s and the test is strict, so spawning continues while
        // alive equals the limit, and All may add a whole wave beyond it.
        if (alive > enemyLimit)
        {
            return;
        }

        foreach (Transform spawnPoint in spawnPoints)
        {
            Instantiate(enemyPrefab, spawnPoint.position, spawnPoint.rotation);
        }

        total += spawnPoints.Length;
    }

    private void spawnEnemiesSingle()
    {
        // The limit is divided with integers, e.g. a limit of 10 with 4 points allows up to 2
        // alive.
        if (alive > enemyLimit / spawnPoints.Length)
        {
            return;
        }

        Instantiate(enemyPrefab, spawnPoints[0].position, spawnPoints[0].rotation);

        total++;
    }

    private void spawnEnemiesSpiral()
    {
        if (alive > enemyLimit)
        {
            return;
        }

        Instantiate(enemyPrefab, spawnPoints[spiralID].position, spawnPoints[spiralID].rotation);

        spiralID++;
        // The modulo wraps back to the first point after the last one.
        spiralID %= spawnPoints.Length;

        total++;
    }

    private void spawnEnemiesRandom()
    {
        if (alive > enemyLimit)
        {
            return;
        }

        // The integer Range excludes its upper bound, so id is always a valid index.
        int id = Random.Range(0, spawnPoints.Length);

        Instantiate(enemyPrefab, spawnPoints[id].position, spawnPoints[id].rotation);

        total++;
    }

    private void getStats()
    {
        // This counts every Enemy-tagged object in the scene, not only those this spawner created.
        alive = GameObject.FindGameObjectsWithTag("Enemy").Length;
        sessionTime = Time.timeSinceLevelLoad;
    }

    void OnDisable()
    {
        CancelInvoke();

        Debug.Log("Total enemies spawned this session: " + total);
        Debug.Log("Enemies still alive this session: " + alive);
        Debug.Log("Session length in seconds: " + (int)sessionTime);
    }
}
