/// <summary>
/// Compile-time build flags and app identity constants; IsDebug just returns the debug flag.
/// </summary>
public static class Config
{
    public const bool DEBUG_BUILD = false;
    public const bool RESET_ON_START_WHEN_DEBUG = false;

    public const string NAME = "Tower Color";
    public const string BUNDLE = "com.renrimex.towercolor";
    public const string VERSION = "1.1.7";
    public const int BUILD = 14;

    public static bool IsDebug()
    {
        return DEBUG_BUILD;
    }
}
