/*
 * Gives view models two things: change notifications for bindings, and a per-property error store
 * for WPF validation. AddError and ClearErrors update the store and raise ErrorsChanged, which
 * makes the bound control call GetErrors for that property. HasErrors reports whether any property
 * still has messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace LoginPage.ViewModels
{
    /// <summary>
    /// Base of every view model: property-change notifications, and the errors a view model
    /// reports for its fields, shown by the bound controls.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged, INotifyDataErrorInfo
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Maps a property name to its messages. A key exists only while it holds at least one
        /// message, because AddError creates the list only to add to it and ClearErrors removes the
        /// whole entry.
        /// </summary>
        private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();

        public void PropChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public void OnPropertyChanged(string name) => PropChanged(name);

        public bool HasErrors => _errors.Any();

        public IEnumerable GetErrors(string propertyName)
        {
            // A null or unknown property name yields null, not an empty sequence.
            return propertyName != null && _errors.ContainsKey(propertyName) ? _errors[propertyName] : null;
        }

        public void AddError(string field, string msg)
        {
            if (!_errors.ContainsKey(field))
            {
                _errors.Add(field, new List<string>());
            }
            _errors[field].Add(msg);
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(field));
        }

        public void ClearErrors(string field)
        {
            if (_errors.Remove(field))
            {
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(field));
            }
        }
    }
}
