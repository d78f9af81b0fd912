/*
 * Owns the list of live balls. It spawns them one at a time from a coroutine, gives each one a
 * type and material, and removes them on pause, stop or game over. The machine's events are
 * subscribed in Start. Pausing during a bonus first saves how many balls were still unthrown.
 * SpawnTimeBall turns unthrown balls into time balls and records any shortfall in remainToSpawn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BallManager : MonoBehaviour
{
    public HoopMachine machine;
    public BonusManager bonusManager;

    //Prefabs.
    public GameObject regularBallPrefab;

    //Materials
    public Material regularMaterial;
    public Material timeMaterial;
    public Material prizeMaterial;

    //Spawn Point.
    public Transform spawnPoint;

    public List<GameObject> balls;
    private BallType _typeToSpawn;
    public BallType TypeToSpawn { set { _typeToSpawn = value; } }

    private bool _canSpawn;
    private int countBeforeDestroyed;
    public int remainToSpawn;

    /// <summary>
    /// The ball leaves the list before it is destroyed, so the list never keeps a destroyed object.
    /// </summary>
    public void DestroyBall(GameObject ball)
    {
        balls.Remove(ball);
        Destroy(ball);
    }

    public int CountBeforeDestroyed { get { return countBeforeDestroyed; } set { countBeforeDestroyed = value; } }
    /// <summary>
    /// Counts the balls whose IsThrown flag is false.
    /// </summary>
    int CanBeThrown()
    {
        int count = 0;
        foreach(GameObject ball in balls)
        {
            if(!ball.GetComponent<Ball>().IsThrown)
            {
                count++;
            }
        }

        return count;
    }
    public void DestroyBalls()
    {
        // Stopping the coroutines cancels any Spawn still in progress, so no new ball appears
        // after the list is cleared.
        StopAllCoroutines();

        foreach (GameObject ball in balls)
        {
            Destroy(ball);
        }

        balls.Clear();
    }

    // Spawns a ball from the spawn point.
    public void SpawnBall(Transform point, BallType type)
    {

        // Every type uses the same prefab and differs only in its BallType and material.
        Ball ball = Instantiate(regularBallPrefab).GetComponent<Ball>();

        // set ball material
        switch (type)
        {
            case BallType.Regular:
                ball.SetBallType(type, regularMaterial);
                break;
            case BallType.Time:
                ball.SetBallType(type, timeMaterial);
                break;
            case BallType.Prize:
                ball.SetBallType(type, prizeMaterial);
                break;
        }

        // IsBall matches collisions by this exact name.
        ball.name = "ball";
        ball.transform.position = point.position;
        ball.IsThrown = false;

        // The score per shot is read from the current level when the ball spawns, so a ball keeps
        // that value even if the level changes later.
        ball.Score = ball.GetGameManager().GetCurrentLevelData.scorePerShot;

        balls.Add(ball.gameObject);
        ball.SlideOnSpawn();
    }

    public bool IsEmpty { get { return balls.Count == 0; } }
    public void InstantiateBalls(int count)
    {
        StartCoroutine(Spawn(count));
    }

    private IEnumerator Spawn(int count)
    {
        for (int i = 0; i < count; i++)
        {
            SpawnBall(spawnPoint, _typeToSpawn);
            // Balls come out 0.45 s apart. For example, count 4 spawns them at about 0, 0.45, 0.9
            // and 1.35 s.
            yield return new WaitForSeconds(0.45f);
        }
    }

    void OnPauseGame()
    {
        if(bonusManager.IsStarted)
        {
            // The unthrown count has to be taken before DestroyBalls empties the list.
            countBeforeDestroyed = CanBeThrown();
        }
        DestroyBalls();
    }

    void OnStopGame()
    {
        DestroyBalls();
    }
    public bool CanSpawnOnDestroy { get { return _canSpawn; } set { _canSpawn = value; } }

    void Start()
    {
        _typeToSpawn = BallType.Regular;
        _canSpawn = true;

        // These subscriptions connect the machine's game-state events to the cleanup handlers, and
        // game over is handled the same way as stop.
        machine.OnPauseGame += OnPauseGame;
        machine.OnStopGame += OnStopGame;
        machine.OnGameOver += OnStopGame;
    }

    public bool IsBall(Collision col)
    {
        return col.collider.name == "ball";
    }

    /// <summary>
    /// Example: with 2 unthrown balls and count 5, both are recoloured as time balls and
    /// remainToSpawn becomes 3. When there are enough unthrown balls, remainToSpawn keeps whatever
    /// value it had before.
    /// </summary>
    public void SpawnTimeBall(int count)
    {
        //Count balls that can be converted into time balls.
        int convertableBalls = 0;
        foreach(GameObject ball in balls)
        {
            if(!ball.GetComponent<Ball>().IsThrown)
            {
                convertableBalls++;
            }
        }

        int spawnCount = 0;
        //If part of the balls are converted.
        if (convertableBalls >= count)
        {
            spawnCount = count;
        }

        //Spawn balls that couldnt spawn.
        else if (convertableBalls < count)
        {
            remainToSpawn = count - convertableBalls;
            spawnCount = convertableBalls;
        }

        foreach(GameObject ball in balls)
        {
            if(spawnCount > 0 && !ball.GetComponent<Ball>().IsThrown)
            {
                // Only the type and material change. The ball keeps the score it was given at
                // spawn.
                ball.GetComponent<Ball>().SetBallType(BallType.Time, timeMaterial);
                spawnCount--;
            }
        }
    }
}
