/*
 * Holds the state of a case entry form: the editable patient fields, the chosen performing
 * physician and, for core endpoints below 2.0.0, the list of physicians to pick from. LoadForNew
 * or LoadFor fills the form from the server. SetPerformingPhysicianId reloads the field
 * definitions for the chosen physician and keeps the values already typed. Save or SaveAndStart
 * send the fields back as a name-to-value dictionary. IsLoading is shared by all of these: each
 * refuses to start while it is set and returns null instead of a task, so callers must allow for a
 * null result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuasaNor.Api.Domain;
using QuasaNor.Api.Models;
using QuasaNor.Api.Requests.Core.Cases;
using QuasaNor.Api.Requests.Core.Physicians;
using QuasaNor.Client.Domain;
using QuasaNor.Client.Models;
using Noodle;
using Version = System.Version;

namespace QuasaNor.Client.ViewModels
{
    public class CaseEntryViewModel : ClientViewModelBase
    {
        /// <summary>
        /// Null or empty means a new case is being created and any other value means an existing
        /// case is edited, which is exactly what IsEditing and IsInserting test.
        /// </summary>
        private string _editingCaseId;
        /// <summary>
        /// Changed only through SetPerformingPhysicianId, the load methods and Dispose; it is sent
        /// with each save and passed to the field request so the server can return fields for that
        /// physician.
        /// </summary>
        private string _performingPhysicianId;

        private List<EditingPatientFieldModel> _editableFields = new List<EditingPatientFieldModel>();
        public List<EditingPatientFieldModel> EditableFields { get { return _editableFields; } }

        private List<PhysicianDTO> _availablePhysicians = new List<PhysicianDTO>();
        public List<PhysicianDTO> AvailablePhysicians { get { return _availablePhysicians; } }

        public CaseEntryViewModel(CoreClient client) : base(client) { }

        ~CaseEntryViewModel()
        {
        }

        public string EditingCaseId
        {
            get { return _editingCaseId; }
            // IsEditing and IsInserting are derived from this value, so their change notifications
            // are raised here along with its own.
            set
            {
                _editingCaseId = value;
                RaisePropertyChanged("EditingCaseId");
                RaisePropertyChanged("IsEditing");
                RaisePropertyChanged("IsInserting");
            }
        }

        public bool IsEditing { get { return !string.IsNullOrEmpty(EditingCaseId); } }
        public bool IsInserting { get { return string.IsNullOrEmpty(EditingCaseId); } }

        public string PerformingPhysicianId { get { return _performingPhysicianId; } }

        /// <summary>
        /// If the performing physician id is not the one already set, resets the performing physician and reloads the available fields.
        /// </summary>
        public Task SetPerformingPhysicianId(string performingPhysicianid)
        {
            // Returns null instead of a task in three cases: a load is running, both the old and
            // new ids are null or empty (so null and empty count as equal), or the id is
            // unchanged.
            if (IsLoading)
                return null;
            if (string.IsNullOrEmpty(_performingPhysicianId) && string.IsNullOrEmpty(performingPhysicianid))
                return null;
            if (_performingPhysicianId == performingPhysicianid) 
                return null;
            _performingPhysicianId = performingPhysicianid;
            RaisePropertyChanged("PerformingPhysicianId");
            // IsLoading is cleared in the continuation on the UI scheduler whether the refresh
            // succeeded or failed.
            IsLoading = true;
            return RefreshFieldsForUserOrPhysician().ContinueWith(task =>
                {
                    IsLoading = false;
                }, App.UITaskScheduler);
        }

        /// <summary>
        /// Disposes each field model before dropping the lists; afterwards EditableFields and
        /// AvailablePhysicians return null, so the view model cannot be loaded again.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (_editableFields != null)
            {
                foreach (var model in _editableFields)
                {
                    model.Dispose();
                }
                _editableFields.Clear();
                _editableFields = null;
            }
            if (_availablePhysicians != null)
            {
                _availablePhysicians.Clear();
                _availablePhysicians = null;
            }
            _performingPhysicianId = null;
        }

        public Task LoadForNew()
        {
            // The connection check comes before the IsLoading guard, so a missing client throws
            // even while a load is running.
            if (!CoreClient.IsAvailable)
            {
                throw new InvalidOperationException("You must be connect to a client to edit a case.");
            }

            if (IsLoading) return null;
            IsLoading = true;

            // Clearing the case id switches the form to inserting, which Save relies on to choose
            // InsertCase.
            EditingCaseId = null;

            _performingPhysicianId = null;
            RaisePropertyChanged("PerformingPhysicianId");

            // The core endpoint's version picks the path. A string such as "1.9.3" parses below
            // 2.0.0 and also loads the physician list. "2.0" parses with no build part and also
            // compares below 2.0.0. First throws if no endpoint is named core.
            if (Version.Parse(CoreClient.ConnectionSession.ServiceInfo.Endpoints.First(x => x.Name == "core").Version) >= new Version(2, 0, 0))
            {
                return Task.Factory.ContinueWhenAll(new[]
                    {
                        RefreshFieldsForUserOrPhysician()
                    }, theTasks =>
                        {
                            // IsLoading stays set if any task was canceled; faulted tasks still
                            // clear it, since their errors go to TryHandleRequestException.
                            if (theTasks.All(x => !x.IsCanceled))
                            {
                                IsLoading = false;
                            }
                        }, default(System.Threading.CancellationToken), TaskContinuationOptions.None, App.UITaskScheduler);
            }
            return Task.Factory.ContinueWhenAll(new[]
                {
                    RefreshFieldsForUserOrPhysician(),
                    LoadPhysicians()
                }, theTasks =>
                    {
                        if (theTasks.All(x => !x.IsCanceled))
                        {
                            IsLoading = false;
                        }
                    }, default(System.Threading.CancellationToken), TaskContinuationOptions.None, App.UITaskScheduler);
        }

        public Task LoadFor(string caseId)
        {
            if (!CoreClient.IsAvailable)
            {
                throw new InvalidOperationException("You must be connect to a client to edit a case.");
            }

            if (IsLoading) return null;
            IsLoading = true;

            EditingCaseId = caseId;

            // The callback copies the server's field models as they are and replaces any fields
            // already shown, with no merging of typed values as the refresh does; IsLoading is
            // cleared only here, on success.
            var task = CoreClient.GetCaseForEdit(EditingCaseId,
                response =>
                    {
                        // Below core 2.0.0 the performing physician comes with the case; from
                        // 2.0.0 on the current value is left as it was.
                        if (!(Version.Parse(CoreClient.ConnectionSession.ServiceInfo.Endpoints.First(x => x.Name == "core").Version) >= new Version(2, 0, 0)))
                        {
                            _performingPhysicianId = response.PerformingPhysicianId;
                            RaisePropertyChanged("PerformingPhysicianId");
                        }
                        _editableFields.Clear();
                        foreach (var value in response.Values)
                        {
                            _editableFields.Add(value);
                        }
                        RaiseFieldsChanged();
                        IsLoading = false;
                    }, TryHandleRequestException);

            if (Version.Parse(CoreClient.ConnectionSession.ServiceInfo.Endpoints.First(x => x.Name == "core").Version) >= new Version(2, 0, 0))
            {
                return task;
            }

            // Below 2.0.0 the returned task is a continuation of the physician load whose result
            // is the case request task, so a caller that needs the case loaded must also await
            // that inner task.
            return LoadPhysicians().ContinueWith(arg => task);
        }

        public Task Save(Action<BaseCaseResponse> success)
        {
            if (IsLoading)
                return null;
            IsLoading = true;
            // Dictionary keys are field names, so two fields with the same name make ToDictionary
            // throw before any request is sent; IsLoading is cleared only in the success callback.
            if (IsInserting)
            {
                return CoreClient.InsertCase(PerformingPhysicianId, EditableFields.ToDictionary(x => x.Name, x => x.Value),
                             response =>
                                 {
                                     IsLoading = false;
                                     if (success != null)
                                         success(response);
                                 }, TryHandleRequestException);
            }
            if (IsEditing)
            {
                return CoreClient.UpdateCase(EditingCaseId, PerformingPhysicianId, EditableFields.ToDictionary(x => x.Name, x => x.Value),
                             response =>
                                 {
                                     IsLoading = false;
                                     if (success != null)
                                         success(response);
                                 }, TryHandleRequestException);
            }
            return null;
        }

        public Task SaveAndStart(Action<BaseCaseResponse> success)
        {
            if (IsLoading)
                return null;
            IsLoading = true;
            // Calls UpdateAndStartCase with the current case id in every case, with no split
            // between inserting and editing.
            return CoreClient.UpdateAndStartCase(EditingCaseId, PerformingPhysicianId, EditableFields.ToDictionary(x => x.Name, x => x.Value),
                         response =>
                         {
                             IsLoading = false;
                             if (success != null) success(response);
                         }, TryHandleRequestException);
        }

        private Task LoadPhysicians()
        {
            return CoreClient.GetAllPhysicians(
                response =>
                    {
                        // A null physician list from the server leaves the list empty, and
                        // PhysiciansChanged is raised either way.
                        _availablePhysicians.Clear();
                        if (response.Physicians != null)
                        {
                            foreach (var physician in response.Physicians)
                            {
                                _availablePhysicians.Add(physician);
                            }
                        }
                        RaisePhysiciansChanged();
                    }, TryHandleRequestException);
        }

        private Task RefreshFieldsForUserOrPhysician()
        {
            return CoreClient.GetPatientFields(fields =>
                {
                    // Keeps typed values across a reload. Values are saved by name, the list is
                    // rebuilt from the new definitions, and each saved value is put back where a
                    // field of that name still exists. For example, old fields A=1, B=2 and new
                    // definitions B, C give B=2 and C unset, and A is dropped. Names must be
                    // unique in both lists, or ToDictionary or Single throws.
                    var editingFields = _editableFields.ToDictionary(editableField => editableField.Name, editableField => editableField.Value);
                    _editableFields.Clear();
                    foreach (var value in fields)
                    {
                        _editableFields.Add(new EditingPatientFieldModel(value));
                    }
                    foreach (var currentValue in editingFields)
                    {
                        if (_editableFields.Any(x => x.Name == currentValue.Key))
                            _editableFields.Single(x => x.Name == currentValue.Key).Value = currentValue.Value;
                    }
                    RaiseFieldsChanged();

                }, TryHandleRequestException, _performingPhysicianId, true);
        }

        /// <summary>
        /// Raised after the field list has been rebuilt by LoadFor or by a refresh.
        /// </summary>
        public event EventHandler FieldsChanged;
        private void RaiseFieldsChanged()
        {
            var handler = FieldsChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised after LoadPhysicians refills the list, which happens only for core endpoints
        /// below 2.0.0.
        /// </summary>
        public event EventHandler PhysiciansChanged;

        private void RaisePhysiciansChanged()
        {
            var handler = PhysiciansChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }
}
