/*
 * Catches balls that hit this collider. Each ball is removed through the BallManager, and a ball
 * that was never shot breaks the detector's streak. A replacement is then spawned at point unless
 * spawn-on-destroy is turned off, as it is during the bonus round.
 */
using UnityEngine;

/// <summary>
/// A despawner for balls.
/// </summary>
public class Despawner : MonoBehaviour {

    /// <summary>
    /// The ball manager.
    /// </summary>
    public BallManager ballManager;

    /// <summary>
    /// The detector.
    /// </summary>
    public BallDetector detector;

    /// <summary>
    /// The point.
    /// </summary>
    public Transform point;

    public void OnCollisionEnter(Collision col)
    {
        if (ballManager.IsBall(col))
        {
            ballManager.DestroyBall(col.gameObject);

            if(!col.gameObject.GetComponent<Ball>().DidShoot)
            {
                detector.BreakStreak();
            }

            if (!ballManager.CanSpawnOnDestroy)
                return;

            // Time balls are handed out first while remainToSpawn lasts, counting it down; after
            // that, each replacement is a regular ball.
            if (ballManager.remainToSpawn > 0)
            {
                ballManager.SpawnBall(point, BallType.Time);
                ballManager.remainToSpawn--;
            }
            else
            {
                ballManager.SpawnBall(point, BallType.Regular);
            }
        }
    }
}
