// Stand-in of the Android device: Android.OS (build values, process, main thread). Not the real bindings.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.OS
{
    public static class Build
    {
        /// <summary>
        /// Settable, with fixed defaults, where Android's Build values are read-only and come from
        /// the device.
        /// </summary>
        public static string Manufacturer { get; set; } = "Google";
        public static string Model { get; set; } = "Pixel 3";
        public static string Tags { get; set; } = "release-keys";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.P;
            public static string Release { get; set; } = "9";
        }
    }

    public enum BuildVersionCodes
    {
        JellyBeanMr2 = 18,
        Kitkat = 19,
        Lollipop = 21,
        P = 28
    }

    public static class Process
    {
        /// <summary>Stand-in: the pid that KillProcess was last asked to kill; this process is not ended.</summary>
        public static int KilledPid { get; private set; }

        public static int MyPid() => Environment.ProcessId;

        public static void KillProcess(int pid) => KilledPid = pid;
    }

    /// <summary>The main looper runs posted actions in order on one background thread.</summary>
    public class Looper : Java.Lang.Object
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private readonly Thread thread;

        private Looper()
        {
            thread = new Thread(() =>
            {
                foreach (Action action in queue.GetConsumingEnumerable())
                    action();
            }) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public static Looper MainLooper { get; } = new Looper();

        public static Looper MyLooper() => Thread.CurrentThread == MainLooper.thread ? MainLooper : null;

        internal void Post(Action action) => queue.Add(action);
    }

    public class Handler : Java.Lang.Object
    {
        public Handler(Looper looper) => Looper = looper;

        public Looper Looper { get; }

        /// <summary>
        /// Always returns true, where Android returns false once the looper is quitting.
        /// </summary>
        public bool Post(Action action)
        {
            Looper.Post(action);
            return true;
        }
    }

    public class Bundle : Java.Lang.Object
    {
    }

    public interface IBinder
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
    }
}
