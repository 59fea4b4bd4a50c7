/// <summary>
/// Whether a menu character is free to react (CS_IDLE) or busy, as during a tutorial (CS_OCCUPIED).
/// </summary>
public enum CHARACTERSTATE
{
    CS_IDLE,
    CS_OCCUPIED
}
