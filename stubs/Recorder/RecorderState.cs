// Stands in for the recorder device: what it keeps in memory (its configuration, cases, media and
// recording state) and how each request changes it. It starts with the configuration only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using QuasaNor.Api.Domain;
using QuasaNor.Api.Models;
using QuasaNor.Api.Requests;
using QuasaNor.Api.Requests.Core.Cases;
using QuasaNor.Api.Requests.Core.General;
using QuasaNor.Api.Requests.Core.Licensing;
using QuasaNor.Api.Requests.Core.Media;
using QuasaNor.Api.Requests.Core.PatientFields;
using QuasaNor.Api.Requests.Core.Physicians;
using QuasaNor.Api.Requests.Evo;

namespace Recorder
{
    public class RecorderState
    {
        public const int NumberOfChannels = 1;

        // Blank placeholders: a mid-grey still and thumbnail, and a video that is only an MP4 header.
        private static readonly byte[] _still = BlankJpeg(640, 480);
        private static readonly byte[] _thumbnail = BlankJpeg(160, 120);
        private static readonly byte[] _video = { 0, 0, 0, 0x18, (byte)'f', (byte)'t', (byte)'y', (byte)'p', (byte)'i', (byte)'s', (byte)'o', (byte)'m', 0, 0, 2, 0, (byte)'i', (byte)'s', (byte)'o', (byte)'m', (byte)'m', (byte)'p', (byte)'4', (byte)'1' };

        private readonly RecorderSettings _settings;
        private readonly List<CaseDTO> _cases = new List<CaseDTO>();
        private readonly List<MediaItemDTO> _mediaItems = new List<MediaItemDTO>();
        private readonly HashSet<string> _tokens = new HashSet<string>();
        private readonly Dictionary<string, int> _sessions = new Dictionary<string, int>();
        // Channel number to the id of the case being recorded into.
        private readonly Dictionary<int, string> _recordings = new Dictionary<int, string>();
        private readonly List<KeyPressedRequest> _keyPresses = new List<KeyPressedRequest>();
        private int _lastCaseIndex;

        public RecorderState(RecorderSettings settings)
        {
            _settings = settings;
            var fields = new[]
            {
                Field("PatientId", "Patient ID", PatientFieldDateTypeEnumDTO.String, true),
                Field("LastName", "Last Name", PatientFieldDateTypeEnumDTO.String),
                Field("FirstName", "First Name", PatientFieldDateTypeEnumDTO.String),
                Field("BirthDate", "Birth Date", PatientFieldDateTypeEnumDTO.Date),
                Field("StudyDate", "Study Date", PatientFieldDateTypeEnumDTO.DateTime),
                Field("Sex", "Sex", PatientFieldDateTypeEnumDTO.Option),
                Field("Weight", "Weight (kg)", PatientFieldDateTypeEnumDTO.Integer),
                Field("Archive", "Archive", PatientFieldDateTypeEnumDTO.Boolean)
            };
            fields[5].Options = new Dictionary<string, string> { { "F", "Female" }, { "M", "Male" }, { "O", "Other" } };
            for (var i = 0; i < fields.Length; i++)
            {
                fields[i].DisplayOrder = i;
            }
            PatientFields = fields;
            Physicians = new[]
            {
                new PhysicianDTO { Id = NewId(), FullName = "Dr. Anna Berg", DateCreated = DateTime.Now },
                new PhysicianDTO { Id = NewId(), FullName = "Dr. Tomas Lind", DateCreated = DateTime.Now }
            };
            Annotations = new[]
            {
                new AnnotationDTO { Id = NewId(), Text = "Polyp", IsShared = true },
                new AnnotationDTO { Id = NewId(), Text = "Inflammation", IsShared = true },
                new AnnotationDTO { Id = NewId(), Text = "Biopsy taken", PhysicianId = Physicians[0].Id },
                new AnnotationDTO { Id = NewId(), Text = "Normal findings", PhysicianId = Physicians[1].Id }
            };
        }

        public IReadOnlyList<PatientFieldDTO> PatientFields { get; }

