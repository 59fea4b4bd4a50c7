/// <summary>
/// Hands out per-frame updates: the objects added as receivers get Update with the frame time.
/// </summary>
public interface UpdateMgr
{
    void AddUpdateReceiver( UpdateReceiver receiver );
    void RemoveUpdateReceiver( UpdateReceiver receiver );
}
