// Stand-in for the Unity engine: the GUI event being handled; set only while OnGUI runs.
namespace UnityEngine
{
    public class Event
    {
        public static Event current { get; internal set; }

        public EventType type;
        public char character;
        public KeyCode keyCode;
        public bool shift;

        public bool numeric
        {
            get { return keyCode >= KeyCode.Keypad0 && keyCode <= KeyCode.KeypadEnter; }
        }
    }
}
