namespace QuasaNor.Api
{
    /// <summary>
    /// Relative route paths, each starting with a slash so it can follow a base URL like the one
    /// ServiceInfo.GetEndpointUrl returns, which ends at the port.
    /// </summary>
    public class CoreServiceUrls
    {
        public const string Version = "/version";

        /// <summary>
        /// Used with AuthenticateRequest, which is not marked IAuthenticationRequired.
        /// </summary>
        public const string Authenticate = "/authenticate";

        public const string GetAvailableDrives = "/drives";

        public const string ClearCache = "/clearcache";

        /// <summary>
        /// URL for retrieving <see cref="GetModuleStatusRequest"/>.
        /// </summary>
        public const string ModuleStatus = "/modules/status";

        /// <summary>
        /// URL for retrieving <see cref="GetLiveStreamingStatusResponse"/>
        /// </summary>
        public const string GetLiveStreamingStatus = "/modules/livestreamstatus";

        /// <summary>
        /// Paged by GetAllCasesRequest; its defaults put every matching case on page 0.
        /// </summary>
        public const string GetAllCases = "/cases/all";

        /// <summary>
        /// URL for retrieving <see cref="GetReviewCasesResponse"/>.
        /// </summary>
        public const string GetReviewCases = "/cases/review";

        /// <summary>
        /// URL for retrieving <see cref="GetWorklistCasesResponse"/>.
        /// </summary>
        public const string GetWorklistCases = "/cases/worklist";

        public const string GetCurrentCase = "/cases/current";

        public const string InsertCase = "/cases/insert";

        public const string DeleteCase = "/cases/delete";

        /// <summary>
        /// URL for retrieving <see cref="GetCaseByIdResponse"/>.
        /// </summary>
        public const string GetCaseById = "/cases/get";

        public const string GetCaseForEdit = "/cases/getforedit";

        public const string UpdateCase = "/cases/update";

        /// <summary>
        /// URL for retrieving <see cref="UpdateAndStartCaseResponse"/>.
        /// </summary>
        public const string UpdateAndStartCase = "/cases/updatestart";

        /// <summary>
        ///URL for retrieving <see cref="CloseCaseResponse"/>.
        /// </summary>
        public const string CloseCase = "/cases/close";

        /// <summary>
        /// URL for retrieving <see cref="GetPatientFieldsResponse"/>.
        /// </summary>
        public const string GetPatientFields = "/fields/get";

        public const string DeletePatientField = "/fields/delete";

        /// <summary>
        /// Upsert route: one call covers both inserting a new field and updating an existing one.
        /// </summary>
        public const string InsertOrUpdatePatientField = "/fields/upsert";

        public const string EnableDisablePatientField = "/fields/enabledisable";

        /// <summary>
        /// URL for retrieving <see cref="GetAllPhysiciansResponse"/>.
        /// </summary>
        public const string GetAllPhysicians = "/physicians/all";

        public const string DeletePhysician = "/physicians/delete";

        public const string InsertOrUpdatePhysician = "/physicians/upsert";

        /// <summary>
        /// URL for retrieving <see cref="GetPhysicianByIdResponse"/>.
        /// </summary>
        public const string GetPhysicianById = "/physicians/get";

        /// <summary>
        /// Annotations sit under the physicians route; GetAnnotationsRequest names the physician.
        /// </summary>
        public const string GetAnnotations = "/physicians/annotations";

        public const string GetMediaItemsForCase = "/media/forcase";

        /// <summary>
        /// The braced name matches GetMediaItemThumbnailRequest.MediaItemId; keep them in step if
        /// either is renamed.
        /// </summary>
        public const string GetMediaItemThumbnail = "/media/thumbnail/{MediaItemId}";

        /// <summary>
        /// Example: MediaItemId "42", Path "still", Extension "jpg" gives
        /// /media/thumbnail/42/still.jpg.
        /// </summary>
        public const string GetMediaItemThumbnailWithExtension = "/media/thumbnail/{MediaItemId}/{Path}.{Extension}";

        /// <summary>
        /// Braced name matches GetMediaItemFileRequest.MediaItemId.
        /// </summary>
        public const string GetMediaItemFile = "/media/file/{MediaItemId}";

        /// <summary>
        /// Same shape as the thumbnail route, e.g. /media/file/42/still.jpg.
        /// </summary>
        public const string GetMediaItemFileWithExtension = "/media/file/{MediaItemId}/{Path}.{Extension}";

        public const string DeleteMediaItem = "/media/delete";

        /// <summary>
        /// URL for retrieving <see cref="RecentMediaItemsResponse"/>.
        /// </summary>
        public const string RecentMediaItems = "/media/recent";

        /// <summary>
        /// URL for retrieving <see cref="GetRecordingStatusResponse"/>.
        /// </summary>
        public const string GetRecordingStatus = "/recordingdevice/status";

        /// <summary>
        /// URL for retrieving <see cref="StartRecordingResponse"/>.
        /// </summary>
        public const string StartRecording = "/recordingdevice/startrecording";

        public const string StopRecording = "/recordingdevice/stoprecording";

        /// <summary>
        /// Flips between start and stop depending on the current state; see ToggleRecordingRequest.
        /// </summary>
        public const string ToggleRecording = "/recordingdevice/togglerecording";

        /// <summary>
        /// URL for retrieving <see cref="CaptureStillResponse"/>.
        /// </summary>
        public const string CaptureStill = "/recordingdevice/capturestill";

        /// <summary>
        /// URL for retrieving <see cref="NumberOfChannelsResponse"/>
        /// </summary>
        public const string NumberOfChannels = "/recordingdevice/numberofchannels";

        public const string RecoveryUpload = "/recovery";
    }
}
