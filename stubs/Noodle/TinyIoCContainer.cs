// Stand-in for Noodle's TinyIoC container (the Noodle library is served by no registry).
// It keeps the registrations and hands the building of instances to
// Microsoft.Extensions.DependencyInjection.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;

namespace Noodle
{
    public class TinyIoCContainer
    {
        private readonly Dictionary<Type, RegisterOptions> _registrations = new Dictionary<Type, RegisterOptions>();
        private IServiceProvider _provider;

        /// <summary>
        /// A concrete class registered alone gets a new instance on every Resolve unless told otherwise.
        /// </summary>
        public RegisterOptions Register(Type registerType)
        {
            return Add(new RegisterOptions(this, registerType, registerType, ServiceLifetime.Transient));
        }

        /// <summary>
        /// A type registered with its implementation is shared by all who resolve it unless told otherwise.
        /// </summary>
        public RegisterOptions Register(Type registerType, Type registerImplementation)
        {
            return Add(new RegisterOptions(this, registerType, registerImplementation, ServiceLifetime.Singleton));
        }

        /// <summary>
        /// A concrete class that was never registered is built with its constructor parameters resolved.
        /// </summary>
        public object Resolve(Type resolveType)
        {
            var provider = _provider ?? (_provider = Build());
            return provider.GetService(resolveType) ?? ActivatorUtilities.CreateInstance(provider, resolveType);
        }

        internal Type ServiceTypeOf(Type implementationType)
        {
            var registration = _registrations.Values.FirstOrDefault(x => x.ImplementationType == implementationType);
            return registration != null ? registration.RegisterType : implementationType;
        }

        internal void Changed()
        {
            _provider = null;
        }

        private RegisterOptions Add(RegisterOptions options)
        {
            _registrations[options.RegisterType] = options;
            Changed();
            return options;
        }

        private IServiceProvider Build()
        {
            IServiceCollection services = new ServiceCollection();
            foreach (var registration in _registrations.Values)
                services.Add(new ServiceDescriptor(registration.RegisterType, registration.ImplementationType, registration.Lifetime));
            return services.BuildServiceProvider();
        }
    }

    public class RegisterOptions
    {
        private readonly TinyIoCContainer _container;

        internal RegisterOptions(TinyIoCContainer container, Type registerType, Type implementationType, ServiceLifetime lifetime)
        {
            _container = container;
            RegisterType = registerType;
            ImplementationType = implementationType;
            Lifetime = lifetime;
        }

        internal Type RegisterType { get; private set; }

        internal Type ImplementationType { get; private set; }

        internal ServiceLifetime Lifetime { get; private set; }

        public RegisterOptions AsSingleton()
        {
            return WithLifetime(ServiceLifetime.Singleton);
        }

        public RegisterOptions AsMultiInstance()
        {
            return WithLifetime(ServiceLifetime.Transient);
        }

        private RegisterOptions WithLifetime(ServiceLifetime lifetime)
        {
            Lifetime = lifetime;
            _container.Changed();
            return this;
        }
    }
}
