/*
 * Holds a patient field's settings, copied from a PatientFieldDTO, plus an editable Value that
 * raises PropertyChanged when it changes; Dispose detaches all listeners.
 */
using QuasaNor.Api.Domain;
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace QuasaNor.Api.Models
{
    [DebuggerDisplay("Name={Name},Value={Value}")]
    public class EditingPatientFieldModel : PatientFieldDTO, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Copies each setting from the DTO but leaves Value null.
        /// </summary>
        public EditingPatientFieldModel(PatientFieldDTO patientField)
        {
            Id = patientField.Id;
            DataType = patientField.DataType;
            DefaultValue = patientField.DefaultValue;
            IsRequired = patientField.IsRequired;
            DisplayOrder = patientField.DisplayOrder;
            Name = patientField.Name;
            DisplayName = patientField.DisplayName;
            Options = patientField.Options;
        }

        public EditingPatientFieldModel()
        {
        }

        private object _value;
        public object Value
        {
            get { return _value; }
            set
            {
                // Object == compares references, so two separately boxed 5s count as a change and
                // still raise the event.
                if (value == _value)
                    return;

                _value = value;

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Dispose()
        {
            // Later Value sets still store the value but notify no one.
            PropertyChanged = null;
        }
    }
}
