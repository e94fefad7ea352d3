using QuasaNor.Api.Requests.Core;
using QuasaNor.Api.Requests.Core.Cases;
using QuasaNor.Client.Models;
using System;
using System.Threading.Tasks;

namespace QuasaNor.Client
{
    public class StartPageViewModel : ClientViewModelBase
    {
        public StartPageViewModel(CoreClient client) : base(client)
        {
        }

        public Task CloseCase(Action<CloseCaseResponse> success)
        {
            // Returns null, not a Task, while a request is in flight, so repeat calls are dropped;
            // awaiting that null throws.
            if (IsLoading)
            {
                return null;
            }

            IsLoading = true;

            return CoreClient.CloseCase(response =>
            {
                IsLoading = false;

                success?.Invoke(response);
            }, TryHandleRequestException);
        } 
    }
}
