namespace UnityThreading
{
    /// <summary>
    /// Provides a invalid dispatcher that is just used for defaults.
    /// </summary>
    public class NullDispatcher : DispatcherBase
    {
        /// <summary>
        /// The invalid static instance.
        /// </summary>
        public static NullDispatcher Null = new NullDispatcher();
        
        /// <summary>
        /// No thread check, so any thread may use this dispatcher.
        /// </summary>
        protected override void CheckAccessLimitation()
        {
            //do nothing
        }

        /// <summary>
        /// Runs the task at once on the calling thread instead of queuing it.
        /// </summary>
        internal override void AddTask(Task task)
        {
            task.DoInternal();
        }
    }
}
