// Stand-in for Noodle's engine (the Noodle library is served by no registry): the dependency
// registrars and startup tasks found in the assemblies the app names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Noodle.Engine;

namespace Noodle
{
    public static class EngineContext
    {
        public static IAssemblyFinder AssemblyFinder { get; set; }

        private static TinyIoCContainer _current;

        /// <summary>
        /// The engine; configured on first use when nothing has configured it yet, as Configure(false) would.
        /// </summary>
        public static TinyIoCContainer Current
        {
            get { return _current ?? Configure(false); }
        }

        /// <summary>
        /// Calls every registrar in order of importance, then runs every startup task in order.
        /// An engine already configured is kept unless forceRecreate.
        /// </summary>
        public static TinyIoCContainer Configure(bool forceRecreate)
        {
            if (_current != null && !forceRecreate)
                return _current;

            var container = new TinyIoCContainer();
            var types = AssemblyFinder.GetAssemblies()
                .SelectMany(x => x.GetTypes())
                .Where(x => x.IsClass && !x.IsAbstract)
                .ToList();

            foreach (var registrar in Instances<IDependencyRegistrar>(types).OrderBy(x => x.Importance))
                registrar.Register(container);
            _current = container;

            var startupTasks = types
                .Where(x => typeof(IStartupTask).IsAssignableFrom(x))
                .Select(x => (IStartupTask)container.Resolve(container.ServiceTypeOf(x)));
            foreach (var startupTask in startupTasks.OrderBy(x => x.Order))
                startupTask.Execute();

            return container;
        }

        public static T Resolve<T>()
        {
            return (T)Current.Resolve(typeof(T));
        }

        private static IEnumerable<T> Instances<T>(IEnumerable<Type> types)
        {
            return types.Where(x => typeof(T).IsAssignableFrom(x)).Select(x => (T)Activator.CreateInstance(x));
        }
    }
}

namespace Noodle.Engine
{
    public interface IDependencyRegistrar
    {
        int Importance { get; }

        void Register(TinyIoCContainer container);
    }

    public interface IAssemblyFinder
    {
        List<Assembly> GetAssemblies();
    }

    public interface IStartupTask
    {
        void Execute();

        int Order { get; }
    }
}
