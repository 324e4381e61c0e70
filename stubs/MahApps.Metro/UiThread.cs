// Stand-in for MahApps.Metro (not served by the NuGet registry here): only what GalraNo uses.
using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace MahApps.Metro
{
    /// <summary>
    /// Runs work on the thread that owns a dispatcher, directly when already on it.
    /// Work sent to a dispatcher that is shutting down is dropped.
    /// </summary>
    internal static class UiThread
    {
        public static void Run(Dispatcher dispatcher, Action action)
        {
            if (dispatcher.CheckAccess())
            {
                action();
            }
            else if (!dispatcher.HasShutdownStarted)
            {
                dispatcher.Invoke(action);
            }
        }

        public static T Get<T>(Dispatcher dispatcher, Func<T> func)
        {
            if (dispatcher.CheckAccess())
            {
                return func();
            }
            if (dispatcher.HasShutdownStarted)
            {
                return default(T);
            }
            return dispatcher.Invoke(func);
        }

        public static Task RunAsync(Dispatcher dispatcher, Action action)
        {
            if (dispatcher.CheckAccess())
            {
                action();
                return Task.FromResult(true);
            }
            if (dispatcher.HasShutdownStarted)
            {
                return Task.FromResult(false);
            }
            return dispatcher.InvokeAsync(action).Task;
        }
    }
}
