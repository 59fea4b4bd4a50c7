// Stand-in for the Unity engine: the kinds of GUI events.
namespace UnityEngine
{
    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        KeyDown = 4,
        KeyUp = 5,
        Repaint = 7,
        Layout = 8,
        mouseDown = 0,
        mouseUp = 1,
        keyDown = 4,
        keyUp = 5
    }
}
