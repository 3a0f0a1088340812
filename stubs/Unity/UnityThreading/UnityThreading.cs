// Stand-in for the UnityThreading library classes that the vendored src/UnityThreading files build on:
// tasks that can be waited on and read, a distributor that runs them on a worker thread, and a channel.
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace UnityThreading
{
    public class Task
    {
        readonly Action action;
        readonly ManualResetEventSlim finished = new ManualResetEventSlim(false);
        Exception error;
        protected Task() { }
        Task(Action action) { this.action = action; }
        public static Task Create(Action action) => new Task(action);
        protected virtual void Do() => action();
        internal void DoInternal()
        {
            try { Do(); }
            catch (Exception ex) { error = ex; }
            finally { finished.Set(); }
        }
        /// <summary>Blocks until the task has run; a task that failed throws its exception here.</summary>
        public void Wait()
        {
            finished.Wait();
            if (error != null) ExceptionDispatchInfo.Throw(error);
        }
    }

    public class Task<T> : Task
    {
        readonly Func<T> function;
        T result;
        public Task(Func<T> function) { this.function = function; }
        protected override void Do() => result = function();
        /// <summary>Waits for the task, then gives its result.</summary>
        public T Result { get { Wait(); return result; } }
    }

    public abstract class DispatcherBase
    {
        protected abstract void CheckAccessLimitation();
        internal abstract void AddTask(Task task);
        public Task Dispatch(Action action) => Dispatch(Task.Create(action));
        public Task<T> Dispatch<T>(Func<T> function) => (Task<T>)Dispatch(new Task<T>(function));
        /// <summary>Runs a task made beforehand (AsTask) on this dispatcher.</summary>
        public Task Dispatch(Task task)
        {
            AddTask(task);
            return task;
        }
    }

    public class TaskDistributor : DispatcherBase
    {
        readonly BlockingCollection<Task> queue = new BlockingCollection<Task>();
        public TaskDistributor()
        {
            new Thread(() => { foreach (Task t in queue.GetConsumingEnumerable()) t.DoInternal(); }) { IsBackground = true, Name = "TaskDistributor" }.Start();
        }
        protected override void CheckAccessLimitation() { }
        internal override void AddTask(Task task) => queue.Add(task);
    }

    public static class UnityThreadHelper
    {
        static readonly Lazy<TaskDistributor> distributor = new Lazy<TaskDistributor>(() => new TaskDistributor());
        public static TaskDistributor TaskDistributor => distributor.Value;
    }

    /// <summary>The generic channel the vendored Channel derives from; none of its members is called here.</summary>
    public class Channel<T> { }
}
