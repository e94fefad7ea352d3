/*
 * Each Work pass handles the devices one after another and blocks on each. It first waits for the
 * device's service info from the device status service, then waits for the core service's list of
 * recent images. It then drops items already stored or already queued and queues the rest with the
 * case they belong to. Both waits can take up to RequestTimeout, so a silent device can hold a
 * pass for about 30 seconds before the next device is tried. A device that fails or answers late
 * is simply tried again on a later tick.
 */
using System;
using System.Linq;
using System.Threading;
using QuasaNor.Api.Domain;
using QuasaNor.Api.Network;
using QuasaNor.Api.Requests.Core.Media;
using QuasaNor.Client.Domain;

namespace QuasaNor.Client.Services
{
    /// <summary>
    /// While enabled, each tick queues for download the recent stills of every stored device whose
    /// AutoDownloadStills is on, so they are kept for review offline. Stills already stored or
    /// queued are left alone.
    /// </summary>
    public class AutoDownloadService : TimedTask
    {
        /// <summary>
        /// Stills taken within this many minutes count as recent.
        /// </summary>
        private const long RecentMinutes = 60;
        /// <summary>
        /// Shared by both waits. An answer that arrives after it is ignored for this pass.
        /// </summary>
        private static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(15);

        private readonly IStoredDevicesService _storedDevicesService;
        private readonly IStoredCasesService _storedCasesService;
        private readonly IMediaDownloadService _mediaDownloadService;
        private readonly IDeviceStatusService _deviceStatusService;
        private readonly CoreClient _coreClient;

        public AutoDownloadService(IStoredDevicesService storedDevicesService, IStoredCasesService storedCasesService,
            IMediaDownloadService mediaDownloadService, IDeviceStatusService deviceStatusService, CoreClient coreClient)
        {
            _storedDevicesService = storedDevicesService;
            _storedCasesService = storedCasesService;
            _mediaDownloadService = mediaDownloadService;
            _deviceStatusService = deviceStatusService;
            _coreClient = coreClient;
        }

        public override void Work()
        {
            foreach (var device in _storedDevicesService.GetAllDevices(true).Where(x => x.AutoDownloadStills))
            {
                var serviceInfo = GetServiceInfo(device);
                // Devices without a core service are skipped, because the recent stills are asked
                // of that endpoint.
                if (serviceInfo == null || !serviceInfo.HasService("core")) { continue; }

                RecentMediaItemsResponse recent = null;
                var request = _coreClient.GetRecentMediaItems(serviceInfo.GetEndpointUrl("core"), RecentMinutes, MediaTypeEnumDTO.Image, int.MaxValue,
                    (response, message) => recent = response,
                    (exception, message) => Console.WriteLine("The recent stills of " + device.IPAddress + " couldn't be read: " + exception.Message),
                    CancellationToken.None, device.Username, device.Password, serviceInfo);
                // The success callback is the only thing that sets recent. A failed request leaves
                // it null, and so does one that times out, so both skip the device.
                if (!request.Wait(RequestTimeout) || recent == null) { continue; }

                // One query checks all the returned ids at once. The ids already stored are then
                // held in a list for the filter below.
                var storedIds = _storedCasesService.GetStoredMediaItemsIn(recent.MediaItems.Select(x => x.Id).ToArray()).Select(x => x.MediaItemId).ToList();
                // The IsQueued check keeps an item whose download from an earlier tick is still
                // pending from being queued a second time.
                foreach (var mediaItem in recent.MediaItems.Where(x => !storedIds.Contains(x.Id) && !_mediaDownloadService.IsQueued(x.Id)))
                {
                    var caseItem = recent.Cases.FirstOrDefault(x => x.Id == mediaItem.CaseId);
                    // An item whose case is missing from the response's case list is not queued.
                    if (caseItem != null) { _mediaDownloadService.QueueDownload(caseItem, mediaItem, device, serviceInfo); }
                }
            }
        }

        /// <summary>
        /// Null when the device doesn't answer in time.
        /// </summary>
        private ServiceInfo GetServiceInfo(StoredDevice device)
        {
            ServiceInfo serviceInfo = null;
            using (var answered = new ManualResetEventSlim())
            {
                // Either callback sets the event. On failure serviceInfo stays null, and when
                // neither answers within RequestTimeout the wait ends and null is returned.
                _deviceStatusService.GetStatus(device.IPAddress, info => { serviceInfo = info; answered.Set(); }, exception => answered.Set());
                answered.Wait(RequestTimeout);
            }

            return serviceInfo;
        }
    }
}
