/*
 * Keeps one process-wide stack of cleanup handlers and runs them when the application domain
 * unloads or the process exits. The single instance is built during static initialization and
 * subscribes its callback to both events. AddHandler pushes delegates and the callback walks them,
 * both under one static lock, so registration and execution never overlap across threads.
 */
using System;
using System.Collections;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Serialization;
using System.Security;
using System.Threading;

namespace CrtImplementationDetails
{
    #region Helper and wrapper classes
    #region Module uninitializer
    class ModuleUninitializer : Stack
    {
        #region Static fields and initializers
        static private readonly object @lock = new object();
        internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();
        #endregion

        #region Constructors
        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler handler = new EventHandler(SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [SecurityCritical]
        static ModuleUninitializer() { }
        #endregion

        #region Methods and delegates

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                // lockTaken becomes true only once the lock is acquired, so the finally block
                // exits the monitor only when it was really entered.
                Monitor.Enter(@lock, ref lockTaken);
                // Preparing the delegate ahead of time lets it run inside the constrained region
                // used at unload.
                RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(@lock);
            }
        }

        [SecurityCritical]
        [PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);

                // Stack enumeration is last-in first-out, so handlers run in reverse order of
                // registration; a handler that calls AddHandler here changes the stack
                // mid-enumeration and throws.
                foreach (EventHandler handler in this)
                {
                    // An exception from a handler skips the remaining handlers, while the finally
                    // block still releases the lock.
                    handler(source, arguments);
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(@lock);
            }
        }
        #endregion
    }
    #endregion

    #region OpenMPWithMultipleAppdomainsException class
    [Serializable]
    class OpenMPWithMultipleAppdomainsException : Exception
    {
        #region Constructors
        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) :
            base(info, context) { }
        public OpenMPWithMultipleAppdomainsException() { }
        #endregion
    }
    #endregion
    #endregion
}
