/*
 * Holds one request field's code, name and value, where the value is a ListOfValuesEntry.
 * Replacing FieldValue raises PropertyChanged; changing FieldCode, FieldName or the members of the
 * current entry raises nothing.
 */
using System;

namespace Melvovan.Models.SelfService
{
    [Serializable]
    public class RequestField
    {
        private ListOfValuesEntry _fieldValue;

        /// <summary>
        /// Nothing is left null. FieldValue goes through its setter, but no handler can be
        /// subscribed yet, so no event is delivered.
        /// </summary>
        public RequestField()
        {
            FieldCode = "";
            FieldName = "";
            FieldValue = new ListOfValuesEntry();
        }

        public string FieldCode { get; set; }
        public string FieldName { get; set; }
        public ListOfValuesEntry FieldValue
        {
            get
            {
                return _fieldValue;
            }
            set
            {
                _fieldValue = value;
                NotifyPropertyChanged(nameof(FieldValue));
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
