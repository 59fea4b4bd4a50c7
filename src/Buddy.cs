/// <summary>
/// An accepted buddy: name, icon, the file under the player's folder that holds the buddy's public
/// profile, and the buddy's user id on the server.
/// </summary>
public class Buddy
{
    public string name;
    public int icon;
    public string filename;
    public string userId;

    public Buddy( string name, int icon, string filename, string userId )
    {
        this.name = name;
        this.icon = icon;
        this.filename = filename;
        this.userId = userId;
    }
}
