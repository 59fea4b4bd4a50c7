// Stand-in for the Unity engine: key codes. The host types a letter, digit, '+', '-' or space as
// its own (lower case) character code, as Unity's codes are.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Keypad0 = 256,
        KeypadEnter = 271
    }
}
