namespace renledor.Helper
{
    /// <summary>
    /// What a test or exam board does with its list of subjects.
    /// </summary>
    public enum PlayMode
    {
        Play,
        Next,
        Previous,
        Stop
    }
}