        public IReadOnlyList<PhysicianDTO> Physicians { get; }

        public IReadOnlyList<AnnotationDTO> Annotations { get; }

        public IReadOnlyList<CaseDTO> Cases
        {
            get { return _cases; }
        }

        public IReadOnlyList<MediaItemDTO> MediaItems
        {
            get { return _mediaItems; }
        }

        /// <summary>
        /// The remote keyboard's presses, in the order the recorder's screen got them.
        /// </summary>
        public IReadOnlyList<KeyPressedRequest> KeyPresses
        {
            get { return _keyPresses; }
        }

        /// <summary>
        /// The open case, the one that stills and videos go to.
        /// </summary>
        public CaseDTO CurrentCase
        {
            get { return _cases.FirstOrDefault(x => x.IsOpen); }
        }

        public CaseDTO FindCase(string caseId)
        {
            return _cases.FirstOrDefault(x => x.Id == caseId);
        }

        // general

        public AuthenticateResponse Authenticate(AuthenticateRequest request)
        {
            var response = new AuthenticateResponse { WasAuthenticationRequired = true };
            if (string.IsNullOrEmpty(request.Username) || string.IsNullOrEmpty(request.Password))
            {
                response.ErrorMessage = "The username and password are required.";
            }
            else if (!AreCredentials(request.Username, request.Password))
            {
                response.ErrorMessage = "The username or password is incorrect.";
            }
            else if (_settings.Username.Equals("admin", StringComparison.OrdinalIgnoreCase) && _settings.Password.Equals("admin", StringComparison.OrdinalIgnoreCase))
            {
                response.ErrorMessage = "YouMustConfigureANonDefaultPasswordForTheDefaultAdminAccount";
            }
            else
            {
                response.AuthenticationToken = NewId();
                _tokens.Add(response.AuthenticationToken);
            }
            return response;
        }

        public bool AreCredentials(string username, string password)
        {
            return string.Equals(username, _settings.Username, StringComparison.OrdinalIgnoreCase) && password == _settings.Password;
        }

        public bool IsToken(string token)
        {
            lock (this)
            {
                return !string.IsNullOrEmpty(token) && _tokens.Contains(token);
            }
        }

        public GetAvailableDrivesResponse GetAvailableDrives()
        {
            return new GetAvailableDrivesResponse { AllDrives = new List<string> { "C:\\", "D:\\" } };
        }

        /// <summary>
        /// The recorder is licensed for video over IP only.
        /// </summary>
        public GetModuleStatusResponse GetModuleStatus(GetModuleStatusRequest request)
        {
            return new GetModuleStatusResponse { ModuleType = request.ModuleType, IsActivated = request.ModuleType == ModuleTypeDTO.VideoOverIP };
        }

        public GetLiveStreamingStatusResponse GetLiveStreamingStatus()
        {
            return new GetLiveStreamingStatusResponse { IsActivated = GetModuleStatus(new GetModuleStatusRequest { ModuleType = ModuleTypeDTO.VideoOverIP }).IsActivated, IsEnabled = true };
        }

        // cases

        /// <summary>
        /// Newest: newest study date first; Latest: most recently created first.
        /// </summary>
        public GetAllCasesResponse GetAllCases(GetAllCasesRequest request)
        {
            var cases = Search(request.SearchText).Where(x => !(request.ExcludeOpen && x.IsOpen) && !(request.ExcludeClosed && !x.IsOpen));
            cases = request.SortBy == CasesSortByDTO.Latest ? cases.OrderByDescending(x => x.DateCreated) : cases.OrderByDescending(x => x.StudyDateSorted);
            return Page(new GetAllCasesResponse(), cases, request.PageIndex, request.PageSize);
        }

        /// <summary>
        /// Cases that were started and are closed now.
        /// </summary>
        public GetReviewCasesResponse GetReviewCases(GetReviewCasesRequest request)
        {
            var cases = Search(request.SearchText).Where(x => !x.IsOpen && x.LastStartedOn.HasValue).OrderByDescending(x => x.StudyDateSorted);
            return Page(new GetReviewCasesResponse(), cases, request.PageIndex, request.PageSize);
        }

