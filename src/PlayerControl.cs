/*
 * Turns swipe events into attack animations and scores projectiles that touch the player's
 * collider. Down, Up and Right start the lowkick, Kick and punch triggers, and each blocks further
 * attacks until FreeMove runs ReactTime seconds later. The Enable…Collider methods switch the
 * Collider2D on at a set height, and DisableCollider switches it off and restores the offset read
 * in Start. A projectile whose tag contains "block" explodes, is reset and scores: 20 points and 5
 * gold if special, otherwise 10.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    [Header("ExploderPrefabs")]
    public GameObject ExplodeMeteor;
    Animator mAnim;

    /// <summary>
    /// Set when an attack starts and cleared by FreeMove; swipes are ignored while it is set.
    /// </summary>
    bool ActionInProgress;

    public float ReactTime;

    Vector2 DefaultColliderOffset; 

    [Header("SoundList")]
    public AudioSource Jump;
    public AudioSource Hit;
    public AudioSource Fall;
    public AudioSource Frapp;
    public AudioSource Concentrate;

    /// <summary>
    /// A second collider, switched on and off on its own by the two methods below.
    /// </summary>
    public CapsuleCollider2D mDetectProjectil;

    public void DisableBouleDetection()
    {
        mDetectProjectil.enabled = false; 
    }

    public void EnableBouleDetection()
    {
        mDetectProjectil.enabled = true; 
    }

    public void JumpSound()
    {
        if (Jump != null)
        {
            Jump.Play();
        }
    }

    public void FrappSound()
    {
        if (Frapp != null)
        {
            Frapp.Play();
        }
    }

    public void HitSound()
    {
        if (Hit != null)
        {
            Hit.Play();
        }
    }

    public void ConcentrateSound()
    {
        if (Concentrate != null)
        {
            Concentrate.Play();
        }
    }

    public void FallSound()
    {
        if (Fall != null)
        {
            Fall.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.instance.gamestate == GameManager.GameState.Pause)
            return;
    }

    public void EnableCollider()
    {

        // Acts only while the collider is off. So EnableHighCollider right after EnableLowCollider
        // keeps y at -0.06 until DisableCollider runs.
        if (GetComponent<Collider2D>().enabled == false)
        {
            GetComponent<Collider2D>().enabled = true;
            // Medio uses this same 1.06, High 2.11 and Low -0.06, and all of them keep the default
            // x.
            GetComponent<Collider2D>().offset = new Vector2(DefaultColliderOffset.x, 1.06f);

        }
    }

    public void EnableHighCollider()
    {
        if (GetComponent<Collider2D>().enabled == false)
        {
            GetComponent<Collider2D>().enabled = true;
            GetComponent<Collider2D>().offset = new Vector2(DefaultColliderOffset.x, 2.11f);
        }
    }

    public void EnableSpecialCollider()
    {
        
    }

    public void EnableLowCollider()
    {
        if (GetComponent<Collider2D>().enabled == false)
        {
            GetComponent<Collider2D>().enabled = true;
            GetComponent<Collider2D>().offset = new Vector2(DefaultColliderOffset.x, -0.06f);
        }
    }

    public void EnableMedioCollider()
    {
        if (GetComponent<Collider2D>().enabled == false)
        {
            GetComponent<Collider2D>().enabled = true;
            GetComponent<Collider2D>().offset = new Vector2(DefaultColliderOffset.x, 1.06f);

        }
    }

    public void DisableCollider()
    {
        if (GetComponent<Collider2D>().enabled == true)
        {
            GetComponent<Collider2D>().enabled = false;
            // Each switch-off restores the offset, so the next Enable call starts from the
            // default.
            GetComponent<Collider2D>().offset = DefaultColliderOffset;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Static subscription, removed in OnDestroy.
        EventControl.Swipe += EventControl_Swipe;
        mAnim = GetComponent<Animator>();
        // Read before any Enable call can change it; DisableCollider returns to this value.
        DefaultColliderOffset = GetComponent<Collider2D>().offset;
    }

    void OnDestroy()
    {
        EventControl.Swipe -= EventControl_Swipe;
    }

    void EventControl_Swipe(EventControl.SwipeDirection obj)
    {
        if (mAnim == null)
        {
            return;
        }

        if (GameManager.instance.gamestate == GameManager.GameState.Pause)
            return;

        if (!ActionInProgress)
        {
            if (obj == EventControl.SwipeDirection.Down)
            {
                ActionInProgress = true;
                // Invoke runs on scaled time, so at the 0.05 time scale the lockout lasts twenty
                // times longer in real seconds. Left and tap swipes start nothing.
                Invoke("FreeMove", ReactTime);
                mAnim.SetTrigger("lowkick");
            }
            else if (obj == EventControl.SwipeDirection.Up)
            {
                ActionInProgress = true;
                Invoke("FreeMove", ReactTime);
                mAnim.SetTrigger("Kick");
            }
            
            else if (obj == EventControl.SwipeDirection.Right)
            {
                ActionInProgress = true;
                Invoke("FreeMove", ReactTime);
                mAnim.SetTrigger("punch");
            }
        }
    }

    void FreeMove()
    {
        ActionInProgress = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {

        if (GameManager.instance.gamestate == GameManager.GameState.Pause)
            return;
        // Matches any tag containing the text "block", not only an exact tag. The object must
        // carry a BaseProjectil component.
        if (other.gameObject.tag.IndexOf("block") >= 0)
        {
            if (other.gameObject.GetComponent<BaseProjectil>().Special)
            {
                if (GameManager.instance != null)
                {
                    GameManager.instance.UpdateScore(20);
                    GameManager.instance.SetGold(5);
                }
                GameObject explode = Instantiate(ExplodeMeteor, other.gameObject.transform.position, Quaternion.identity);
                explode.AddComponent<Explode>();
                // Reset moves the projectile off screen and destroys it.
                other.gameObject.GetComponent<BaseProjectil>().Reset();
            }
            else
            {
                GameObject explode = Instantiate(ExplodeMeteor, other.gameObject.transform.position, Quaternion.identity);
                explode.AddComponent<Explode>();
                other.gameObject.GetComponent<BaseProjectil>().Reset();
                GameManager.instance.UpdateScore(10);
            }
            // Both kinds of projectile play the hit sound.
            HitSound();
        }
    }

    /// <summary>
    /// Called from outside to count a missed projectile: costs a life and removes it.
    /// </summary>
    public void ForceLose(Collider2D other)
    {
        if (GameManager.instance != null)
        {
            GameManager.instance.LoseLive();
        }
        // A missed projectile explodes and resets just as a hit one does, but scores nothing.
        GameObject explode = Instantiate(ExplodeMeteor, other.gameObject.transform.position, Quaternion.identity);
        explode.AddComponent<Explode>();
        other.gameObject.GetComponent<BaseProjectil>().Reset();
    }
}
