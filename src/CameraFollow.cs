/*
 * Keeps a camera's height trailing a target, and lets the view sink lower while the target's 2D
 * rigidbody falls fast. Each frame, Update eases the main camera's orthographic size toward 6.78.
 * It then moves only this object's y toward the target plus the start offset plus a look-down
 * shift, and adjusts that shift for the next frame.
 */
using UnityEngine;
/// <summary>
/// Simple Camera Follow Script 
/// </summary>
public class CameraFollow : MonoBehaviour
{
    [SerializeField] private GameObject target;

    [SerializeField] private float smoothing = 5f;

    private Vector3 offset;
    private Vector3 ActionViewPos;

    private Rigidbody2D mRigid;

    private void Start()
    {
        offset = transform.position - target.transform.position;
        if (target != null)
        {
            mRigid = target.GetComponent<Rigidbody2D>();
        }
    }

    void Update()
    {
        if (Camera.main != null)
        {
            Camera.main.orthographicSize += (6.78f - Camera.main.orthographicSize) / 128;
        }
        if (target != null)
        {
            Vector3 targetCamPos = target.transform.position + offset + ActionViewPos;
            // The x and z values stay as they are. At 60 fps the step covers 5 × 0.0167 ≈ 8% of
            // the gap.
            transform.position = Vector3.Lerp(transform.position,new Vector3(transform.position.x, targetCamPos.y, transform.position.z),smoothing * Time.deltaTime);
            if (mRigid != null)
            {
                if (mRigid.velocity.y < -1.5)
                {
                    // Moves a sixteenth of the way toward 4 units down per frame: from zero the
                    // shift becomes -0.25, then about -0.48.
                    ActionViewPos += (Vector3.down * 4 - ActionViewPos) / 16;
                }
                else
                {
                    ActionViewPos += (Vector3.zero - ActionViewPos) / 8;
                }
            }
        }
    }

    public void CenterOnPlayer()
    {
        // Unlike Update, this snaps all three axes at once, including x.
        transform.position = target.transform.position + offset + ActionViewPos;
    }
}
