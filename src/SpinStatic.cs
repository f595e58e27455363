using UnityEngine;

/// <summary>
/// 씬이 바뀌어도 rotate 가 원래대로 돌아오지 않도록
/// 스크립트에 정적으로 방향을 저장한다.
/// </summary>
public class SpinStatic : MonoBehaviour
{
    public float spinSpeed = 1;
    public Vector3 spinAxis = Vector3.down;
    private Transform mTn;
    /// <summary>
    /// Static, so every instance shares one rotation and a newly loaded one resumes where the
    /// previous one stopped.
    /// </summary>
    private static Quaternion mRotate = Quaternion.identity;


    private void Awake()
    {
        mTn = transform;
        mTn.rotation = mRotate;
    }

    private void Update()
    {
        mTn.Rotate(spinAxis, spinSpeed * Time.deltaTime);
        // Saved every frame so the angle survives when this object is destroyed.
        mRotate = mTn.rotation;
    }
}
