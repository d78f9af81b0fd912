/*
 * Holds one spawned item's gameplay values and plays its hit, return and particle effects. The
 * spawner writes score, HP, hit, return and life-up values through the properties after
 * instantiation, and IsEnemy is derived from them. Hit plays a sound, lowers HP no further than
 * zero and sets the animator's hit trigger. Return sets the return trigger. SpawnParticles pulls
 * particle objects from the recycler by key.
 */
using UnityEngine;
using Lanretor.Recycler;

public class Mole : MonoBehaviour, IPopperItem
{
    public enum ParticleType
    {
        Whack,
        Lucky
    }

    [SerializeField]
    private int hp;
    [SerializeField]
    private bool canHit;
    [SerializeField]
    private bool canReturn;
    [SerializeField]
    private bool lifeUp;
    [SerializeField]
    private int score = 1;
    private Animator anim;

    public Transform particleSpawnPos;
    public AudioSource audioSource;

    #region IPopperItem implementation

    public int Score 
    {
        get
        {
            return score;
        }
        set
        {
            score = value;
        }
    }

    public bool IsLifeUp
    {
        get
        {
            return lifeUp;
        }
        set
        {
            lifeUp = value;
        }
    }

    public int HP
    {
        get
        {
            return hp;
        }
        set
        {
            hp = value;
        }
    }

    public bool CanHit
    {
        get
        {
            return canHit;
        }
        set
        {
            canHit = value;
        }
    }

    public bool CanReturn
    {
        get
        {
            return canReturn;
        }
        set
        {
            canReturn = value;
        }
    }

    public bool IsEnemy
    {
        get
        {
            // An enemy is an item that cannot return and still has HP. Example: hp 1 with
            // canReturn false gives true, and after one Hit drops hp to 0 the result becomes
            // false.
            return !canReturn && hp > 0;
        }
    }

    #endregion

    // Use this for initialization
	void Start () 
    {
        // The Animator is optional, and Hit and Return check for it before setting triggers.
        anim = GetComponent<Animator>();
    }
	
    public void Hit()
    {
        Grid.soundManager.PlaySingle(audioSource, "aw_hit", 1f);

        // HP stops at zero, so extra hits on a spent item leave it at zero but still play the
        // sound and the hit animation.
        if (hp > 0)
        {
            hp--;
        }            
        
        if(anim)
        {
            anim.SetTrigger("hitTrigger");
        }
    }

    public void Return()
    {
        
        if(anim)
        {
            anim.SetTrigger("returnTrigger");
        }
    }

    public void SpawnParticles(ParticleType type)
    {
        GameObject ps = null;

        switch (type)
        {
            case ParticleType.Whack:
                // Without a spawn point, no whack particles are made.
                if (particleSpawnPos == null)
                    return;
                
                ps = ObjectRecycler.Spawn("whack_particles");
                
                ps.transform.position = new Vector3(particleSpawnPos.position.x, particleSpawnPos.position.y, particleSpawnPos.position.z);
                break;
            case ParticleType.Lucky:
                // The lucky sound and coin particles appear only for items flagged hittable;
                // otherwise this case does nothing.
                if (canHit)
                {
                    Grid.soundManager.PlaySingle(audioSource, "aw_lucky_hit", 1f);

                    ps = ObjectRecycler.Spawn("lucky_coin_particles");
                    
                    ps.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
                    
                }
                
                break;
            default:
                break;
        }
    }

    public void DestroyMole()
    {
        
    }
}
