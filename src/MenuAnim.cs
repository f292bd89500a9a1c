/*
 * Shows and hides a UI element by scaling it between zero and one with iTween. Each direction has
 * its own delay and duration, and both share one ease type. When a tween finishes, iTween calls
 * EndShowAnimation or EndHideAnimation by name. These record the state and raise the matching
 * UnityEvent; the hide end also calls the ExitMessage delegate. CurrentState becomes Shown as soon
 * as a show starts, but Hidden only when a hide finishes.
 */
using UnityEngine;
using UnityEngine.Events;

using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MenuAnim : MonoBehaviour
{


    public enum MenuState { Shown, Hidden };
    private Vector3 ShowPos;
    private Vector3 HidePos;
    public Vector3 StartOffset;

    public float TimeToShow;
    public float TimeToHide;

    public float DelayToHide;
    public float DelayToShow;

    public iTween.EaseType EaseType;
    public bool EnableByDefault;
    public bool ZoomEnable;

    public MenuState CurrentState;

    public Text LocalizedText;
    public Text DataText;
    RectTransform ScaleInfos;

    /// <summary>
    ///  event section 
    /// </summary>
    public UnityEvent OnShowEvent;
    public UnityEvent OnHideEvent;

    public delegate void OnMessageExited();
    public OnMessageExited ExitMessage;

    void Awake()
    {
        ScaleInfos = GetComponent<RectTransform>();
        ShowPos = ScaleInfos.gameObject.transform.position;
        // The hidden position lies 100 times StartOffset away; an offset of (0, 1, 0) puts it 100
        // units above the shown one.
        HidePos = ScaleInfos.gameObject.transform.position + StartOffset * 100;
        
        if (!EnableByDefault)
        {
            // Already at zero scale, the hide tween still completes, so the hide events and
            // ExitMessage fire during startup.
            ScaleInfos.gameObject.transform.localScale = Vector3.zero;
            CurrentState = MenuState.Hidden;
            HideMenuItem();
        }
        else
        {
            CurrentState = MenuState.Shown;
        }
    }
    public void ShowMenuItem()
    {
        if (ScaleInfos != null)
        {
            // The oncomplete strings must match the method names below, which iTween calls by
            // message on this object.
            iTween.ScaleTo(ScaleInfos.gameObject, iTween.Hash("scale", Vector3.one, "delay", DelayToShow, "time", TimeToShow, "easetype", EaseType, "oncomplete", "EndShowAnimation"));
        }
        CurrentState = MenuState.Shown;
    }

    public void HideMenuItem()
    {
        if (ScaleInfos != null)
        {
            iTween.ScaleTo(ScaleInfos.gameObject, iTween.Hash("scale", Vector3.zero, "delay", DelayToHide, "time", TimeToHide, "easetype", EaseType, "oncomplete", "EndHideAnimation"));
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    void EndHideAnimation()
    {
        CurrentState = MenuState.Hidden;
        if (OnHideEvent != null)
        {
            OnHideEvent.Invoke();
        }
        if (ExitMessage != null)
        {
            ExitMessage();
        }
    }

    void EndShowAnimation()
    {
        CurrentState = MenuState.Shown;
        if (OnShowEvent != null)
        {
            OnShowEvent.Invoke();
        }
    }

}
