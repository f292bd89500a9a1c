/*
 * Drives one spawned block. It waits out EntryTime, then slides left at Speed each frame until it
 * passes ExitZoneX and destroys itself. Special picks the word list and colour used by
 * ShiftMessage, and sets the animator's "bad" flag to its inverse. A non-special block that leaves
 * with a tag containing "block" costs GameManager a life. Start reads Special only once, so it
 * must be set before the block's first frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class BaseProjectil : MonoBehaviour {

    [Header ("Projectile Settings")]

    public float ExitZoneX;
    public float Speed;
    public float EntryTime;
    public float TimeBeforeNext;
    
    public bool Special
    {
        get { return _special; }
        set
        {
            if (ShapeAnim != null)
                ShapeAnim.SetBool("bad", !value);
            _special = value;
        }
    }

    public Animator ShapeAnim;
    public Sprite DisplayeSprite;
    public Text BlockName;
    bool mDisable = false;

    AudioSource mAud;
    bool _special = false;
    List<string> BonusName = new List<string> { "Hope", "Faith", "Joy", "Trust" };
    List<string> BadName = new List<string> { "Shame", "Fear", "Anger", "Hate" };

    float MessageMoveTime = 2.0f;

    void ShiftMessage()
    {
        List<string>  list;
        if (Special == false)
        {
            list = BadName;
            BlockName.color = new Color(0.82f, 0.21f, 0.021f);
        }        
        else
        {
            list = BonusName;
            BlockName.color = new Color(1.0f, 0.91f, 0.0f);
        }

        // The integer Range excludes its upper bound, so any of the four words can be picked.
        int id = Random.Range(0, list.Count);
        BlockName.text = list[id];
    }

    // Use this for initialization
    void Start () {
        ShiftMessage();
    }
	
	// Update is called once per frame
	void Update () {
        if (mDisable)
            return;

        if (GameManager.instance.gamestate == GameManager.GameState.Pause)
            return;

        // While EntryTime is positive the block holds still and counts it down by frame time.
        // Afterwards it is pinned at zero.
        if (EntryTime > 0.0f)
        {
            EntryTime -= Time.deltaTime;
            return;
        }
        EntryTime = 0.0f;

        transform.position += new Vector3(-1.0f, 0.0f, 0.0f) * Time.deltaTime * Speed;

        // Special blocks leaving the zone cost nothing. Only non-special ones tagged with "block"
        // take a life.
        if (transform.position.x < ExitZoneX)
        {
            if (Special == false)
            {
                if (GameManager.instance != null && gameObject.tag.IndexOf("block") >= 0)
                {
                    GameManager.instance.LoseLive();
                }
            }
            Reset();
        }
    }

    /// <summary>
    /// mDisable stops Update and the block jumps off-screen, because Destroy only takes effect at
    /// the end of the frame.
    /// </summary>
    public void Reset()
    {
        mDisable = true;
        transform.position = new Vector3(-100.0f, 0.0f, transform.position.z);
        Destroy(gameObject);
    }

    public void PlatSound()
    {
    }
} 
