/*
 * Shows a text through the MenuAnim on the same object, with a five-second delay before hiding.
 * IsReady reports whether it has finished hiding.
 */
using UnityEngine;

public class MessageControl : MonoBehaviour
{
    public MenuAnim MessageInfos;
    
    void Awake()
    {
        MessageInfos = GetComponent<MenuAnim>();
    }

    public bool IsReady()
    {
        return MessageInfos.CurrentState == MenuAnim.MenuState.Hidden;
    }

    public void ShowMessage(string txt)
    {
        MessageInfos.DataText.text = txt;
        MessageInfos.gameObject.SetActive(true);
        MessageInfos.DelayToHide = 5;
        MessageInfos.ShowMenuItem();
    }
}
