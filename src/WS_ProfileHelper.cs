/// <summary>
/// Where the profiles are kept: a setting, "Profiles/" beside the app unless the start names
/// another folder. It ends with a separator.
/// </summary>
public static class WS_ProfileHelper
{
    public static string PROFILES_DIR = "Profiles/";
}
