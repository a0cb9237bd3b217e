/*
 * Customer entity that also validates itself for data binding through IDataErrorInfo. A binding
 * asks the indexer about one property. The indexer checks only that property, records any failure
 * in a per-field error dictionary and returns the message. Each check first clears that field's
 * old errors, so HasErrors reflects only the latest result for each field. The VAT check tests the
 * number against a pattern chosen by its prefix, then asks CustomerController whether another
 * customer already holds it. After every lookup PropError fires so listeners can re-read
 * HasErrors.
 */
namespace LoginPage.Models
{
    using LoginPage.Controllers;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Implements IDataErrorInfo so a binding can ask for the error of one property at a time
    /// through the indexer.
    /// </summary>
    public class Customer : IDataErrorInfo
    {
        /// <summary>
        /// Starts Transports as an empty set so transports can be added to a new customer before it
        /// is saved or loaded.
        /// </summary>
        public Customer()
        {
            this.Transports = new HashSet<Transport>();
        }

        public int ID { get; set; }
        public string BusinessName { get; set; }
        public string Street { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
        public string Province { get; set; }
        public string State { get; set; }
        public string VAT { get; set; }
        public string Phone { get; set; }
        public string Mail { get; set; }

        /// <summary>
        /// Virtual so Entity Framework can put a lazy-loading proxy here.
        /// </summary>
        public virtual ICollection<Transport> Transports { get; set; }


        /// <summary>
        /// Raised at the end of every indexer lookup, even when the name matched no check, so
        /// subscribers can refresh from HasErrors.
        /// </summary>
        public event Action PropError;

        #region To Extend
        // Take note if there are errors
        protected Dictionary<string, List<string>> _error = new Dictionary<string, List<string>>();
        /// <summary>
        /// True while any field holds at least one message; ClearErrors removes a field's key
        /// rather than leaving an empty list, and AddError never leaves one empty, which keeps
        /// Count accurate.
        /// </summary>
        public bool HasErrors => _error.Count > 0;
        #endregion


        /// <summary>
        /// Appends rather than replaces, so two calls for the same field keep both messages; the
        /// list is created on the first message for that field.
        /// </summary>
        public void AddError(string field, string msg)
        {
            if (!_error.ContainsKey(field))
            {
                _error.Add(field, new List<string>());
            }

            _error[field].Add(msg);
        }

        /// <summary>
        /// Removing a key that is not present does nothing, so every check can call this first
        /// without testing.
        /// </summary>
        public void ClearErrors(string field)
        {
            _error.Remove(field);
        }


        /// <summary>
        /// Checks only the property named by columnName and returns its message, or null when it is
        /// valid or the name matches no branch; names are compared case-sensitively, so "vat" is
        /// not checked.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // Stays null unless a check fails; a null return is what tells the binding the
                // field is valid.
                string msg = null;


                // The required text fields share one rule: null, empty or whitespace-only fails,
                // so "   " is rejected just like null.
                if (columnName == "BusinessName")
                {
                    ClearErrors(columnName);
                    if (string.IsNullOrWhiteSpace(BusinessName))
                    {
                        msg = "Obbligatorio";
                        AddError(columnName, msg);
                    }
                }
                if (columnName == "Street")
                {
                    ClearErrors(columnName);
                    if (string.IsNullOrWhiteSpace(Street))
                    {
                        msg = "Obbligatorio";
                        AddError(columnName, msg);
                    }
                }
                if (columnName == "PostalCode")
                {
                    ClearErrors(columnName);
                    if (string.IsNullOrWhiteSpace(PostalCode))
                    {
                        msg = "Obbligatorio";
                        AddError(columnName, msg);
                    }
                }
                if (columnName == "City")
                {
                    ClearErrors(columnName);
                    if (string.IsNullOrWhiteSpace(City))
                    {
                        msg = "Obbligatorio";
                        AddError(columnName, msg);
                    }
                }
                if (columnName == "Province")
                {
                    ClearErrors(columnName);
                    if (string.IsNullOrWhiteSpace(Province))
                    {
                        msg = "Obbligatorio";
                        AddError(columnName, msg);
                    }
                }
                if (columnName == "State")
                {
                    ClearErrors(columnName);
                    if (string.IsNullOrWhiteSpace(State))
                    {
                        msg = "Obbligatorio";
                        AddError(columnName, msg);
                    }
                }

                // VAT is normalized in place, so asking for the VAT error also changes the stored
                // VAT to upper case, e.g. "it12345678901" becomes "IT12345678901" before the
                // prefix switch sees it.
                if (columnName == "VAT")
                {
                    ClearErrors(columnName);
                    VAT = VAT?.ToUpper();

                    // The length test comes before IsValidVATNumber because that method takes
                    // Substring(0, 2), which throws on a one-character value; the null test
                    // short-circuits the rest.
                    if (VAT == null || VAT?.Length < 2 || !IsValidVATNumber(VAT))
                    {
                        msg = "Obbligatorio";
                        AddError(columnName, msg);
                    }
                    else
                    {
                        // Only a well-formed number reaches the lookup; a result of 0 is taken to
                        // mean no customer holds this VAT.
                        var customerByVAT = CustomerController.GetCustomerIdByVAT(VAT);

                        // A match on this customer's own ID is the record being edited, not a
                        // duplicate: editing customer 5 whose VAT belongs to 5 passes, while a VAT
                        // belonging to customer 8 fails.
                        if (customerByVAT != 0 && customerByVAT != this.ID)
                        {
                            msg = "VAT già presente";
                            AddError(columnName, msg);
                        }
                    }
                }
                if (columnName == "Phone")
                {
                    ClearErrors(columnName);
                    if (string.IsNullOrWhiteSpace(Phone))
                    {
                        msg = "Obbligatorio";
                        AddError(columnName, msg);
                    }
                }
                if (columnName == "Mail")
                {
                    ClearErrors(columnName);
                    if (string.IsNullOrWhiteSpace(Mail))
                    {
                        msg = "Obbligatorio";
                        AddError(columnName, msg);
                    }
                }

                // Fires after the field's errors are updated, so handlers see the new HasErrors.
                PropError?.Invoke();
                return msg;
            }
        }

