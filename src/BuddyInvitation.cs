/// <summary>
/// An invitation to become buddies, waiting to be accepted or denied.
/// </summary>
public class BuddyInvitation
{
    public string buddyName;
    public int buddyIcon;
    public System.DateTime invitationDate;
    public string buddyUserId;

    public BuddyInvitation( string buddyName, int buddyIcon, System.DateTime invitationDate, string buddyUserId )
    {
        this.buddyName = buddyName;
        this.buddyIcon = buddyIcon;
        this.invitationDate = invitationDate;
        this.buddyUserId = buddyUserId;
    }
}