        /// <summary>
        /// Cases entered but never started.
        /// </summary>
        public GetWorklistCasesResponse GetWorklistCases(GetWorklistCasesRequest request)
        {
            var cases = Search(request.SearchText).Where(x => !x.LastStartedOn.HasValue).OrderBy(x => x.StudyDateSorted);
            return Page(new GetWorklistCasesResponse(), cases, request.PageIndex, request.PageSize);
        }

        private IEnumerable<CaseDTO> Search(string searchText)
        {
            if (string.IsNullOrWhiteSpace(searchText))
            {
                return _cases;
            }
            return _cases.Where(x => new[] { x.FirstName, x.LastName, x.PatientId, x.AccessionNumber }.Any(v => v != null && v.IndexOf(searchText.Trim(), StringComparison.OrdinalIgnoreCase) >= 0));
        }

        /// <summary>
        /// A page size of 0 turns paging off.
        /// </summary>
        private static T Page<T>(T response, IEnumerable<CaseDTO> cases, int pageIndex, int pageSize) where T : GetAllCasesResponse
        {
            var all = cases.ToList();
            var size = pageSize <= 0 ? Math.Max(all.Count, 1) : pageSize;
            response.PageIndex = pageSize <= 0 ? 0 : pageIndex;
            response.PageSize = Math.Max(pageSize, 0);
            response.TotalCount = all.Count;
            response.TotalPages = (int)((all.Count + (long)size - 1) / size);
            response.Cases = all.Skip((int)Math.Min((long)response.PageIndex * size, all.Count)).Take(size).ToList();
            return response;
        }

        public BaseCaseResponse InsertCase(string performingPhysician, Dictionary<string, object> values)
        {
            var caseItem = new CaseDTO { Id = NewId(), Index = _lastCaseIndex + 1, DateCreated = DateTime.Now, UserId = _settings.Username };
            var error = Apply(caseItem, performingPhysician, values);
            if (error != null)
            {
                return new BaseCaseResponse { ErrorMessage = error };
            }
            _lastCaseIndex++;
            _cases.Add(caseItem);
            _sessions[caseItem.Id] = 0;
            return new BaseCaseResponse { CaseId = caseItem.Id };
        }

        public BaseCaseResponse UpdateCase(string caseId, string performingPhysician, Dictionary<string, object> values)
        {
            var caseItem = FindCase(caseId);
            if (caseItem == null)
            {
                return new BaseCaseResponse { CaseId = caseId, ErrorMessage = "The case could not be found." };
            }
            return new BaseCaseResponse { CaseId = caseId, ErrorMessage = Apply(caseItem, performingPhysician, values) };
        }

        /// <summary>
        /// Saves the case (a new one when no id is given) and makes it the open current case,
        /// closing the one open before.
        /// </summary>
        public BaseCaseResponse UpdateAndStartCase(UpdateAndStartCaseRequest request)
        {
            var response = string.IsNullOrEmpty(request.CaseId)
                ? InsertCase(request.PerformingPhysician, request.Values)
                : UpdateCase(request.CaseId, request.PerformingPhysician, request.Values);
            var caseItem = FindCase(response.CaseId);
            if (response.IsSuccessful && !caseItem.IsOpen)
            {
                CloseCase();
                caseItem.IsOpen = true;
                caseItem.LastStartedOn = DateTime.Now;
                _sessions[caseItem.Id]++;
            }
            return response;
        }

        /// <summary>
        /// Closes the current case, ending any recording into it.
        /// </summary>
        public CloseCaseResponse CloseCase()
        {
            var caseItem = CurrentCase;
            if (caseItem == null)
            {
                return new CloseCaseResponse { WasCaseClosed = false };
            }
            foreach (var channel in _recordings.Keys.ToList())
            {
                StopRecording(channel);
            }
            caseItem.IsOpen = false;
            caseItem.LastClosedOn = DateTime.Now;
            return new CloseCaseResponse { WasCaseClosed = true };
        }

