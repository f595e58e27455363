/*
 * Registers the scene's game camera as a static instance and answers 2D touch queries against it.
 * Awake records the camera, falling back to the Camera on the same object, and copies its culling
 * mask. IsTouch2D and Touch2D turn a screen position into a world point and look for a 2D collider
 * there on those layers.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PGameCam : MonoBehaviour
{
    #region Value
    public static PGameCam ins { get; private set; }

    // Variable
    public ShakeBody ShakeCam;
    #endregion

    // ex.Variable
    #region Value
    public Camera cam;

    LayerMask mUiLayer;
    #endregion

    // ex.Awake
    #region Awake,OnDestroy,Init-5
    private void Awake()
    {
        ins = this;
        if (cam == null)
        {
            cam = GetComponent<Camera>();
        }
        // The mask is copied once here, so later changes to the camera's culling mask do not
        // affect touch queries.
        mUiLayer = cam.cullingMask;
    }

    void OnDestroy()
    {
        if (ins == this)
        {
            ins = null;
        }
    }
    #endregion

    #region Touch

    public bool IsTouch2D(Vector2 pos)
    {
        Vector2 clickToPos = cam.ScreenToWorldPoint(pos);

        // Both corners are the same point, so the area collapses to a point query that returns one
        // overlapping collider or null.
        Collider2D findObj = Physics2D.OverlapArea(clickToPos, clickToPos, mUiLayer);

        if (findObj != null)
        {
            return true;
        }

        return false;
    }

    public Collider2D Touch2D(Vector2 pos)
    {
        Vector2 clickToPos = cam.ScreenToWorldPoint(pos);

        return Physics2D.OverlapArea(clickToPos, clickToPos, mUiLayer);
    }
    #endregion
}
