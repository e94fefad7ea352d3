/*
 * Fills a read-only list of a case's patient fields, from the server when connected and from the
 * locally stored case otherwise. ForCase must be called first to set the case id; Initialize then
 * loads the fields and raises FieldsUpdated each time the list changes. Offline, one field is
 * built for each non-empty stored value; online, the server's fields are used without the
 * AutoPrint and Archive entries. For core endpoints below 2.0.0, a Performing Physician row is
 * added at the top and filled in by a second request, so FieldsUpdated can fire twice for one
 * load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuasaNor.Api.Domain;
using QuasaNor.Api.Models;
using QuasaNor.Api.Requests.Core.Cases;
using QuasaNor.Client.Models;
using QuasaNor.Client.Services;

namespace QuasaNor.Client.ViewModels
{
    public class CaseInfoViewModel : ClientViewModelBase
    {
        /// <summary>
        /// Set by ForCase and read by both paths of Initialize; it is not checked for null or
        /// empty.
        /// </summary>
        private string _caseId;
        /// <summary>
        /// Used only on the offline path, to find the case saved on this device.
        /// </summary>
        private readonly IStoredCasesService _storedCasesService;
        private readonly List<EditingPatientFieldModel> _patientFields = new List<EditingPatientFieldModel>();
        public List<EditingPatientFieldModel> PatientFields { get { return _patientFields; } }

        public CaseInfoViewModel(CoreClient client, IStoredCasesService storedCasesService) : base(client)
        {
            _storedCasesService = storedCasesService;
        }

        public event EventHandler FieldsUpdated;

        public void ForCase(string caseId)
        {
            _caseId = caseId;
        }

        public Task Initialize()
        {
            // Offline path runs synchronously, ignores IsLoading and returns a completed task.
            if (!CoreClient.IsAvailable)
            {
                // A stored case must exist for the id; otherwise this throws rather than returning
                // an empty list.
                var storedCase = _storedCasesService.GetStoredCaseByCaseId(_caseId);
                if (storedCase == null)
                {
                    throw new InvalidOperationException("There was no case stored with the given case id on the client.");
                }
                // Each row below is added only when its stored value is set, so the list length
                // varies: a case with only a last name and a study date yields two rows. Names are
                // fixed English keys while display names come from translation, and the two dates
                // use the Date data type.
                _patientFields.Clear();
                if (!string.IsNullOrEmpty(storedCase.FirstName)) _patientFields.Add(new EditingPatientFieldModel(new PatientFieldDTO { Name = "First Name", DisplayName = LocalizationExtensions.Translate("FirstName"), DataType = PatientFieldDateTypeEnumDTO.String }) { Value = storedCase.FirstName });
                if (!string.IsNullOrEmpty(storedCase.LastName)) _patientFields.Add(new EditingPatientFieldModel(new PatientFieldDTO { Name = "Last Name", DisplayName = LocalizationExtensions.Translate("LastName"), DataType = PatientFieldDateTypeEnumDTO.String }) { Value = storedCase.LastName });
                if (!string.IsNullOrEmpty(storedCase.PatientId)) _patientFields.Add(new EditingPatientFieldModel(new PatientFieldDTO { Name = "Patient Id", DisplayName = LocalizationExtensions.Translate("PatientId"), DataType = PatientFieldDateTypeEnumDTO.String }) { Value = storedCase.PatientId });
                if (storedCase.StudyDate.HasValue) _patientFields.Add(new EditingPatientFieldModel(new PatientFieldDTO { Name = "Study Date", DisplayName = LocalizationExtensions.Translate("StudyDate"), DataType = PatientFieldDateTypeEnumDTO.Date }) { Value = storedCase.StudyDate });
                if (!string.IsNullOrEmpty(storedCase.Sex)) _patientFields.Add(new EditingPatientFieldModel(new PatientFieldDTO { Name = "Sex", DisplayName = LocalizationExtensions.Translate("Sex"), DataType = PatientFieldDateTypeEnumDTO.String }) { Value = storedCase.Sex });
                if (!string.IsNullOrEmpty(storedCase.AccessionNumber)) _patientFields.Add(new EditingPatientFieldModel(new PatientFieldDTO { Name = "Accession Number", DisplayName = LocalizationExtensions.Translate("AccessionNumber"), DataType = PatientFieldDateTypeEnumDTO.String }) { Value = storedCase.AccessionNumber });
                if (storedCase.BirthDate.HasValue) _patientFields.Add(new EditingPatientFieldModel(new PatientFieldDTO { Name = "Birth Date", DisplayName = LocalizationExtensions.Translate("Birthdate"), DataType = PatientFieldDateTypeEnumDTO.Date }) { Value = storedCase.BirthDate });
                if (!string.IsNullOrEmpty(storedCase.RefPhysician)) _patientFields.Add(new EditingPatientFieldModel(new PatientFieldDTO { Name = "Ref Physician", DisplayName = LocalizationExtensions.Translate("RefPhysicians"), DataType = PatientFieldDateTypeEnumDTO.String }) { Value = storedCase.RefPhysician });
                if (!string.IsNullOrEmpty(storedCase.SchPhysician)) _patientFields.Add(new EditingPatientFieldModel(new PatientFieldDTO { Name = "Sch Physician", DisplayName = LocalizationExtensions.Translate("SchPhysicians"), DataType = PatientFieldDateTypeEnumDTO.String }) { Value = storedCase.SchPhysician });
                if (!string.IsNullOrEmpty(storedCase.PerformingPhysician)) _patientFields.Add(new EditingPatientFieldModel(new PatientFieldDTO { Name = "Performing Physician", DisplayName = LocalizationExtensions.Translate("PerformingPhysician"), DataType = PatientFieldDateTypeEnumDTO.String }) { Value = storedCase.PerformingPhysician });
                if (!string.IsNullOrEmpty(storedCase.ProdId)) _patientFields.Add(new EditingPatientFieldModel(new PatientFieldDTO { Name = "Procedure ID", DisplayName = LocalizationExtensions.Translate("ProcedureID"), DataType = PatientFieldDateTypeEnumDTO.String }) { Value = storedCase.ProdId });
                if (!string.IsNullOrEmpty(storedCase.ProdDescription)) _patientFields.Add(new EditingPatientFieldModel(new PatientFieldDTO { Name = "Procedure Description", DisplayName = LocalizationExtensions.Translate("ProcedureDescription"), DataType = PatientFieldDateTypeEnumDTO.String }) { Value = storedCase.ProdDescription });
                if (!string.IsNullOrEmpty(storedCase.Modality)) _patientFields.Add(new EditingPatientFieldModel(new PatientFieldDTO { Name = "Modality", DisplayName = LocalizationExtensions.Translate("Modality"), DataType = PatientFieldDateTypeEnumDTO.String }) { Value = storedCase.Modality });
                if (!string.IsNullOrEmpty(storedCase.Facility)) _patientFields.Add(new EditingPatientFieldModel(new PatientFieldDTO { Name = "Facility", DisplayName = LocalizationExtensions.Translate("Facility"), DataType = PatientFieldDateTypeEnumDTO.String }) { Value = storedCase.Facility });
                if (!string.IsNullOrEmpty(storedCase.Notes)) _patientFields.Add(new EditingPatientFieldModel(new PatientFieldDTO { Name = "Notes", DisplayName = LocalizationExtensions.Translate("Notes"), DataType = PatientFieldDateTypeEnumDTO.String }) { Value = storedCase.Notes });

                // Raised synchronously here, before the completed task is returned.
                if (FieldsUpdated != null)
                {
                    FieldsUpdated(this, EventArgs.Empty);
                }
                return Task.CompletedTask;
            }

            if (IsLoading)
                return Task.CompletedTask;
            IsLoading = true;
            // A call while a load is running gets a completed task; this path also needs a
            // connected client.
            return CoreClient.GetCaseForEdit(_caseId, response =>
                {
                    // A failed response is reported through HandleRequestException and the
                    // existing list is left untouched.
                    if (!response.IsSuccessful)
                    {
                        HandleRequestException(new RequestException(response.ErrorMessage));
                        return;
                    }
                    _patientFields.Clear();
                    // AutoPrint and Archive are filtered out by name, so they never appear in the
                    // displayed list.
                    _patientFields.AddRange(response.Values.Where(x => x.Name != "AutoPrint" && x.Name != "Archive"));
                    // From core 2.0.0 on, the server's values are final and the load ends here; a
                    // version such as "1.5" falls through to add the physician row.
                    if (Version.Parse(CoreClient.ConnectionSession.ServiceInfo.Endpoints.First(x => x.Name == "core").Version) >= new Version(2, 0, 0))
                    {
                        if (FieldsUpdated != null)
                        {
                            FieldsUpdated(this, EventArgs.Empty);
                        }
                        IsLoading = false;
                        return;
                    }

                    // Older servers send only the physician id, so a synthetic row is put first
                    // with "..." while the name is fetched, or with "None" when no id is set.
                    _patientFields.Insert(0,
                                          new EditingPatientFieldModel(new PatientFieldDTO()
                                              {
                                                  DataType = PatientFieldDateTypeEnumDTO.String,
                                                  DisplayName = "Performing Physician",
                                                  Name = "PerformingPhysicianId"
                                              }) { Value = !string.IsNullOrEmpty(response.PerformingPhysicianId) ? "..." : "None" } );
                    if (FieldsUpdated != null)
                    {
                        FieldsUpdated(this, EventArgs.Empty);
                    }

                    if (!string.IsNullOrEmpty(response.PerformingPhysicianId))
                    {
                        CoreClient.GetPhysicianById(response.PerformingPhysicianId, getPhysicianResponse =>
                            {
                                // Index 0 is still the inserted row because IsLoading stays set
                                // until this callback, which keeps another online Initialize from
                                // clearing the list; a physician that is not found shows as
                                // "None".
                                _patientFields[0].Value = getPhysicianResponse.Physician == null ? "None" : getPhysicianResponse.Physician.FullName;
                                if (FieldsUpdated != null)
                                {
                                    FieldsUpdated(this, EventArgs.Empty);
                                }
                                IsLoading = false;
                            }, TryHandleRequestException);
                    }
                    else
                    {
                        // With no physician to look up, the load ends after the single
                        // FieldsUpdated.
                        IsLoading = false;
                    }
                }, TryHandleRequestException);
        }
    }
}
