// Stand-in for Android.Runtime (Android host): the Java peer interface, handle ownership, the
// generated-enum attribute, the resource id update and the unhandled-exception event.
using System;

namespace Android.Runtime
{
    /// <summary>
    /// A .NET object that stands for a Java object.
    /// </summary>
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
        DoNotRegister = 16
    }

    /// <summary>
    /// Marks a parameter or return value whose int constants were bound as an enum.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    /// <summary>
    /// On a device this renumbers the app's resource ids after the libraries' ones; the app's
    /// designer file already holds the final numbers, so there is nothing to update.
    /// </summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }

        public bool Handled { get; set; }
    }

    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        /// <summary>
        /// Offers an exception that escaped the app's code to the handlers; true when one of them
        /// marked it handled. The device's UI loop calls this.
        /// </summary>
        public static bool RaiseUnhandledException(Exception exception)
        {
            var handlers = UnhandledExceptionRaiser;
            if (handlers == null)
            {
                return false;
            }
            var args = new RaiseThrowableEventArgs(exception);
            handlers(null, args);
            return args.Handled;
        }
    }
}
