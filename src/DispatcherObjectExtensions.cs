using System;
using System.Windows.Threading;

namespace GalviRa
{
    /// <summary>
    /// Contains DispatcherObject extension methods.
    /// </summary>
    public static class DispatcherObjectExtensions
    {
        #region Methods

        /// <summary>
        /// Executes the code at idle priority on the UI thread.
        /// </summary>
        /// <param name="dispatcherObject">The object that owns the dispatcher. This parameter can be <c>null</c>.</param>
        /// <param name="callback">The delegate that is executed on the user interface thread. This parameter can be <c>null</c>.</param>
        public static void SafeInvoke(this DispatcherObject dispatcherObject, Action callback)
        {
            // A null callback makes the call a no-op, even when a dispatcher is available.
            if (null != callback)
            {
                if (null != dispatcherObject)
                {
                    // Invoke blocks the caller until the callback has run on the dispatcher thread
                    // at ContextIdle priority.
                    dispatcherObject.Dispatcher.Invoke(callback, DispatcherPriority.ContextIdle);
                }
                else
                {
                    // With no dispatcher object, the callback runs synchronously on the calling
                    // thread.
                    callback();
                }
            }
        }

        /// <summary>
        /// Begins an operation asynchronously that executes the code on the UI thread at <see cref="DispatcherPriority.ContextIdle"/>.
        /// </summary>
        /// <param name="dispatcherObject">The object that owns the dispatcher. This parameter can be <c>null</c>.</param>
        /// <param name="callback">The delegate that is executed on the user interface thread. This parameter can be <c>null</c>.</param>
        public static void SafeBeginInvoke(this DispatcherObject dispatcherObject, Action callback)
        {
            if (null != callback)
            {
                if (null != dispatcherObject)
                {
                    dispatcherObject.Dispatcher.BeginInvoke(callback, DispatcherPriority.ContextIdle);
                }
                else
                {
                    // EndInvoke is passed as the completion callback so each asynchronous delegate
                    // call is ended.
                    callback.BeginInvoke(callback.EndInvoke, null);
                }
            }
        }

        #endregion

    }

}
