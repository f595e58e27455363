/*
 * Moves the object to the left or right edge of the game camera's view when it starts, in edit
 * mode as well as in play.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PAnchor : MonoBehaviour
{
    public AnchorType anchorType;

    // Use this for initialization
    void Start()
    {
        AdjustAnchor();
    }

    /// <summary>
    /// 게임카메라 Size의 절반에 이르는 거리 = 1
    /// </summary>
    void AdjustAnchor()
    {
        float cameraSize = 5;
        cameraSize = PGameCam.ins.cam.orthographicSize;

        float screenWidth = Screen.width;
        float screenHeitht = Screen.height;
        float ratio = screenWidth / screenHeitht;

        // Half the orthographic view height is cameraSize, so half its width is cameraSize times
        // the aspect ratio. For example, size 5 on a 1920×1080 screen gives x = ±8.89. Y and z are
        // set to 0, and other anchor types leave the position unchanged.
        switch (anchorType)
        {
            case AnchorType.Left:
                transform.position = new Vector3(-cameraSize * ratio, 0, 0);
                break;
            case AnchorType.Right:
                transform.position = new Vector3(cameraSize * ratio, 0, 0);
                break;
        }
    }
}