        public DeleteCaseResponse DeleteCase(string caseId)
        {
            var caseItem = FindCase(caseId);
            if (caseItem == null)
            {
                return new DeleteCaseResponse { ErrorMessage = "The case could not be found." };
            }
            if (caseItem.IsOpen)
            {
                return new DeleteCaseResponse { ErrorMessage = "The open case can't be deleted; close it first." };
            }
            _cases.Remove(caseItem);
            _mediaItems.RemoveAll(x => x.CaseId == caseId);
            return new DeleteCaseResponse { WasCaseDeleted = true };
        }

        public GetCaseForEditResponse GetCaseForEdit(string caseId)
        {
            var caseItem = FindCase(caseId);
            if (caseItem == null)
            {
                return new GetCaseForEditResponse { CaseId = caseId, ErrorMessage = "The case could not be found." };
            }
            var response = new GetCaseForEditResponse { CaseId = caseId, PerformingPhysicianId = caseItem.PerformaingPhysicianId };
            foreach (var field in PatientFields)
            {
                object value;
                var property = typeof(CaseDTO).GetProperty(field.Name);
                response.Values.Add(new EditingPatientFieldModel(field)
                {
                    DisplayOrder = field.DisplayOrder,
                    Value = property != null ? property.GetValue(caseItem) : caseItem.UserDefined.TryGetValue(field.Name, out value) ? value : null
                });
            }
            return response;
        }

