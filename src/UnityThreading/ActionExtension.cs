using System;
using System.Linq;
using UnityEngine;

namespace UnityThreading
{
    /// <summary>
    /// Provides extension methods for the System.Action type.
    /// </summary>
    public static class ActionExtension
    {
        #region RunAsync

        /// <summary>
        /// Runs an action to the default UnityThreadHelper.TaskDistributor.
        /// </summary>
        /// <param name="that">The action to run in the new thread.</param>
        /// <returns>Gives you a Task object which you may use to wait for completion or to check if it has finished.</returns>
        public static Task RunAsync(this Action that)
        {
            // Uses the shared distributor, so the action runs on one of its worker threads, not
            // the caller's.
            return RunAsync(that, UnityThreadHelper.TaskDistributor);
        }

        /// <summary>
        /// Runs an action to a Unity thread specified by the task distributor.
        /// </summary>
        /// <param name="that">The action to run.</param>
        /// <param name="target">The distributor to use.</param>
        /// <returns>Gives you a Task object which you may use to wait for completion or to check if it has finished.</returns>
        public static Task RunAsync(this Action that, TaskDistributor target)
        {
            // Dispatch queues the action and returns at once; use the returned Task to wait or
            // poll for completion.
            return target.Dispatch(that);
        }

        /// <summary>
        /// Creates a task from the given action.
        /// </summary>
        /// <param name="that">The action from which we create the task.</param>
        public static Task AsTask(this Action that)
        {
            // Only builds the task; nothing runs until it is dispatched or started.
            return Task.Create(that);
        }
        #endregion

        #region RunAsync<T>
        /// <summary>
        /// Runs a mehtod to the default UnityThreadHelper.TaskDistributor.
        /// </summary>
        /// <typeparam name="T">The type of the result of the function.</typeparam>
        /// <param name="that">The function to run in the new thread.</param>
        /// <returns>Gives you a Task object which you may use to wait for completion or to check if it has finished as well as the result of the function.</returns>
        public static Task<T> RunAsync<T>(this Func<T> that)
        {
            // Same as the Action overload; the result is read from the returned Task<T> once it
            // has finished.
            return RunAsync<T>(that, UnityThreadHelper.TaskDistributor);
        }

        /// <summary>
        /// Runs a function to a Unity thread specified by the task distributor.
        /// </summary>
        /// <typeparam name="T">The type of the result of the function.</typeparam>
        /// <param name="that">The function to run.</param>
        /// <param name="target">The distributor to use.</param>
        /// <returns>Gives you a Task object which you may use to wait for completion or to check if it has finished as well as the result of the function.</returns>
        public static Task<T> RunAsync<T>(this Func<T> that, TaskDistributor target)
        {
            return target.Dispatch<T>(that);
        }

        /// <summary>
        /// Creates a task from the given method with a return value.
        /// </summary>
        /// <typeparam name="T">The return type of the method.</typeparam>
        /// <param name="that">The function from which we create the task.</param>
        public static Task<T> AsTask<T>(this Func<T> that)
        {
            // Creates the task without queuing it, unlike RunAsync.
            return new Task<T>(that);
        }
        #endregion
    }
}
