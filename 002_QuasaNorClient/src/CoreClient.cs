/*
 * Wraps the device service's core HTTP API in callback-style calls. Each public method builds a
 * request DTO and hands it to the inherited PerformAsync with a path, HttpMethod.Post and the
 * expected response type, then returns that call's Task. Results reach the caller through the
 * success delegate, cast with as to the specific response type; failures reach it through the
 * error delegate, and a few methods pull a list property out of the response before passing it on.
 * Most paths are relative, while overloads that take a base address or URL prefix it themselves,
 * and one of them attaches credential headers depending on the core endpoint's reported version. A
 * static helper class builds media file and thumbnail URLs either from a base URL or from the core
 * endpoint in a ServiceInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using QuasaNor.Api;
using QuasaNor.Api.Domain;
using QuasaNor.Api.Network;
using QuasaNor.Api.Requests.Core.Cases;
using QuasaNor.Api.Requests.Core.General;
using QuasaNor.Api.Requests.Core.Licensing;
using QuasaNor.Api.Requests.Core.Media;
using QuasaNor.Api.Requests.Core.PatientFields;
using QuasaNor.Api.Requests.Core.Physicians;

namespace QuasaNor.Client
{
    /// <summary>
    /// Every call in this class posts, even read-only ones such as the version or case lookups. New
    /// endpoints follow the same shape: a request type, a path and a response type wired into
    /// PerformAsync. Most members are virtual so a subclass can replace individual calls, but
    /// GetLiveStreamingStatus and GetModuleStatus are not.
    /// </summary>
    public class CoreClient : ClientBase
    {
        // attributes

        private readonly INetworkService _networkService = null;
        private readonly IJsonSerializer _jsonSerializer = null;

        // constructors

        public CoreClient(INetworkService networkService, IJsonSerializer jsonSerializer)
         : base(networkService, jsonSerializer)
        {
            _networkService = networkService;
            _jsonSerializer = jsonSerializer;
        }

        // service status calls

        public virtual Task GetVersion(Action<GetVersionResponse> success, Action<Exception> error, CancellationToken? token = null)
        {
            // Only this call checks IsAvailable. It throws synchronously to the caller instead of
            // going through the error callback, so callers must catch the exception around the
            // call itself rather than in error.
            if (!IsAvailable)
            {
                throw new InvalidOperationException("You aren't connecting to a device.");
            }

            // string.Format with no arguments returns the path unchanged, here and in the other
            // calls, so this is simply "/version". The optional token is forwarded to
            // PerformAsync.
            return PerformAsync(
                string.Format("/version"), HttpMethod.Post, new GetVersionRequest(),
                typeof(GetVersionResponse),
                delegate (object o)
                {
                    // as yields null when the deserialized object is not a GetVersionResponse, so
                    // success can receive null. The same holds for every typed callback below.
                    success?.Invoke(o as GetVersionResponse);
                },
                delegate (Exception exception)
                {
                    error?.Invoke(exception);
                }, token);
        }

        // Authentication calls

        public virtual Task Authenticate(string username, string password, Action<AuthenticateResponse> success, Action<Exception> error)
        {
            // Credentials travel in the request body. The error delegate is passed straight
            // through instead of being wrapped, so PerformAsync gets exactly what the caller gave,
            // including null.
            return PerformAsync(
                string.Format("/authenticate"), HttpMethod.Post, new AuthenticateRequest { Username = username, Password = password },
                typeof(AuthenticateResponse),
                delegate (object o)
                {
                    success?.Invoke(o as AuthenticateResponse);
                },
                error);
        }

        public virtual Task Authenticate(string baseAddress, string username, string password, Action<AuthenticateResponse> success, Action<Exception> error)
        {
            return PerformAsync(
                string.Format("{0}/authenticate", baseAddress), HttpMethod.Post, new AuthenticateRequest { Username = username, Password = password },
                typeof(AuthenticateResponse),
                delegate (object o)
                {
                    success?.Invoke(o as AuthenticateResponse);
                },
                error);
        }

        // general calls

        public virtual Task GetAvailableDrives(Action<List<string>> success, Action<Exception> error)
        {
            // Success receives only the AllDrives list, not the whole response. This relies on the
            // payload being a GetAvailableDrivesResponse, because the cast result is dereferenced
            // without a check.
            return PerformAsync(
                "/drives", HttpMethod.Post, new GetAvailableDrivesRequest(),
                typeof(GetAvailableDrivesResponse),
                delegate (object o)
                {
                    success?.Invoke((o as GetAvailableDrivesResponse).AllDrives);
                },
                delegate (Exception exception)
                {
                    error?.Invoke(exception);
                });
        }

        /// <summary>
        /// Uses the PerformAsync overload whose delegates also receive the HttpResponseMessage.
        /// That message is discarded, so callers see only the typed response or the exception.
        /// </summary>
        public Task GetLiveStreamingStatus(Action<GetLiveStreamingStatusResponse> success, Action<Exception> error)
        {
            return PerformAsync("/modules/livestreamstatus", HttpMethod.Post, new GetLiveStreamingStatusRequest(),
                typeof(GetLiveStreamingStatusResponse),
                delegate(object o, HttpResponseMessage r)
                {
                    success?.Invoke(o as GetLiveStreamingStatusResponse);
                },
                delegate(Exception e, HttpResponseMessage r)
                {
                    error?.Invoke(e);
                });
        }

        // cases calls

        public virtual Task GetAllCases(Action<GetAllCasesResponse> success, Action<Exception> error, string searchText = null, CasesSortByDTO sortBy = CasesSortByDTO.Newest, bool excludeOpen = false, bool excludeClosed = false, int pageIndex = 0, int pageSize = int.MaxValue)
        {
            // The default pageSize of int.MaxValue, with pageIndex 0, asks for every matching case
            // in one page.
            return PerformAsync(
                string.Format("/cases/all"), HttpMethod.Post, new GetAllCasesRequest {
                    SearchText = searchText,
                    PageIndex = pageIndex,
                    PageSize = pageSize,
                    ExcludeClosed = excludeClosed,
                    ExcludeOpen = excludeOpen,
                    SortBy = sortBy
                },
                typeof(GetAllCasesResponse),
                delegate (object o)
                {
                    // searchText, both exclude flags and sortBy are sent exactly as given. By
                    // default the sort is Newest and neither open nor closed cases are excluded.
                    success?.Invoke(o as GetAllCasesResponse);
                },
                delegate (Exception exception)
                {
                    error?.Invoke(exception);
                });
        }

        /// <summary>
        /// Same paging defaults as GetAllCases, pageIndex 0 and pageSize int.MaxValue, but with no
        /// sort or open/closed filters. The worklist call below has the identical shape on another
        /// path.
        /// </summary>
        public virtual Task GetReviewCases(Action<GetReviewCasesResponse> success, Action<Exception> error, string searchText = null, int pageIndex = 0, int pageSize = int.MaxValue)
        {
            return PerformAsync(
                string.Format("/cases/review"), HttpMethod.Post, new GetReviewCasesRequest
                {
                    SearchText = searchText,
                    PageIndex = pageIndex,
                    PageSize = pageSize
                },
                typeof(GetReviewCasesResponse),
                delegate (object o)
                {
                    success?.Invoke(o as GetReviewCasesResponse);
                },
                delegate (Exception exception)
                {
                    error?.Invoke(exception);
                });
        }

        public virtual Task GetWorklistCases(Action<GetWorklistCasesResponse> success, Action<Exception> error, string searchText = null, int pageIndex = 0, int pageSize = int.MaxValue)
        {
            return PerformAsync(
                string.Format("/cases/worklist"), HttpMethod.Post, new GetWorklistCasesRequest()
                {
                    SearchText = searchText,
                    PageIndex = pageIndex,
                    PageSize = pageSize
                },
                typeof(GetWorklistCasesResponse),
                delegate (object o)
                {
                    success?.Invoke(o as GetWorklistCasesResponse);
                },
                delegate (Exception exception)
                {
                    error?.Invoke(exception);
                });
        }

        /// <summary>
        /// InsertCase, UpdateCase and UpdateAndStartCase all send the performing physician and a
        /// field dictionary and expect a BaseCaseResponse. They differ only in path and in whether
        /// a CaseId is included, which insert omits.
        /// </summary>
        public virtual Task InsertCase(string performingPhysician, Dictionary<string, object> values, Action<BaseCaseResponse> success, Action<Exception> error)
        {
            return PerformAsync(
                string.Format("/cases/insert"), HttpMethod.Post, new InsertCaseRequest
                {
                    PerformingPhysician = performingPhysician,
                    Values = values
                },
                typeof(BaseCaseResponse),
                delegate (object o)
                {
                    success?.Invoke(o as BaseCaseResponse);
                },
                delegate (Exception exception)
                {
                    error?.Invoke(exception);
                });
        }

        public virtual Task UpdateCase(string caseId, string performingPhysician, Dictionary<string, object> values, Action<BaseCaseResponse> success, Action<Exception> error)
        {
            return PerformAsync(
                string.Format("/cases/update"), HttpMethod.Post, new UpdateCaseRequest
                {
                    CaseId = caseId,
                    PerformingPhysician = performingPhysician,
                    Values = values
                },
                typeof(BaseCaseResponse),
                delegate (object o)
                {
                    success?.Invoke(o as BaseCaseResponse);
                },
                delegate (Exception exception)
                {
                    error?.Invoke(exception);
                });
        }

        /// <summary>
        /// Same body as UpdateCase, posted to /cases/updatestart instead of /cases/update.
        /// </summary>
        public virtual Task UpdateAndStartCase(string caseId, string performingPhysician, Dictionary<string, object> values, Action<BaseCaseResponse> success, Action<Exception> error)
        {
            return PerformAsync(
                string.Format("/cases/updatestart"), HttpMethod.Post, new UpdateAndStartCaseRequest
                {
                    CaseId = caseId,
                    PerformingPhysician = performingPhysician,
                    Values = values
                },
                typeof(BaseCaseResponse),
                delegate (object o)
                {
                    success?.Invoke(o as BaseCaseResponse);
                },
                delegate (Exception exception)
                {
                    error?.Invoke(exception);
                });
        }

        /// <summary>
        /// The request carries no case id, so which case gets closed is decided by the service
        /// alone.
        /// </summary>
        public virtual Task CloseCase(Action<CloseCaseResponse> success, Action<Exception> error)
        {
            return PerformAsync(
                string.Format("/cases/close"), HttpMethod.Post, new CloseCaseRequest(),
                typeof(CloseCaseResponse),
                delegate (object o)
                {
                    success?.Invoke(o as CloseCaseResponse);
                },
                delegate (Exception exception)
                {
                    error?.Invoke(exception);
                });
        }

        /// <summary>
        /// Relative-path form with no cancellation. The overload below prefixes a base URL and
        /// requires a token.
        /// </summary>
        public virtual Task GetCurrentCase(Action<GetCurrentCaseResponse> success, Action<Exception> error)
        {
            return PerformAsync(
                string.Format("/cases/current"), HttpMethod.Post, new GetCurrentCaseRequest(),
                typeof(GetCurrentCaseResponse),
                delegate (object o)
                {
                    success?.Invoke(o as GetCurrentCaseResponse);
                },
                delegate (Exception exception)
                {
                    error?.Invoke(exception);
                });
        }

        /// <summary>
        /// baseUrl is prefixed verbatim, as in the other base-address overloads, and the token here
        /// is a plain CancellationToken rather than an optional nullable one.
        /// </summary>
        public virtual Task GetCurrentCase(string baseUrl, Action<GetCurrentCaseResponse> success, Action<Exception> error, CancellationToken token)
        {
            return PerformAsync(
                string.Format("{0}/cases/current", baseUrl), HttpMethod.Post, new GetCurrentCaseRequest(),
                typeof(GetCurrentCaseResponse),
                delegate (object o)
                {
                    success?.Invoke(o as GetCurrentCaseResponse);
                },
                delegate (Exception exception)
                {
                    error?.Invoke(exception);
                }, token);
        }

        /// <summary>
        /// Identifies the case by id alone and passes the DeleteCaseResponse on untouched.
        /// </summary>
        public virtual Task DeleteCase(string caseId, Action<DeleteCaseResponse> success, Action<Exception> error)
        {
            return PerformAsync(
                string.Format("/cases/delete"), HttpMethod.Post, new DeleteCaseRequest { CaseId = caseId },
                typeof(DeleteCaseResponse),
                delegate (object o)
                {
                    success?.Invoke(o as DeleteCaseResponse);
                },
                delegate (Exception exception)
                {
                    error?.Invoke(exception);
                });
        }

        /// <summary>
        /// The nullable cancellationToken is forwarded under PerformAsync's parameter name token.
        /// The HttpResponseMessage given to both delegates is dropped.
        /// </summary>
        public virtual Task GetCaseById(string caseId, Action<GetCaseByIdResponse> success, Action<Exception> error,  CancellationToken? cancellationToken = null)
        {
            return PerformAsync(
                string.Format("/cases/get"), HttpMethod.Post, new GetCaseByIdRequest { CaseId = caseId },
                typeof(GetCaseByIdResponse),
                delegate (object o, HttpResponseMessage r)
                {
                    success?.Invoke(o as GetCaseByIdResponse);
                },
                delegate (Exception exception, HttpResponseMessage r)
                {
                    error?.Invoke(exception);
                },
                token: cancellationToken);
        }

        /// <summary>
        /// Sends the same case-id request as GetCaseById, but to /cases/getforedit and typed as
        /// GetCaseForEditResponse.
        /// </summary>
        public virtual Task GetCaseForEdit(string caseId, Action<GetCaseForEditResponse> success, Action<Exception> error)
        {
            return PerformAsync(
                string.Format("/cases/getforedit"), HttpMethod.Post, new GetCaseForEditRequest { CaseId = caseId },
                typeof(GetCaseForEditResponse),
                delegate (object o)
                {
                    success?.Invoke(o as GetCaseForEditResponse);
                },
                delegate (Exception exception)
                {
                    error?.Invoke(exception);
                });
        }

        // media calls

        public virtual Task GetMediaItemsForCase(string caseId, MediaTypeEnumDTO? mediaType, Action<List<MediaItemDTO>> success, Action<Exception> error, CancellationToken? cancellationToken = null)
        {
            // mediaType is nullable and sent unchanged in the request. Success gets only the
            // MediaItems list, which relies on the payload being a GetMediaItemsForCaseResponse.
            return PerformAsync(
                string.Format("/media/forcase"), HttpMethod.Post, new GetMediaItemsForCaseRequest { ForCaseId = caseId, MediaType = mediaType },
                typeof(GetMediaItemsForCaseResponse),
                delegate (object o, HttpResponseMessage r)
                {
                    success?.Invoke((o as GetMediaItemsForCaseResponse).MediaItems);
                },
                delegate (Exception exception, HttpResponseMessage r)
                {
                    error?.Invoke(exception);
                }, token: cancellationToken);
        }

        /// <summary>
        /// Same request as the overload above, but the path is prefixed verbatim with baseUrl so a
        /// different service can be queried.
        /// </summary>
        public virtual Task GetMediaItemsForCase(string baseUrl, string caseId, MediaTypeEnumDTO? mediaType, Action<List<MediaItemDTO>> success, Action<Exception> error, CancellationToken? cancellationToken = null)
        {
            return PerformAsync(
                string.Format("{0}/media/forcase", baseUrl), HttpMethod.Post, new GetMediaItemsForCaseRequest { ForCaseId = caseId, MediaType = mediaType },
                typeof(GetMediaItemsForCaseResponse),
                delegate (object o, HttpResponseMessage r)
                {
                    success?.Invoke((o as GetMediaItemsForCaseResponse).MediaItems);
                },
                delegate (Exception exception, HttpResponseMessage r)
                {
                    error?.Invoke(exception);
                }, token: cancellationToken);
        }

        public virtual Task DeleteMediaItem(string mediaItemId, Action<DeleteMediaItemResponse> success, Action<Exception> error)
        {
            // A single id is wrapped in a one-element list, so both delete calls share one
            // endpoint and one response type.
            return DeleteMediaItems(new List<string> { mediaItemId }, success, error);
        }

        public virtual Task DeleteMediaItems(List<string> mediaItemIds, Action<DeleteMediaItemResponse> success, Action<Exception> error)
        {
            var request = new DeleteMediaItemRequest();
            // MediaItemIds is not assigned here, so it must already exist once the request is
            // constructed. List.AddRange throws ArgumentNullException synchronously when
            // mediaItemIds is null, before any request is sent.
            request.MediaItemIds.AddRange(mediaItemIds);

            return PerformAsync(
                string.Format("/media/delete"), HttpMethod.Post, request,
                typeof(DeleteMediaItemResponse),
                delegate (object o)
                {
                    success?.Invoke(o as DeleteMediaItemResponse);
                },
                delegate (Exception exception)
                {
                    error?.Invoke(exception);
                });
        }

        public virtual Task GetRecentMediaItems(string baseUrl, long minutesAgo, MediaTypeEnumDTO? mediaType, int maximum, Action<RecentMediaItemsResponse, HttpResponseMessage> success, Action<Exception, HttpResponseMessage> error, CancellationToken token, string username, string password, ServiceInfo serviceInfo)
        {
            // minutesAgo and maximum become MinutesAgo and MaximumNumber on the request. mediaType
            // may be null and is sent as is.
            var request = new RecentMediaItemsRequest();
            request.MinutesAgo = minutesAgo;
            request.MaximumNumber = maximum;
            request.MediaType = mediaType;

            // Stays null for services below 2.0.0, in which case no extra headers are passed to
            // PerformAsync.
            List<KeyValuePair<string, string>> headers = null;
            // Username and Password headers are added only when the ServiceInfo's core endpoint
            // reports 2.0.0 or later. First throws InvalidOperationException if no endpoint is
            // named core, and Version.Parse throws on an unparseable string. Version ranks a
            // missing build part below 0, so "2.1" and "2.0.0" qualify, while a two-part "2.0"
            // compares below 2.0.0 and sends no headers.
            if (Version.Parse(serviceInfo.Endpoints.First(x => x.Name == "core").Version) >= new Version(2, 0, 0))
            {
                headers = new List<KeyValuePair<string, string>>() {
                    new KeyValuePair<string, string>("Username", username),
                    new KeyValuePair<string, string>("Password", password)
                };
            }

            // Both delegates forward the HttpResponseMessage to the caller, so the raw response
            // can be inspected alongside the typed result or the exception.
            return PerformAsync(
                string.Format("{0}/media/recent", baseUrl), HttpMethod.Post, request,
                typeof(RecentMediaItemsResponse),
                delegate (object o, HttpResponseMessage r)
                {
                    success?.Invoke(o as RecentMediaItemsResponse, r);
                },
                delegate (Exception e, HttpResponseMessage r)
                {
                    error?.Invoke(e, r);
                }, token, additionalHeaders: headers);
        }

        /// <summary>
        /// Relative-path variant with no version check, no credential headers and no cancellation
        /// token.
        /// </summary>
        public virtual Task GetRecentMediaItems(long minutesAgo, MediaTypeEnumDTO? mediaType, int maximum, Action<RecentMediaItemsResponse, HttpResponseMessage> success, Action<Exception, HttpResponseMessage> error)
        {
            var request = new RecentMediaItemsRequest();
            request.MinutesAgo = minutesAgo;
            request.MaximumNumber = maximum;
            request.MediaType = mediaType;

            return PerformAsync(
                "/media/recent", HttpMethod.Post, request,
                typeof(RecentMediaItemsResponse),
                delegate (object o, HttpResponseMessage r)
                {
                    success?.Invoke(o as RecentMediaItemsResponse, r);
                },
                delegate (Exception e, HttpResponseMessage r)
                {
                    error?.Invoke(e, r);
                });
        }

        public virtual string GetMediaItemFileUrl(string mediaItemId)
        {
            // Hands this client's BaseUrl to the static helper, so the result is BaseUrl followed
            // by "/media/file/" and the id.
            return CoreClientExtensions.GetMediaItemFileUrl(this.BaseUrl, mediaItemId);
        }

        public virtual string GetMediaItemThumbnailUrl(string mediaItemId)
        {
            // Same as the file URL above, but built on the thumbnail path.
            return CoreClientExtensions.GetMediaItemThumbnailUrl(this.BaseUrl, mediaItemId);
        }

        // patient fields calls

        public virtual Task GetPatientFields(Action<List<PatientFieldDTO>> success, Action<Exception> error, string forPhysician = null, bool includeNative = false)
        {
            // forPhysician maps to PhysicianId and may stay null. Success receives just the
            // PatientFields list, relying on the payload type in the same way.
            return PerformAsync(
                string.Format("/fields/get"), HttpMethod.Post, new GetPatientFieldsRequest
                {
                    PhysicianId = forPhysician,
                    IncludeNative = includeNative
                }, typeof(GetPatientFieldsResponse),
                delegate (object o)
                {
                    success?.Invoke((o as GetPatientFieldsResponse).PatientFields);
                },
                delegate (Exception exception)
                {
                    error?.Invoke(exception);
                });
        }

        // physician calls

        public virtual Task GetAllPhysicians(Action<GetAllPhysiciansResponse> success, Action<Exception> error)
        {
            return PerformAsync(
                string.Format("/physicians/all"), HttpMethod.Post, new GetAllPhysiciansRequest(),
                typeof(GetAllPhysiciansResponse),
                delegate (object o)
                {
                    success?.Invoke(o as GetAllPhysiciansResponse);
                },
                delegate (Exception exception)
                {
                    error?.Invoke(exception);
                });
        }

        public virtual Task GetPhysicianById(string physicianId, Action<GetPhysicianByIdResponse> success, Action<Exception> error)
        {
            // physicianId is the only request field, and the whole GetPhysicianByIdResponse is
            // passed on.
            return PerformAsync(
                string.Format("/physicians/get"), HttpMethod.Post, new GetPhysicianByIdRequest { PhysicianId = physicianId },
                typeof(GetPhysicianByIdResponse),
                delegate (object o)
                {
                    success?.Invoke(o as GetPhysicianByIdResponse);
                },
                delegate (Exception exception)
                {
                    error?.Invoke(exception);
                });
        }

        public virtual Task GetAnnotations(string forPhysicianId, string filterText, Action<List<AnnotationDTO>> success, Action<Exception> error)
        {

            // forPhysicianId and filterText go into the request unchanged. Success gets only the
            // Annotations list, with the same reliance on the payload type as the other
            // list-returning calls.
            return PerformAsync(
                string.Format("/physicians/annotations"), HttpMethod.Post, new GetAnnotationsRequest()
                {
                    ForPhysicianId = forPhysicianId,
                    FilterText = filterText
                },
                typeof(GetAnnotationsResponse),
                delegate (object o)
                {
                    success?.Invoke((o as GetAnnotationsResponse).Annotations);
                },
                delegate (Exception exception)
                {
                    error?.Invoke(exception);
                });

        }

        /// <summary>
        /// Returns "core", the same endpoint name that the version check and the URL helpers look
        /// up in ServiceInfo.Endpoints.
        /// </summary>
        public override string ServiceName 
        {
            get
            {
                return "core";
            }
        }

        public Task GetModuleStatus(ModuleTypeDTO moduleType, Action<GetModuleStatusResponse> success, Action<Exception> error)
        {
            // The module type is the only request field. The HttpResponseMessage passed to both
            // delegates is dropped, leaving callers with the typed status or the exception.
            return PerformAsync(string.Format("/modules/status"), HttpMethod.Post, new GetModuleStatusRequest()
            {
                ModuleType = moduleType
            }, typeof(GetModuleStatusResponse), delegate(object o, HttpResponseMessage r)
            {
                success?.Invoke(o as GetModuleStatusResponse);
            },
            delegate(Exception e, HttpResponseMessage r)
            {
                error?.Invoke(e);
            });
        }
    }

    /// <summary>
    /// The ServiceInfo overloads turn the core endpoint into a base URL and defer to the string
    /// overloads, which append a path template.
    /// </summary>
    public static class CoreClientExtensions
    {
        public static string GetMediaItemFileUrl(this ServiceInfo serviceInfo, string mediaItemId)
        {
            var protocol = serviceInfo.Endpoints.First(x => x.Name == "core").SupportsHttps ? "https://" : "http://";
            var endpoint = string.Format("{0}{1}:{2}", protocol, serviceInfo.IPAddress, serviceInfo.Endpoints.First(x => x.Name == "core").Port);
            return GetMediaItemFileUrl(endpoint, mediaItemId);
        }

        public static string GetMediaItemFileUrl(string baseUrl, string mediaItemId)
        {
            // Replace runs on the template before the concatenation, so baseUrl itself is never
            // rewritten, and id "abc" yields baseUrl + "/media/file/abc". The id is inserted
            // without URL encoding, and a null id makes Replace remove the placeholder, leaving a
            // trailing "/media/file/".
            return baseUrl + "/media/file/{MediaItemId}".Replace("{MediaItemId}", mediaItemId);
        }

        public static string GetMediaItemThumbnailUrl(this ServiceInfo serviceInfo, string mediaItemId)
        {
            // Same endpoint derivation as the file URL helper above, with the same exception when
            // no core endpoint exists.
            var protocol = serviceInfo.Endpoints.First(x => x.Name == "core").SupportsHttps ? "https://" : "http://";
            var endpoint = string.Format("{0}{1}:{2}", protocol, serviceInfo.IPAddress, serviceInfo.Endpoints.First(x => x.Name == "core").Port);
            return GetMediaItemThumbnailUrl(endpoint, mediaItemId);
        }

        public static string GetMediaItemThumbnailUrl(string baseUrl, string mediaItemId)
        {
            // Same template substitution as the file URL, on the thumbnail path, with the same
            // handling of unencoded and null ids.
            return baseUrl + "/media/thumbnail/{MediaItemId}".Replace("{MediaItemId}", mediaItemId);
        }
    }
}
