namespace renledor.Helper
{
    /// <summary>
    /// What the main window is doing: browsing, a hands-on board or a unit-test board running.
    /// </summary>
    public enum TestMode
    {
        Studing,
        HandByHand,
        UnitTest
    }
}
