/*
 * Reacts to 2D trigger entries only by checking whether the game is paused.
 */
using UnityEngine;

public class DetectProjectil : MonoBehaviour
{
    private PlayerControl mPlayer;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (GameManager.instance.gamestate == GameManager.GameState.Pause)
            return;
    }

 
}
