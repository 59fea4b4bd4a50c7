// Stand-in for the Unity engine: key codes.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Space = 32,
        Plus = 43,
        Minus = 45,
        Alpha0 = 48,
        Alpha9 = 57,
        A = 97,
        Z = 122,
        Keypad0 = 256,
        Keypad9 = 265,
        KeypadMinus = 269,
        KeypadPlus = 270,
        KeypadEnter = 271
    }
}
