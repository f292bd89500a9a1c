/*
 * Plays the intro as three lines of text, each shown for five seconds. SkipText cuts the current
 * line short, and after the last line Update calls GameManager.SkipIntro.
 */
using UnityEngine;
using UnityEngine.UI;

public class introtext : MonoBehaviour
{
    public Text IntroTextGUI;

    private float timebeforenext;
    private int index;
    private string[] IntroTextList = new string[]
    {
        " Welcome young apprentice, I'm here to teach you how to become a master of kun fu swiping.",
        " This martial art has been created a long time ago to fight against evil spirits.",
        " If you are ready let's begin our journey. And don't forget the devil is a liar..."
    };
    void Start()
    {
        timebeforenext = 5; 
        index = 0;
        IntroTextGUI.text = IntroTextList[index];
    }
    public void SkipText()
    {
        // Zeroing the timer makes the next Update advance, so a skip takes effect one frame later.
        if (timebeforenext > 0)
            timebeforenext = 0;
    }
    void Update()
    {
        if (timebeforenext <= 0)
        {
            index++;
            // The timer also restarts after the last line, so SkipIntro is called again every five
            // seconds for as long as this object keeps updating.
            timebeforenext = 5;
            if (index < IntroTextList.Length)
            {
                IntroTextGUI.text = IntroTextList[index];
            } 
            else
            {
                GameManager.instance.SkipIntro();
            }
        }
        else
        {
            timebeforenext -= Time.deltaTime;
        }
    }

}
