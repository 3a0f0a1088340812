namespace UnityThreading
{
    /// <summary>
    /// A shortcut to the generic channel for the standard case that you have no special message package.
    /// </summary>
    public class Channel : Channel<object> { }
}
