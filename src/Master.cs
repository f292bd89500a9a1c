/*
 * Runs a step-by-step training. Each MasterMessage holds a lesson text, a sequence string for the
 * book spawner, and flags for whether it was shown and whether it is finished. Start reads the
 * saved lesson index from GameManager. During play, Update shows the current lesson once and hands
 * its sequence to the spawner with ResumeTraining as callback. Once that callback marks the lesson
 * done, Update advances and saves the index. The last entry is never shown as a lesson; reaching
 * it switches training mode off.
 */
using UnityEngine;

public class MasterMessage
{
    public string Message;
    public int score;
    public bool Displayed;
    public bool ToDone;
    public string SpecificSequence;

    public MasterMessage(string msg, int sco, string txt="", bool done=false)
    {
        Message = msg;
        score = sco;
        SpecificSequence = txt;
        ToDone = done;
    }
}
public class Master : MonoBehaviour
{
    private Animator mAnim;
    public MessageControl mMessageControl;
    public BookSpaner mBookSpawner;
    
    public int TrainingIndex;
    private MasterMessage[] MessageList = new MasterMessage[]
    {
        new MasterMessage("Lesson 1 (Punch)\nSwipe right", 0 , "S-M-P-0.5-S-M-0.5-S-M-0.5-S-M-0.4-S-M-0.4-S-M-0.4",false),
        new MasterMessage("Lesson 2 (Swipe)\nSwipe down", 0 ,"S-L-P-0.75-S-L-0.75-S-L-0.75-S-L-0.55-S-L-0.55-S-L-0.55",false),
        new MasterMessage("Lesson 3 (Air Kick)\nSwipe Up", 0 ,"S-H-P-0.85-S-H-0.85-S-H-0.85-S-H-0.7-S-H-0.7",false),
        new MasterMessage("Lesson 4\nSwipe right/Down", 0 ,"B-M-P-0.85-B-L-0.85-B-M-0.85-B-L-0.85-B-M-0.8",false),

        new MasterMessage("You are ready\nFighter", 0 ,"B-H-2"),
    };

    public void ResumeTraining()
    {
        MessageList[TrainingIndex].ToDone = true;
        // With five entries, finishing index 3 gives 4 >= 4. So the well-done message and
        // SetGold(10) follow the final real lesson.
        if (TrainingIndex + 1 >= MessageList.Length - 1)
        {
            mMessageControl.ShowMessage("Well done!");
            GameManager.instance.SetGold(10);
        }
    }

    private void Start()
    {
        mAnim = GetComponent<Animator>();
        TrainingIndex = GameManager.instance.GetCurrentTraining();
        // Training mode is on only for indexes 0 to 3.
        if (TrainingIndex < MessageList.Length - 1)
        {
            GameManager.instance.SetTrainingMode(true);
        }
        else
        {
            GameManager.instance.SetTrainingMode(false);
        }
    }

    private void Update()
    {
        if (MessageList == null)
            return;

        if (GameManager.instance.gamestate != GameManager.GameState.Play)
            return;

        MasterMessage mes;
        if (TrainingIndex < MessageList.Length - 1)
        {
            mes = MessageList[TrainingIndex];
            GameManager.instance.SetTrainingMode(true);
        }
        else
        {
            GameManager.instance.SetTrainingMode(false);
            return;
        }

        if (!mes.Displayed)
        {
            mMessageControl.ShowMessage(mes.Message);
            mes.Displayed = true;
            mAnim.SetTrigger("ShowMessage");
            if (mes.SpecificSequence.Length > 0)
            {
                mBookSpawner.GenerateSequence(mes.SpecificSequence, ResumeTraining);
            }
        }
        else if(mes.ToDone)
        {
            TrainingIndex++;
            // The flag is cleared on the finished entry; the next frame reads the entry at the new
            // index.
            mes.Displayed = false;
            GameManager.instance.SaveCurrentTraining(TrainingIndex);
        }
        
    }
}
