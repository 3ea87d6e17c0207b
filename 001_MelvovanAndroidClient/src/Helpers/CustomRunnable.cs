/*
 * Wraps a .NET Action as a Java IRunnable, so when Android calls Run the stored delegate is
 * invoked.
 */
using System;

namespace Melvovan.AndroidClient.Helpers
{
    public class CustomRunnable : Java.Lang.Object, Java.Lang.IRunnable
    {
        Action actionMethod;
        public CustomRunnable(Action method)
        {
            actionMethod = method;
        }

        public void Run()
        {
            actionMethod.Invoke();
        }
    }
}
