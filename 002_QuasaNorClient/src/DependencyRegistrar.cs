/*
 * Registers the client's services, device clients and view models with the TinyIoC container,
 * mapping each interface to its implementation so consumers can resolve it by interface. Network,
 * storage, download, file system and USB services come first. Then come the device clients, the
 * settings, status and cryptography services, and finally each view model as a concrete type.
 * Registrations that call AsMultiInstance produce a fresh object per resolve, and those that call
 * AsSingleton share one instance. The rest keep the container's default lifetime.
 */
using Noodle.Engine;
using Android.Runtime;

namespace QuasaNor.Client
{
	/// <summary>
	/// Preserve keeps the class and all its members from being stripped by the Xamarin linker.
	/// </summary>
	[Preserve(AllMembers=true)]
	public class DependencyRegistrar : IDependencyRegistrar
	{
		public int Importance {
			get { return 0; }
		}

		public void Register(Noodle.TinyIoCContainer container)
		{
			container.Register(typeof(Network.IBroadCaster), typeof(Network.BroadCaster));
			container.Register(typeof(Network.IPingBackMonitor), typeof(Network.PingBackMonitor));
			container.Register(typeof(Data.IDatabaseService), typeof(Data.DatabaseService));

			container.Register(typeof(Services.IStoredDevicesService), typeof(Services.StoredDevicesService));
			container.Register(typeof(Services.IStoredCasesService), typeof(Services.StoredCasesService));
			container.Register(typeof(Services.IStoredAnnotationsService), typeof(Services.StoredAnnotationsService));
			container.Register(typeof(Services.IStoredCoversheetService), typeof(Services.StoredCoversheetService));
			container.Register(typeof(Services.IStoredSurgicalDescriptionsService), typeof(Services.StoredSurgicalDescriptionsService));

			container.Register(typeof(Services.IDownloadService), typeof(Services.DownloadService));
			container.Register(typeof(Services.IMediaDownloadService), typeof(Services.MediaDownloadService));

			container.Register(typeof(FileSystem.IFileSystem), typeof(FileSystem.FileSystem));
            container.Register(typeof(USB.IUSBCopyFileSystemWatcher), typeof(USB.USBCopyFileSystemWatcher));
            container.Register(typeof(USB.IUSBChunkPathResolver), typeof(USB.USBChunkPathResolver));
            container.Register(typeof(USB.IUSBChunkThread), typeof(USB.USBChunkThread));
            container.Register(typeof(USB.IUSBChunkProcessor), typeof(USB.USBChunkProcessor));

            container.Register(typeof(Network.INetworkConnectivity), typeof(Network.NetworkConnectivity));


            // Each resolve of these client types builds a new instance, so two consumers resolved
            // separately each receive their own client object.
            container.Register(typeof(CoreClient)).AsMultiInstance();
			container.Register(typeof(EvoClient)).AsMultiInstance();
			container.Register(typeof(RecordingDeviceClient)).AsMultiInstance();


			// AutoDownloadService is registered as a concrete singleton, so every resolve returns
			// the same instance; DeviceStatusService below is likewise shared behind its
			// interface.
			container.Register(typeof(Services.AutoDownloadService)).AsSingleton();
			container.Register(typeof(Services.ISettingsService), typeof(Services.SettingsService));
			container.Register(typeof(Services.IDeviceStatusService), typeof(Services.DeviceStatusService)).AsSingleton();
			container.Register(typeof (Services.ICryptographyService), typeof (Services.CryptographyService));


			// View models are registered by concrete type, so they resolve as themselves and get
			// their constructor dependencies, such as IStoredAnnotationsService or CoreClient,
			// injected from the registrations above.
			container.Register(typeof(ViewModels.ScanForDevicesViewModel));
			container.Register(typeof(ViewModels.ConnectToDeviceViewModel));
			container.Register(typeof(ViewModels.DeviceInfoViewModel));
			container.Register(typeof(ViewModels.WorklistViewModel));
			container.Register(typeof(ViewModels.CaseEntryViewModel));
			container.Register(typeof(ViewModels.ReviewViewModel));
			container.Register(typeof(ViewModels.MediaItemsViewModel));
			container.Register(typeof(ViewModels.AnnotationViewModel));
			container.Register(typeof(ViewModels.AnnotationsViewModel));
			container.Register(typeof(ViewModels.SplashViewModel));
			container.Register(typeof(ViewModels.CoversheetsViewModel));
			container.Register(typeof(ViewModels.CoversheetViewModel));
			container.Register(typeof(ViewModels.SurgicalDescriptionsViewModel));
			container.Register(typeof(ViewModels.SurgicalDescriptionViewModel));
			container.Register(typeof(ViewModels.SettingsViewModel));
			container.Register(typeof(ViewModels.EvoViewModel));
		}
	}

}