        /// <summary>
        /// No object-level error is reported; every error comes per property through the indexer.
        /// </summary>
        public string Error => null;


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Chooses a pattern by the first two characters and tests it against the rest; an unlisted
        /// prefix returns false. Callers must pass at least two characters. The prefix switch is
        /// case-sensitive and several patterns use [A-Z], so input is expected in upper case.
        /// </summary>
        private static bool IsValidVATNumber(string vatNumber)
        {
            switch (vatNumber?.Substring(0, 2))
            {
                case "AT":
                    // Example: "ATU12345678" leaves "U12345678", which matches U followed by eight
                    // digits.
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^U\d{8}$");
                case "BE":
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{9,10}$");
                case "BG":
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{9,10}$");
                case "CY":
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{8}[A-Z]$");
                case "CZ":
                    // The three alternatives together accept 8, 9 or 10 digits after the prefix.
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{8}$") ||
                        System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{9}$") ||
                        System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{10}$");
                case "DK":
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{8}$");
                case "EE":
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{9}$");
                case "ES":
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^[0-9A-Z]{1}\d{7}[0-9A-Z]{1}$");
                case "FI":
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{8}$");
                case "FR":
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^[0-9A-Z]{2}\d{9}$");
                case "DE":
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{9}$");
                case "GB":
                    // Accepts 9 or 12 digits, or one of the two letter pairs followed by three
                    // digits; e.g. "GB123456789" passes.
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{9}$") ||
                        System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{12}$") ||
                        System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^GD\d{3}$") ||
                        System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^HA\d{3}$");
                case "EL":
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{1}[0-9A-Z]{1}\d{5}[A-Z]{1}$");
                case "IE":
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{9}$");
                case "IT":
                    // Example: "IT12345678901" leaves eleven digits and passes; "IT1234" fails.
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{11}$");
                case "LV":
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{11}$");
                case "LT":
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{9}$") ||
                        System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{12}$");
                case "LU":
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{8}$");
                case "MT":
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{8}$");
                case "NL":
                    // The rest must be nine digits, the letter B, then two digits, e.g.
                    // "NL123456789B01".
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{9}B\d{2}$");
                case "PL":
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{10}$");
                case "PT":
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{9}$");
                case "RO":
                    // Any run of 2 to 10 digits passes, so "RO12" is accepted.
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{2,10}$");
                case "SK":
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{10}$");
                case "SI":
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{8}$");
                case "SE":
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{12}$");
                case "HU":
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{8}$");
                case "US":
                    return System.Text.RegularExpressions.Regex.IsMatch(vatNumber.Substring(2), @"^\d{9}$");
                // Prefixes not listed above, including lower-case ones, are rejected.
                default:
                    return false;
            }
        }


    }
}
