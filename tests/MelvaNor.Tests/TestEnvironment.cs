using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Noodle;
using Noodle.Engine;
using QuasaNor.Client;
using QuasaNor.Client.Services;
using Recorder;

// Discovery ports are fixed and the app keeps static state, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MelvaNor.Tests
{
    /// <summary>
    /// One fresh data folder for the test run, set up before anything reads it; the app's engine
    /// configured as MelvaNorApplication.OnCreate does it, with a plain UI scheduler; and the
    /// recorder stand-in, started in-process.
    /// </summary>
    internal static class TestEnvironment
    {
        public static string DataFolder { get; private set; }

        [ModuleInitializer]
        internal static void CreateDataFolder()
        {
            DataFolder = Path.Combine(Path.GetTempPath(), "MelvaNor.Tests-" + Guid.NewGuid().ToString("N"));
            // Personal is HOME/Documents and ApplicationData is XDG_CONFIG_HOME; both must exist.
            Directory.CreateDirectory(Path.Combine(DataFolder, "home", "Documents"));
            Directory.CreateDirectory(Path.Combine(DataFolder, "config"));
            Directory.CreateDirectory(Path.Combine(DataFolder, "tmp"));
            Environment.SetEnvironmentVariable("HOME", Path.Combine(DataFolder, "home"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(DataFolder, "config"));
            Environment.SetEnvironmentVariable("TMPDIR", Path.Combine(DataFolder, "tmp"));
            AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
            {
                try { Directory.Delete(DataFolder, true); }
                catch (IOException) { }
            };
        }

        public static TinyIoCContainer Engine()
        {
            lock (typeof(TestEnvironment))
            {
                if (EngineContext.Current == null)
                {
                    App.InstallApplication(new DefaultApp());
                    App.SetUITaskScheduler(TaskScheduler.Default);
                    EngineContext.AssemblyFinder = new AssemblyFinder();
                    EngineContext.Configure(false);
                    EngineContext.Resolve<IMediaDownloadService>().Start();
                }
                return EngineContext.Current;
            }
        }

        public static T Resolve<T>()
        {
            return (T)Engine().Resolve(typeof(T));
        }

        public static RecorderServer StartRecorder()
        {
            return RecorderServer.Start(new RecorderSettings { IPAddress = "127.0.0.2", Port = 0 });
        }

        /// <summary>
        /// Waits up to the timeout for the condition to hold.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int timeoutSeconds = 30)
        {
            var end = DateTime.UtcNow.AddSeconds(timeoutSeconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                    return false;
                Thread.Sleep(100);
            }
            return true;
        }

        private class AssemblyFinder : IAssemblyFinder
        {
            public List<Assembly> GetAssemblies()
            {
                return new List<Assembly> { typeof(QuasaNor.Api.DependencyRegistrar).Assembly, typeof(QuasaNor.Client.DependencyRegistrar).Assembly };
            }
        }
    }
}
