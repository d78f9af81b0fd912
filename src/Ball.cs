/*
 * Drives one thrown ball. ShootBall works out a launch velocity that peaks a given height above
 * the ball and lands on a target, then sets it on the Rigidbody. Collisions with the slide, the
 * ring and the hoop walls reset the thrown state or play sounds. The thrown, held, shot and score
 * flags are public state that BallManager and BallDetector read and write.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    public BallType _ballType;
    public GameObject fireEffect;

    private bool _isThrown;
    private bool _isHeld;
    private bool _didShoot;
    private int _score;

    public bool DidShoot { get { return _didShoot; } set { _didShoot = value; } }
    public BallType BallType { get { return _ballType; } }
    public bool IsThrown { get { return _isThrown; } set { _isThrown = value; } }
    public bool IsHeld { get { return _isHeld; } set { _isHeld = value; } }
    public int Score { get { return _score; } set { _score = value; } }

    void Start()
    {
        _didShoot = false;
        _isHeld = false;
    }

    public void SetBallType(BallType type, Material mat)
    {
        _ballType = type;
        GetComponent<Renderer>().material = mat;
    }

    // Shoots ball to target.
    public void ShootBall(Vector3 target, float height)
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        
        // Physics.gravity.y points down, so it is negative, and CalculateVelocity relies on that
        // sign for its square roots.
        Vector3 projectileVelocity = CalculateVelocity(rb, target, height, Physics.gravity.y);

        // A square root of a negative number gives NaN, for example when the target is higher than
        // the requested peak. In that case the ball keeps its current velocity.
        if (float.IsNaN(projectileVelocity.x) || float.IsNaN(projectileVelocity.y) || float.IsNaN(projectileVelocity.z))
        {
            return;
        }

        rb.velocity = projectileVelocity;
    }

    //Calculates the initial velocity of the ball to get to the desired target.
    Vector3 CalculateVelocity(Rigidbody ball, Vector3 target, float height, float gravity)
    {
        //Calculate Ystep to the target.
        float dy = target.y - ball.position.y;

        //Get X-Z plane step oriented Vector.
        Vector3 xzPlane = new Vector3((target.x - ball.position.x), 0, (target.z - ball.position.z));

        //Create y-vector.
        Vector3 yVector = Vector3.up * Mathf.Sqrt(-2 * gravity * height);

        //Get time needed.
        float time = Mathf.Sqrt(-2 * height / gravity) + Mathf.Sqrt(2 * (dy - height) / gravity);

        //Get X-Z Velocity.
        Vector3 xzVelocity = xzPlane / time;

        // Worked example with gravity -9.81, height 2 and a target at the same level (dy 0) and 5
        // units away: the rise takes sqrt(0.408) = 0.639 s and so does the fall, so time is 1.277
        // s. The upward speed is sqrt(39.24) = 6.26, and the horizontal speed is 5 / 1.277 = 3.92.
        return (xzVelocity + yVector);
    }

    public void SlideOnSpawn()
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        // The float overload of Random.Range includes both ends, so each spin axis lies in [-5,
        // 6].
        rb.angularVelocity = new Vector3(UnityEngine.Random.Range(-5f, 6f), UnityEngine.Random.Range(-5f, 6f), UnityEngine.Random.Range(-5f, 6f));
        // Each spawned ball gets a random sideways speed and a fixed push of -15 along z.
        rb.velocity = new Vector3(UnityEngine.Random.Range(-5f, 6f), 0, -15);
    }

    public virtual void AddReward()
    {
        Debug.Log("Adding Rewards.");
    }

    public HoopGameManager GetGameManager()
    {
        // The manager is found by object name on every call, so the scene must contain an object
        // named "GameManager" that has a HoopGameManager.
        return GameObject.Find("GameManager").GetComponent<HoopGameManager>();
    }

    public void ActivateEffect()
    {
        fireEffect.SetActive(true);
    }

    public void DeactivateEffect()
    {
        fireEffect.SetActive(false);
    }

    public void OnCollisionEnter(Collision col)
    {
        // Colliders are matched by GameObject name. A ball that lands on the slide counts as
        // unthrown again and loses its fire effect.
        if(col.collider.name == "slide")
        {
            IsThrown = false;
            DeactivateEffect();
        }

        if(col.collider.name == "ring")
        {
            // The integer overload of Random.Range excludes its maximum, so this picks clip suffix
            // 1 or 2.
            Grid.soundManager.PlaySFX("hh_ball_on_ring" + UnityEngine.Random.Range(1, 3).ToString(), 1f);
        }
        if (col.collider.tag == "HoopWall")
        {
            Grid.soundManager.PlaySFX("hh_bounce_on_wall", 1f);
        }
    }
}
