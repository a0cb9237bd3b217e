/*
 * Vehicle entity that validates itself for binding through IDataErrorInfo. The indexer checks one
 * named property, replaces that field's errors in the error dictionary and raises PropError. A
 * plate must be two letters, three digits and two letters. A plate that passes is then looked up
 * through VehicleController to see whether another vehicle already uses it. MaxLoadKG, MaxLoadM3
 * and KMRate must be positive.
 */
namespace LoginPage.Models
{
    using LoginPage.Controllers;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    public class Vehicle : IDataErrorInfo
    {
        /// <summary>
        /// Sets the flags to false and MaxLoadKG, MaxLoadM3 and KMRate to 0, so a vehicle built
        /// this way fails those three checks until they are set to positive values.
        /// </summary>
        public Vehicle(int id)
        {
            IsCaissonOpen = false;
            HasContainer = false;
            IsFlippable = false;

            MaxLoadKG = 0;
            MaxLoadM3 = 0;
            KMRate = 0;
        }
        public event Action PropError;

        #region To Extend
        protected Dictionary<string, List<string>> _error = new Dictionary<string, List<string>>();
        /// <summary>
        /// True while any field holds a message; ClearErrors removes a field's entry entirely.
        /// </summary>
        public bool HasErrors => _error.Count > 0;
        #endregion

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
                if (columnName == "Plate")
                {
                    ClearErrors(columnName);
                    // The lookup runs only for a well-formed plate, so a malformed plate reports
                    // only the format error.
                    if (!IsPlateValid(Plate))
                    {
                        msg = "Invalid plate format";
                        AddError(columnName, msg);
                    }
                    else
                    {
                        // A result of 0 is read as no vehicle with this plate; a match on this
                        // vehicle's own ID is the record itself, not a duplicate.
                        var id_vehicle = VehicleController.GetVehicleIdByPlate(Plate);

                        if (id_vehicle != 0 && id_vehicle != this.ID)
                        {
                            msg = "targa già presente";
                            AddError(columnName, msg);
                        }
                    }
                }
               
                if (columnName == "MaxLoadKG")
                {
                    ClearErrors(columnName);
                    // A null limit makes the comparison false and passes; only 0 or negative
                    // values fail, such as the 0 set by the id constructor.
                    if (MaxLoadKG <= 0)
                    {
                        msg = "error";
                        AddError(columnName, msg);
                    }
                }
                if (columnName == "MaxLoadM3")
                {
                    ClearErrors(columnName);
                    if (MaxLoadM3 <= 0)
                    {
                        msg = "error";
                        AddError(columnName, msg);
                    }
                }
                if (columnName == "KMRate")
                {
                    ClearErrors(columnName);
                    if (KMRate <= 0)
                    {
                        msg = "error";
                        AddError(columnName, msg);
                    }
                }
               
                if (columnName == "KMRate")
                {
                    ClearErrors(columnName);
                    if (KMRate <= 0)
                    {
                        msg = "error";
                        AddError(columnName, msg);
                    }
                }


                PropError?.Invoke();
                return msg;
            }
        }

        public string Error => null;

        public event PropertyChangedEventHandler PropertyChanged;


        private bool IsPlateValid(string plate)
        {

            // Example: "AB123CD" and "ab123cd" pass, while "AB12CD" and "AB1234CD" fail; the
            // null-or-empty test keeps Regex.IsMatch from receiving null, which it rejects with an
            // exception.
            return !string.IsNullOrEmpty(plate) && System.Text.RegularExpressions.Regex.IsMatch(plate, @"^[A-Za-z]{2}\d{3}[A-Za-z]{2}$");
        }

        /// <summary>
        /// Parameterless constructor; this is the constructor that starts Transports as an empty
        /// set.
        /// </summary>
        public Vehicle()
        {
            this.Transports = new HashSet<Transport>();
        }

        public int ID { get; set; }
        public string Plate { get; set; }
        public Nullable<double> MaxLoadM3 { get; set; }
        public Nullable<double> MaxLoadKG { get; set; }
        public Nullable<double> KMRate { get; set; }
        public Nullable<bool> IsCaissonOpen { get; set; }
        public Nullable<bool> HasContainer { get; set; }
        public Nullable<bool> IsFlippable { get; set; }

        public virtual ICollection<Transport> Transports { get; set; }
    }
}
