/*
 * Keeps the home page's transport list current. It loads through
 * TransportController.GetAllTrasports when constructed, again whenever Filter changes, and every
 * five seconds from a loop started in the constructor. Each load replaces Transports with a new
 * collection, so after a timed reload the loop finds the earlier selection again by ID.
 */
using LoginPage.Controllers;
using LoginPage.DTOs;
using LoginPage.Models;
using LoginPage.ViewModel;
using LoginPage.ViewModels;
using RestSharp;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;

namespace LoginPage.ViewModel
{
    public class HomeViewModel : BaseViewModel
    {
      

        ObservableCollection<Transport> _transports;
        public ObservableCollection<Transport> Transports
        {
            get { return _transports; }
            set
            {
                _transports = value;
                PropChanged("Transports");
            }
        }
        private string _filter = "";
        public string Filter
        {
            get { return _filter; }
            set
            {
                _filter = value;
                OnPropertyChanged("Filter");
                // Not awaited, so each change of Filter starts its own reload at once; with
                // several in flight, the last to finish sets Transports.
                Filtra();

            }
        }

        string _selectFilterSearch;

        public string SelectFilterSearch
        {

            get
            {
                return _selectFilterSearch;
            }
            set
            {
                _selectFilterSearch = value;
                OnPropertyChanged("SelectFilterSearch");
            }
        }
        string _selectFilterSearchTransport;

        public string SelectFilterSearchTransport
        {

            get
            {
                return _selectFilterSearchTransport;
            }
            set
            {
                _selectFilterSearchTransport = value;
                OnPropertyChanged("SelectFilterSearchTransport");
            }
        }
        bool _canDelete;

        public bool CanDelete
        {
            get { return _canDelete; }
            set
            {
                _canDelete = value;
                OnPropertyChanged("CanDelete");
            }
        }
        Transport _trasportSelected;

        public Transport TrasportSelected
        {
            get { return _trasportSelected; }
            set
            {
                _trasportSelected = value;
                OnPropertyChanged("TrasportSelected");
            }
        }
        public HomeViewModel()
        {           
            // The first load passes the empty filter and a fixed 1. Transports stays null until
            // the continuation runs, which is after the constructor returns.
            TransportController.GetAllTrasports(Filter, 1).ContinueWith(t => { Transports = new ObservableCollection<Transport>(t.Result); });          

            BackgroundJob();
        }

        public async void BackgroundJob()
        {
            while (true)
            {
                await Task.Delay(5000);
                // Read before the reload because every Transport object is replaced, so the old
                // reference would match nothing in the new list.
                var selected = this.TrasportSelected;
                try
                {
                    await Filtra();
                }
                catch (Exception)
                {
                    // A failed refresh keeps the list shown; the next one tries again.
                    continue;
                }
                if (selected != null)
                {
                    // If the transport is gone from the new list, FirstOrDefault gives null and
                    // the selection is cleared.
                    TrasportSelected = Transports.FirstOrDefault(s => s.ID == selected.ID);
                }
            }
        }

        public async Task Filtra()
        {
            // The await waits for the continuation; if the fetch failed, reading t.Result throws
            // inside it and the exception reaches the caller.
            await TransportController.GetAllTrasports(Filter, 1).ContinueWith(t => { Transports = new ObservableCollection<Transport>(t.Result); });
        }
    }
}
