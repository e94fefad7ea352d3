/*
 * Registers the device context, network service and JSON serializer with the TinyIoC container as
 * singletons, so each resolve of those interfaces shares one instance.
 */
using Noodle;
using Noodle.Engine;

namespace QuasaNor.Api
{
    /// <summary>
    /// Preserve with AllMembers keeps the Xamarin linker from stripping this class's members.
    /// </summary>
    [global::Android.Runtime.Preserve(AllMembers = true)]
    public class DependencyRegistrar : IDependencyRegistrar
    {
        public int Importance
        {
            get { return Internal.RegistrationOrders.Common; }
        }

        public void Register(TinyIoCContainer container)
        {
            container.Register(typeof(IDeviceContext), typeof(DeviceContext)).AsSingleton();
            container.Register(typeof(INetworkService), typeof(NetworkService)).AsSingleton();
            container.Register(typeof(IJsonSerializer), typeof(JsonSerializer)).AsSingleton();
        }
    }
}
