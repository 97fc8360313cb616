using UnityEngine;

public static class TouchExtensions {

    /// <summary>
    /// The touch's move scaled to one frame, deltaPosition * Time.deltaTime / touch.deltaTime, so
    /// it does not depend on the touch's own sampling interval. Where that ratio is not a finite
    /// number, the plain deltaPosition.
    /// </summary>
    public static Vector2 FixedTouchDelta(this Touch touch)
    {
        float ratio = Time.deltaTime / touch.deltaTime;
        if (float.IsNaN(ratio) || float.IsInfinity(ratio))
            return touch.deltaPosition;
        return touch.deltaPosition * ratio;
    }
}
