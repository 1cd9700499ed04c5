// Stand-in for the AppLovin mediation plugin: nothing to set up.
public static class AppLovin
{
    public static void InitializeSdk()
    {
    }
}
