/// <summary>
/// A plain object that takes per-frame updates from an UpdateMgr.
/// </summary>
public interface UpdateReceiver
{
    void Update( float fDeltaTime );
}
