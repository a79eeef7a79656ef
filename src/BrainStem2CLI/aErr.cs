namespace Jalrevan.BrainStem2CLI
{
    /// <summary>
    /// Result of every setter. Each value is cast straight from the native aErr, so both enums
    /// keep the same numbers.
    /// </summary>
    public enum aErr
    {
        aErrNone = 0,
        aErrParam = 1,
        aErrNotFound = 2,
        aErrConnection = 3
    }
}
