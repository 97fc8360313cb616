using UnityEngine;

/// <summary>
/// What the external touch frame reports: up to two touches in raw units, 12000 across. The frame's
/// driver fills these fields and FakeOrbitController reads them.
/// </summary>
public class Check1 : MonoBehaviour {

    public struct TouchPoint
    {
        public int m_x;
        public int m_y;
    }

    public bool m_Initialised = false;
    public int touchCount = 0;
    public TouchPoint TouchData;
    public TouchPoint TouchData1;
}
