/*
 * Spawns blocks in two ways: one at a time through a self-rescheduling Invoke of Respanw, or as
 * scripted combo sequences that GenerateSequence parses into mProjList. While mProjList is
 * non-empty, Respanw neither spawns nor reschedules itself. Update instead releases the listed
 * blocks one by one, each after the previous one's TimeBeforeNext plus EntryTime. Once all are
 * released and no BaseProjectil remains, the list resets and either the one-shot callback or the
 * default reward fires. Spawning then restarts after 5 seconds.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class BookSpaner : MonoBehaviour {

    [Header("Spawner Settings")]
    public float ExitZoneX;
    public float ReturnZoneX;
    /// <summary>
    /// CancelInvoke drops any pending Respanw first, so a restart never leaves two spawn chains
    /// running.
    /// </summary>
    public void Restart()
    {
        CancelInvoke();
        Speed = Random.Range(MinSpeed, MaxSpeed);
        Invoke("Respanw", 5.0f);
    }

    public float HighYpos;
    public float MediumYpos;
    public float LowYpos;
    private float Speed ;
    public float DelayBeforeNext;

    public Sprite Scroll;
    public Sprite Boul;

    public GameObject mProjectil;

    public int CounterBeforeSequence = 0;

    public MessageControl mMessageControl;

    bool mDisable = false;

    public bool Danger = false;

    public float MinSpeed = 3.0f;
    public float MaxSpeed = 4.0f;
    /// <summary>
    /// Each string is a series of groups: kind S or B, height L, M or H, an optional P, then a
    /// delay in seconds. "S-M-P-0.5" makes a non-special block at MediumYpos with EntryTime 5 and
    /// TimeBeforeNext 0.5. B gives a special block with the Boul sprite.
    /// </summary>
    private string[] SequenceLevel = new string[] { "S-M-P-0.5-S-H-1-S-M-0.5-S-L-2-S-M-0.5-S-H-2-S-M-0.5-S-L-2",
        "S-L-P-0.5-S-H-1-S-L-0.5-S-H-2-B-M-0.5-S-M-0.5-S-H-0.5-S-L-2",
        "S-L-P-0.5-S-L-1-S-L-0.5-S-H-0.5-S-M-0.5-S-H-0.5-S-L-0.5-B-L-2",
        "S-L-P-0.5-S-H-1-S-L-0.5-S-M-2-S-H-0.5-S-M-0.5-S-H-0.5-B-L-2",
        "S-L-P-0.35-B-H-0.75-S-L-0.35-S-M-1-S-H-0.35-B-M-0.35-S-H-0.35-B-L-2",
        "B-L-P-0.35-S-H-0.75-S-L-0.35-S-M-1-S-H-0.35-B-M-0.35-S-L-0.35-B-M-2",
        "S-L-P-0.35-S-L-1-S-L-0.35-S-H-0.35-S-M-0.35-S-H-0.35-S-L-0.45-B-L-2"};

    int SequenceIndex = 0;
    float NextCounter = 0.0f;
    float NextTime;

    public List<GameObject> mProjList = new List<GameObject>();

    public bool rotationenable = true;

    public delegate void OnSucced();
    public static event OnSucced OnPlayerSucced;

    /// <summary>
    /// Parses with a small state machine: part 0 reads the kind, 10 the height, and 20 either P,
    /// which stays in state 20, or the delay, which closes the group. Height and delay always apply
    /// to the most recently created block.
    /// </summary>
    public void GenerateSequence(string txt, OnSucced onSucced)
    {
        mProjList.Clear();
        SequenceIndex   = 0;
        OnPlayerSucced = onSucced;        
        string [] arr= txt.Split('-');
        int part = 0;

        foreach(string v in arr)
        {            
            switch (part)
            {
                case 0:
                    if ( v == "S" || v == "B")
                    {
                        // Speed 0 keeps the block still and marks it as not yet released; Update
                        // looks for exactly this value.
                        GameObject m = Instantiate(mProjectil, new Vector3(ReturnZoneX, 0.0f, 0.0f), Quaternion.identity);
                        BaseProjectil proj = m.GetComponent<BaseProjectil>();
                        proj.Speed = 0;
                        if ( v == "B")
                        {
                            proj.Special = true;
                            m.GetComponent<SpriteRenderer>().sprite = Boul;
                        } else
                        {
                            proj.Special = false;
                        }
                        proj.ExitZoneX = ExitZoneX;
                        mProjList.Add(m);
                    }
                    part = 10;
                    break;
                case 10:
                    BaseProjectil proj2 = mProjList[mProjList.Count - 1].GetComponent<BaseProjectil>();

                    if ( v == "L")
                    {
                        proj2.transform.position = new Vector3(ReturnZoneX, this.LowYpos);
                    } else
                    if (v == "M")
                    {
                        proj2.transform.position = new Vector3(ReturnZoneX, this.MediumYpos);
                    }
                    else if (v == "H")
                    {
                        proj2.transform.position = new Vector3(ReturnZoneX, this.HighYpos);
                    }
                    part = 20;
                    break;
                case 20:
                    BaseProjectil proj3 = mProjList[mProjList.Count - 1].GetComponent<BaseProjectil>();
                    if (v == "P")
                    {
                        proj3.EntryTime = 5;
                    }
                    else
                    {
                        // Invariant culture lets "0.5" parse with a dot on any device locale. A
                        // token that is not a number throws FormatException.
                        proj3.TimeBeforeNext = float.Parse(v, CultureInfo.InvariantCulture);
                        part = 0;
                    }
                    break;
            }


            
        }
    }

    /// <summary>
    /// Only forgets the list references; the blocks themselves stay in the scene.
    /// </summary>
    void ResetSequence()
    {
        CounterBeforeSequence = 0;
        SequenceIndex = 0;
        NextCounter = 0.0f;
        mProjList.Clear();
    }

    /// <summary>
    /// Destroys every BaseProjectil in the scene, single spawns included, before clearing the
    /// sequence state.
    /// </summary>
    public void ClearAll()
    {
        BaseProjectil[] projList = FindObjectsOfType<BaseProjectil>();
        foreach (BaseProjectil bp in projList)
        {
            Destroy(bp.gameObject);
        }
        ResetSequence();
    }

    public bool IsNoMoreProjectilOnTheScene()
    {
        BaseProjectil[] projList = FindObjectsOfType<BaseProjectil>();
        return (projList == null || projList.Length == 0);
    }

    void Start()
    {
        Speed = Random.Range(MinSpeed, MaxSpeed);
        Invoke("Respanw", 5.0f);
    }

    // Update is called once per frame
    void Update()
    {

        if (GameManager.instance.gamestate == GameManager.GameState.Pause)
            return;

        if ( mProjList.Count > 0)
        {
            if (SequenceIndex < mProjList.Count)
            {
                GameObject g = mProjList[SequenceIndex];

                BaseProjectil proj = null;
                // A listed block that was already destroyed compares equal to null. It is skipped,
                // and the counter keeps running against the previous NextTime.
                if (g != null)
                {
                    proj = g.GetComponent<BaseProjectil>();
                }

                // On the first frame for this block, it is released at the fixed speed 8 and its
                // wait is computed. After "S-M-P-0.5", the next block follows about 5 + 0.5 = 5.5
                // s later.
                if (proj != null && proj.Speed == 0)
                {
                    proj.Speed = 8.0f;
                    NextTime = proj.TimeBeforeNext + proj.EntryTime;
                    NextCounter = 0.0f;
                }
                if (NextCounter < NextTime)
                {
                    NextCounter += Time.deltaTime;
                }
                else
                {
                    NextCounter = 0.0f;
                    SequenceIndex++;
                }
            } else
            {
                // The sequence only counts as finished once the scene holds no blocks at all,
                // including stray single spawns.
                if (IsNoMoreProjectilOnTheScene())
                {
                    ResetSequence();
                    
                    // The callback runs once and is cleared. Later sequences from Respanw then get
                    // the default message, 10 gold and 5 experience.
                    if (OnPlayerSucced != null)
                    {
                        OnPlayerSucced();
                        OnPlayerSucced = null;
                    }
                    else
                    {
                        mMessageControl.ShowMessage("Well done!");
                        GameManager.instance.DisableComboTime();
                        GameManager.instance.SetGold(10);
                        GameManager.instance.IncreaseExp(5);                        
                    }

                    
                    // Restarts the spawn chain, which stopped while the list was non-empty.
                    Speed = Random.Range(MinSpeed, MaxSpeed);
                    Invoke("Respanw", 5.0f);
                    
                }
            }
        }
    }

    public void Reset()
    {
        mDisable = true;
        transform.position = new Vector3(-100.0f, 0.0f, transform.position.z);
    }

    public void Respanw()
    {
        CounterBeforeSequence++;
        // Range(0,10) > 7 accepts 8 or 9, a 20% chance. This applies only when the score exceeds
        // 50 and more than five calls have passed since the last sequence.
        if ( Random.Range(0,10) > 7 && GameManager.instance.scoreCount > 50 && CounterBeforeSequence > 5)
        {
            CounterBeforeSequence = 0;
            int lv = GameManager.instance.GetNextCharLevel();
            if ( lv > 0)
            {
                lv--;
            }

            // With seven strings the lowest start is capped at 3. A next-character level of 5
            // becomes 4 and then 3, so id is drawn from 3 to 6.
            if ( lv > SequenceLevel.Length-4)
            {
                lv = SequenceLevel.Length - 4;
            }

            int id = Random.Range(lv, SequenceLevel.Length );

            if (id < SequenceLevel.Length)
            {
                GenerateSequence(SequenceLevel[id], null);
            } else
            {
                id = SequenceLevel.Length - 1;
                GenerateSequence(SequenceLevel[id], null);
            }

            mMessageControl.ShowMessage("Combo Time!");
            GameManager.instance.EnableComboTime();
        }

        if (mProjList.Count == 0)
        {
            float percent = Random.Range(0, 100);
            // This uses integer division. A score of 450 gives 10 - 4 = 6, so the next call comes
            // 1.5 to 2 s later. From a score of 800 upward, time stays at 3, giving 0.75 to 1 s.
            float time = 10 - GameManager.instance.scoreCount/100;
            if (time < 3.0f)
                time = 3.0f;
            DelayBeforeNext = Random.Range(time/4.0f, time/3.0f);
            // The call is rescheduled before the pause check, so the chain survives a pause even
            // though nothing spawns.
            Invoke("Respanw", DelayBeforeNext);
            
            if (GameManager.instance.gamestate == GameManager.GameState.Pause)
                return;

            
            Vector3 newPos;
            // Percent is an integer from 0 to 99, so High gets 49%. The second roll splits the
            // rest into about 25% Medium and 26% Low.
            if (percent > 50.0f)
            {
                newPos = new Vector3(ReturnZoneX, HighYpos);
            }
            else
            {
                percent = Random.Range(0, 100);
                if (percent > 50.0f)
                {
                    newPos = new Vector3(ReturnZoneX, MediumYpos);
                }
                else
                {
                    newPos = new Vector3(ReturnZoneX, LowYpos);
                }
            }
            
            // Single spawns get a random speed in the inclusive float range. Sequence blocks
            // instead use the fixed 8 set in Update.
            Speed = Random.Range(MinSpeed, MaxSpeed);
            GameObject g = Instantiate(mProjectil, newPos, Quaternion.identity);
            BaseProjectil proj = g.GetComponent<BaseProjectil>();
            proj.ExitZoneX = ExitZoneX;
            // Accepts 6 to 9, so 40% of single blocks are special.
            if ( Random.Range(0,10) > 5)
            {
                g.GetComponent<SpriteRenderer>().sprite = Boul;
                proj.Special = true;
            } else
            {
                g.GetComponent<SpriteRenderer>().sprite = Scroll;
                proj.Special = false;
            }
            proj.Speed = Speed;
            mDisable = false;

            
        }
    }
}
