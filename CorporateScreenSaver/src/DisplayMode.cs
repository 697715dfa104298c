namespace CorporateScreenSaver
{
    /// <summary>
    /// How the full-screen run lays its windows over the screens; stored in the settings file as
    /// its number.
    /// </summary>
    public enum DisplayMode
    {
        Primary = 0,
        Duplicate = 1,
        Stretched = 2
    }
}