        /// <summary>
        /// Values are keyed by patient field name. A field named as a CaseDTO property sets that
        /// property; the others go to UserDefined. Nothing changes when a value is missing or wrong.
        /// </summary>
        private string Apply(CaseDTO caseItem, string performingPhysician, Dictionary<string, object> values)
        {
            values = values ?? new Dictionary<string, object>();
            var read = new Dictionary<string, object>();
            foreach (var field in PatientFields)
            {
                object value;
                values.TryGetValue(field.Name, out value);
                try
                {
                    read[field.Name] = ToFieldValue(field, value);
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
                {
                    return "The value of " + field.DisplayName + " is not valid.";
                }
                if (field.IsRequired && string.IsNullOrWhiteSpace(Convert.ToString(read[field.Name], CultureInfo.InvariantCulture)))
                {
                    return field.DisplayName + " is required.";
                }
            }
            foreach (var value in values.Where(x => !read.ContainsKey(x.Key)))
            {
                caseItem.UserDefined[value.Key] = value.Value;
            }
            foreach (var value in read)
            {
                var property = typeof(CaseDTO).GetProperty(value.Key);
                if (property != null)
                {
                    property.SetValue(caseItem, value.Value);
                }
                else
                {
                    caseItem.UserDefined[value.Key] = value.Value;
                }
            }
            var physician = Physicians.FirstOrDefault(x => x.Id == performingPhysician);
            caseItem.PerformaingPhysicianId = physician?.Id;
            caseItem.PerformingPhysician = physician?.FullName;
            return null;
        }

        private static object ToFieldValue(PatientFieldDTO field, object value)
        {
            if (value == null || value as string == "")
            {
                return field.DataType == PatientFieldDateTypeEnumDTO.Boolean ? (object)false : null;
            }
            switch (field.DataType)
            {
                case PatientFieldDateTypeEnumDTO.Date:
                    return (value is DateTime ? (DateTime)value : DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture)).Date;
                case PatientFieldDateTypeEnumDTO.DateTime:
                    return value is DateTime ? (DateTime)value : DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture);
                case PatientFieldDateTypeEnumDTO.Integer:
                    return Convert.ToInt32(value, CultureInfo.InvariantCulture);
                case PatientFieldDateTypeEnumDTO.Boolean:
                    return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                case PatientFieldDateTypeEnumDTO.Option:
                    if (!field.Options.ContainsKey(value.ToString()))
                    {
                        throw new FormatException();
                    }
                    return value.ToString();
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        // patient fields, physicians, annotations

        /// <summary>
        /// Native fields, stored in the case's own properties, are left out unless asked for.
        /// </summary>
        public GetPatientFieldsResponse GetPatientFields(GetPatientFieldsRequest request)
        {
            return new GetPatientFieldsResponse { PatientFields = PatientFields.Where(x => request.IncludeNative || typeof(CaseDTO).GetProperty(x.Name) == null).ToList() };
        }

        /// <summary>
        /// Shared annotations and those of the physician asked for (all when none is named),
        /// filtered by text.
        /// </summary>
        public GetAnnotationsResponse GetAnnotations(GetAnnotationsRequest request)
        {
            return new GetAnnotationsResponse
            {
                Annotations = Annotations
                    .Where(x => string.IsNullOrEmpty(request.ForPhysicianId) || x.IsShared || x.PhysicianId == request.ForPhysicianId)
                    .Where(x => string.IsNullOrEmpty(request.FilterText) || x.Text.IndexOf(request.FilterText, StringComparison.OrdinalIgnoreCase) >= 0)
                    .ToList()
            };
        }

        // media

        public GetMediaItemsForCaseResponse GetMediaItemsForCase(GetMediaItemsForCaseRequest request)
        {
            return new GetMediaItemsForCaseResponse { MediaItems = _mediaItems.Where(x => x.CaseId == request.ForCaseId && (request.MediaType == null || x.MediaType == request.MediaType)).OrderBy(x => x.Index).ToList() };
        }

        public DeleteMediaItemResponse DeleteMediaItems(List<string> mediaItemIds)
        {
            var deleted = _mediaItems.Where(x => mediaItemIds.Contains(x.Id)).ToList();
            foreach (var mediaItem in deleted)
            {
                _mediaItems.Remove(mediaItem);
                Count(FindCase(mediaItem.CaseId));
            }
            return new DeleteMediaItemResponse { ErrorMessage = deleted.Count < mediaItemIds.Distinct().Count() ? "Some media items could not be found." : null };
        }

        /// <summary>
        /// The newest media items made within the last MinutesAgo minutes, with their cases.
        /// </summary>
        public RecentMediaItemsResponse GetRecentMediaItems(RecentMediaItemsRequest request)
        {
            var since = DateTime.Now.AddMinutes(-request.MinutesAgo);
            var response = new RecentMediaItemsResponse();
            response.MediaItems = _mediaItems
                .Where(x => x.DateCreated >= since && (request.MediaType == null || x.MediaType == request.MediaType))
                .OrderByDescending(x => x.DateCreated)
                .Take(Math.Max(request.MaximumNumber, 0))
                .ToList();
            response.Cases = _cases.Where(x => response.MediaItems.Any(m => m.CaseId == x.Id)).ToList();
            return response;
        }

        public static byte[] GetBytes(MediaItemDTO mediaItem, bool thumbnail, out string extension)
        {
            extension = thumbnail || mediaItem.MediaType == MediaTypeEnumDTO.Image ? ".jpg" : ".mp4";
            return thumbnail ? _thumbnail : mediaItem.MediaType == MediaTypeEnumDTO.Image ? _still : _video;
        }

        private MediaItemDTO AddMediaItem(CaseDTO caseItem, MediaTypeEnumDTO mediaType)
        {
            var id = NewId();
            var mediaItem = new MediaItemDTO
            {
                Id = id,
                MediaType = mediaType,
                CaseId = caseItem.Id,
                FilePath = "D:\\Media\\" + caseItem.Id + "\\" + id + (mediaType == MediaTypeEnumDTO.Image ? ".jpg" : ".mp4"),
                DateCreated = DateTime.Now,
                Index = _mediaItems.Where(x => x.CaseId == caseItem.Id).Select(x => x.Index).DefaultIfEmpty(0).Max() + 1,
                SessionNumber = _sessions[caseItem.Id]
            };
            string extension;
            mediaItem.MediaFileSize = GetBytes(mediaItem, false, out extension).Length;
            _mediaItems.Add(mediaItem);
            Count(caseItem);
            return mediaItem;
        }

        private void Count(CaseDTO caseItem)
        {
            caseItem.NumberOfStills = _mediaItems.Count(x => x.CaseId == caseItem.Id && x.MediaType == MediaTypeEnumDTO.Image);
            caseItem.NumberOfVideos = _mediaItems.Count(x => x.CaseId == caseItem.Id && x.MediaType == MediaTypeEnumDTO.Video);
        }

        // recording device

        public bool IsRecording(int channelNumber)
        {
            return _recordings.ContainsKey(channelNumber);
        }

        public void StartRecording(int channelNumber)
        {
            if (IsRecording(channelNumber))
            {
                return;
            }
            _recordings[channelNumber] = OpenCase().Id;
        }

        /// <summary>
        /// A stop adds the recorded video to the case it was recorded into.
        /// </summary>
        public void StopRecording(int channelNumber)
        {
            string caseId;
            if (!_recordings.TryGetValue(channelNumber, out caseId))
            {
                return;
            }
            _recordings.Remove(channelNumber);
            AddMediaItem(FindCase(caseId), MediaTypeEnumDTO.Video);
        }

        public void ToggleRecording(int channelNumber)
        {
            if (IsRecording(channelNumber))
            {
                StopRecording(channelNumber);
            }
            else
            {
                StartRecording(channelNumber);
            }
        }

        public void CaptureStill(int channelNumber)
        {
            AddMediaItem(OpenCase(), MediaTypeEnumDTO.Image);
        }

        private CaseDTO OpenCase()
        {
            var caseItem = CurrentCase;
            if (caseItem == null)
            {
                throw new InvalidOperationException("There is no open case.");
            }
            return caseItem;
        }

        /// <summary>
        /// The remote keyboard: the capture key takes a still and the record key starts or stops a
        /// recording, both on channel 0; the other keys only move the recorder's own screen.
        /// </summary>
        public ValidatingResponse KeyPressed(KeyPressedRequest request)
        {
            var response = new ValidatingResponse();
            _keyPresses.Add(request);
            try
            {
                if (request.KeyType == KeyPressedRequest.KeyTypeEnum.StillCapture)
                {
                    CaptureStill(0);
                }
                else if (request.KeyType == KeyPressedRequest.KeyTypeEnum.Record)
                {
                    ToggleRecording(0);
                }
            }
            catch (InvalidOperationException e)
            {
                response.ErrorMessage = e.Message;
            }
            return response;
        }

        private static PatientFieldDTO Field(string name, string displayName, PatientFieldDateTypeEnumDTO dataType, bool isRequired = false)
        {
            return new PatientFieldDTO { Id = NewId(), Name = name, DisplayName = displayName, DataType = dataType, IsRequired = isRequired };
        }

        private static string NewId()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// A baseline greyscale JPEG of the given size, every 8x8 block mid-grey: one Huffman code
        /// each for "no DC change" and "end of block", so a block is two zero bits.
        /// </summary>
        private static byte[] BlankJpeg(int width, int height)
        {
            var bits = ((width + 7) / 8) * ((height + 7) / 8) * 2;
            var scan = new byte[(bits + 7) / 8];
            if (bits % 8 != 0)
            {
                scan[scan.Length - 1] = (byte)(0xFF >> (bits % 8));
            }
            var bytes = new List<byte> { 0xFF, 0xD8, 0xFF, 0xDB, 0, 67, 0 };
            bytes.AddRange(Enumerable.Repeat((byte)1, 64));
            bytes.AddRange(new byte[] { 0xFF, 0xC0, 0, 11, 8, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width, 1, 1, 0x11, 0 });
            foreach (var tableClass in new byte[] { 0x00, 0x10 })
            {
                bytes.AddRange(new byte[] { 0xFF, 0xC4, 0, 20, tableClass, 1 });
                bytes.AddRange(new byte[16]);
            }
            bytes.AddRange(new byte[] { 0xFF, 0xDA, 0, 8, 1, 1, 0, 0, 63, 0 });
            bytes.AddRange(scan);
            bytes.AddRange(new byte[] { 0xFF, 0xD9 });
            return bytes.ToArray();
        }
    }
}
