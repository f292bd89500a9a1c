/*
 * Mirrors the parent renderer's current sprite onto this object's renderer on every fixed physics
 * step.
 */
using UnityEngine;

public class AnimShadow : MonoBehaviour {

    public SpriteRenderer ParentSprite;
    SpriteRenderer mSprite;	
	
    void Awake () {
        mSprite = GetComponent<SpriteRenderer>();
    }

    private void FixedUpdate()
    {
        mSprite.sprite = ParentSprite.sprite;
    }
}
