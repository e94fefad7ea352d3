/*
 * Loads the worklist cases from the online client into an observable list and deletes cases
 * through it. IsLoading is set while a request runs and is cleared in the success callbacks, while
 * failures go to TryHandleRequestException.
 */
using QuasaNor.Api.Domain;
using QuasaNor.Api.Requests.Core.Cases;
using QuasaNor.Client.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace QuasaNor.Client.ViewModels
{
    public class WorklistViewModel : ClientViewModelBase
    {
        private readonly ObservableCollection<CaseDTO> _cases = new ObservableCollection<CaseDTO>();

        public WorklistViewModel(CoreClient client) : base(client) { }
        ~WorklistViewModel() { }

        public ObservableCollection<CaseDTO> Cases { get { return _cases; } }

        public void Initialize()
        {
            if (!CoreClient.IsAvailable) { throw new Exception("The worklist is only usable via an online connection."); }

            // If a load is already running, this call returns without starting another.
            if (IsLoading) { return; }

            IsLoading = true;
            CoreClient.GetWorklistCases(response =>
            {
                // Clearing inside the callback replaces the list with the response instead of
                // adding to earlier results.
                _cases.Clear();

                foreach (var caseItem in response.Cases) { _cases.Add(caseItem); }

                IsLoading = false;
            }, TryHandleRequestException);
        }

        public void Delete(String caseId)
        {
            // SingleOrDefault throws if two cases share the id.
            var caseItem = Cases.SingleOrDefault(x => x.Id == caseId);
            if (caseItem == null) { throw new InvalidOperationException("The case id is not valid."); }

            IsLoading = true;
            CoreClient.DeleteCase(
                caseItem.Id,
                response =>
                {
                    // The local list changes only when the server confirms the delete.
                    if (response.WasCaseDeleted) { _cases.Remove(caseItem); }

                    IsLoading = false;
                },
                TryHandleRequestException);
        }
    }
}
