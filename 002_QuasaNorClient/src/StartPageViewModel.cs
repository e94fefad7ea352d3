/*
 * Closes the current case through CoreClient and uses the shared IsLoading flag to block duplicate
 * submissions while a request runs.
 */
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
            // While a request is in flight, repeat calls are dropped with a completed task.
            if (IsLoading)
            {
                return Task.CompletedTask;
            }

            IsLoading = true;

            return CoreClient.CloseCase(response =>
            {
                // The flag is cleared before success runs, so the callback can start another
                // request without hitting the guard.
                IsLoading = false;

                success?.Invoke(response);
            }, TryHandleRequestException);
        } 
    }
}
