using UnityEngine;

public class Explode : MonoBehaviour
{
    public float LifeTime = 0.5f;

    void Start()
    {
        // The explosion removes itself once its effect has played.
        Destroy(gameObject, LifeTime);
    }
}
