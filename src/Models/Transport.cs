/*
 * Transport booking entity that validates its own fields for data binding through IDataErrorInfo.
 * The indexer checks the one property it is asked about and clears that field's previous errors.
 * It then records any new failure in the error dictionary and raises PropError. The class also
 * holds nullable links to the customer, employee and vehicle of the booking.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace LoginPage.Models
{
    public class Transport : IDataErrorInfo
    {
        public event Action PropError;

        #region To Extend
        // Take note if there are errors
        protected Dictionary<string, List<string>> _error = new Dictionary<string, List<string>>();
        /// <summary>
        /// True while any field holds a message; cleared fields are removed, not emptied.
        /// </summary>
        public bool HasErrors => _error.Count > 0;
        #endregion

        /// <summary>
        /// Appends, so repeated failures for one field keep every message until ClearErrors runs.
        /// </summary>
        public void AddError(string field, string msg)
        {
            if (!_error.ContainsKey(field))
            {
                _error.Add(field, new List<string>());
            }

            _error[field].Add(msg);
        }

        public void ClearErrors(string field)
        {
            _error.Remove(field);
        }

        public string this[string columnName]
        {
            get
            {
                string msg = null;

                // Addresses fail when null, empty or whitespace-only.
                if (columnName == "LoadingAddress")
                {
                    ClearErrors(columnName);
                    if (string.IsNullOrWhiteSpace(LoadingAddress))
                    {
                        msg = "Obbligatorio";
                        AddError(columnName, msg);
                    }
                }
                if (columnName == "UnloadingAddress")
                {
                    ClearErrors(columnName);
                    if (string.IsNullOrWhiteSpace(UnloadingAddress))
                    {
                        msg = "Obbligatorio";
                        AddError(columnName, msg);
                    }
                }
                if (columnName == "LoadingData")
                {
                    ClearErrors(columnName);
                    // Compares with today at midnight, so any time today passes and only earlier
                    // days fail; a null date makes the lifted comparison false, so it passes.
                    if (LoadingData < DateTime.Now.Date)
                    {
                        msg = "Impossibile aprire la prenotazione perchè la data è gia passata";
                        AddError(columnName, msg);
                    }
                }
                if (columnName == "UnloadingData")
                {
                    ClearErrors(columnName);
                    // Unloading at the same instant as loading passes; if either date is null the
                    // comparison is false and no error is recorded.
                    if (UnloadingData < LoadingData)
                    {
                        msg = "Impossibile aprire la prenotazione perchè la data è gia passata";
                        AddError(columnName, msg);
                    }
                }
                if (columnName == "M3")
                {
                    ClearErrors(columnName);
                    // Null makes the <= test false, so the explicit null check is what rejects a
                    // missing volume; zero and negative values fail as well.
                    if (M3 <= 0 || M3 == null)
                    {
                        msg = "Impossibile aprire la prenotazione perchè la data è gia passata";
                        AddError(columnName, msg);
                    }
                }
                if (columnName == "KG")
                {
                    ClearErrors(columnName);
                    if (KG <= 0 || KG == null)
                    {
                        msg = "Impossibile aprire la prenotazione perchè la data è gia passata";
                        AddError(columnName, msg);
                    }
                }
                if (columnName == "KmTravelled")
                {
                    ClearErrors(columnName);
                    // Unlike M3 and KG there is no null test here, so a null distance passes while
                    // 0 or a negative value fails.
                    if (KmTravelled <= 0)
                    {
                        msg = "Impossibile aprire la prenotazione perchè la data è gia passata";
                        AddError(columnName, msg);
                    }
                }

                // Raised for every lookup, so a listener can recompute HasErrors after each field
                // is checked.
                PropError?.Invoke();
                return null;
            }
        }
        /// <summary>
        /// No object-level error; all errors are per property.
        /// </summary>
        public string Error => null;


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The dates and amounts below are nullable, which is why the checks above must handle
        /// null.
        /// </summary>
        public int ID { get; set; }
        public Nullable<System.DateTime> LoadingData { get; set; }
        public string LoadingAddress { get; set; }
        public Nullable<System.DateTime> UnloadingData { get; set; }
        public string UnloadingAddress { get; set; }
        public Nullable<double> M3 { get; set; }
        public Nullable<double> KG { get; set; }
        public Nullable<double> KmTravelled { get; set; }
        public Nullable<double> InvoiceAmount { get; set; }
        public Nullable<int> IDEmployees { get; set; }
        public Nullable<int> IDVehicles { get; set; }
        public Nullable<int> IDCustomers { get; set; }

        public virtual Customer Customer { get; set; }
        public virtual Employee Employee { get; set; }
        public virtual Vehicle Vehicle { get; set; }

        public Transport()
        {
        }
    }
}
