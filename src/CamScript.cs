using UnityEngine;

/// <summary>
/// Shifts this camera's projection centre by viewportOffset, in fractions of the screen, from its
/// unshifted projection, so the NGUI layer moves with the panned screen. FakeOrbitController sets
/// the offset while panning.
/// </summary>
public class CamScript : MonoBehaviour {

    public Vector2 viewportOffset;
    Matrix4x4 baseProjection;

    void Start () {
        baseProjection = GetComponent<Camera>().projectionMatrix;
    }

    void LateUpdate () {
        Matrix4x4 projection = baseProjection;
        projection[0, 2] = 2 * viewportOffset.x;
        projection[1, 2] = 2 * viewportOffset.y;
        GetComponent<Camera>().projectionMatrix = projection;
    }
}
