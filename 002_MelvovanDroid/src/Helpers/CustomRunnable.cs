using Java.Lang;
using System;

namespace Melvovan.Droid.Helpers
{
    /// <summary>
    /// A custom runnable object implementation that holds an action to be run.
    /// </summary>
    public class CustomRunnable : Java.Lang.Object, IRunnable
    {
        private System.Action actionMethod;

        public CustomRunnable(System.Action method)
        {
            actionMethod = method;
        }

        /// <summary>
        /// Runs on whichever thread the runnable is posted to; a null action throws here.
        /// </summary>
        public void Run()
        {
            actionMethod();
        }
    }

   
}
