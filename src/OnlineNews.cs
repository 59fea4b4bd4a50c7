/// <summary>
/// The latest news: headline and text, and the hash that tells one news from the next.
/// </summary>
public class OnlineNews
{
    public string hash;
    public string headline;
    public string text;
}
