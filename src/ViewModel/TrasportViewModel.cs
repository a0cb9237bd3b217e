/*
 * Backs the transport page: a list filtered by text and by a time choice (All, Old, Current,
 * Future), a selection, and create, edit and delete actions. Changing Filter or
 * FilterSearchTransportChoose reloads the list through TransportController.GetAllTrasports. Two
 * loops started in the constructor reload every five seconds and, every ten minutes, store new
 * transports from PrenotazioniAPIController before reloading. Each reload replaces Transports, so
 * both loops find the selection again by ID. Edit and delete act only on a transport whose
 * LoadingData is still in the future.
 */
using LoginPage.Controllers;
using LoginPage.DTOs;
using LoginPage.DTOs.Controllers;
using LoginPage.Models.ModelSupport;
using LoginPage.Models;
using LoginPage.ViewModels;
using LoginPage.Views;
using RestSharp;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
namespace LoginPage.ViewModel
{
    internal class TrasportViewModel:BaseViewModel
    {
        ObservableCollection<FilterSearch> _filterSearchTransports;
        int _filterSearchTransportChoose;

        public ObservableCollection<FilterSearch> FilterSearchTransports
        {
            get { return _filterSearchTransports; }
            set
            {
                _filterSearchTransports = value;
                PropChanged("FilterSearchTransports");
            }
        }
        public int FilterSearchTransportChoose
        {
            get { return _filterSearchTransportChoose; }
            set
            {
                _filterSearchTransportChoose = value;
                PropChanged("FilterSearchTransportChoose");
               // Starts an unawaited reload so the setter returns at once; Filtra reads the new
               // choice when it runs.
               Filtra();
            }
        }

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
                PropChanged("Filter");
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
                PropChanged("SelectFilterSearch");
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
                PropChanged("SelectFilterSearchTransport");
            }
        }
        bool _canDelete;

        public bool CanDelete
        {
            get
            {
                // Computed on each read. It is true only when a transport is selected and its
                // loading time is later than now, so past transports can't be deleted.
                if (TrasportSelected != null)
                {
                    
                    return TrasportSelected.LoadingData > DateTime.Now;
                }
                else
                {
                    return false;
                }
            }
            
        }
        Transport _trasportSelected;

        public Transport TrasportSelected
        {
            get { return _trasportSelected; }
            set
            {
                _trasportSelected = value;
                PropChanged("TrasportSelected");
                // CanDelete depends on the selection, so it is announced here too and the bound
                // view reads it again.
                PropChanged("CanDelete");
            }
        }
        public TrasportViewModel()
        {
            // The first load uses GetTransportByFilter with the empty filter rather than Filtra;
            // Transports stays null until that call ends.
            TransportController.GetTransportByFilter(Filter).ContinueWith(t => Transports=new ObservableCollection<Transport>(t.Result));
            loadFilterSearchTransports();

            BackgroundJob();
            BackgroundJobDownloadTransport();
        }

        /// <summary>
        /// Builds the choice list for the time filter, pairing each label with a number; the
        /// property setter announces it to the view.
        /// </summary>
        private void loadFilterSearchTransports()
        {
           
            FilterSearchTransports = new ObservableCollection<FilterSearch>();

            FilterSearchTransports.Add(new FilterSearch() { text = "All", value = 0 });
            FilterSearchTransports.Add(new FilterSearch() { text = "Old", value = -1 });
            FilterSearchTransports.Add(new FilterSearch() { text = "Current", value = 1 });
            FilterSearchTransports.Add(new FilterSearch() { text = "Future", value = 2 });

            this._filterSearchTransports = FilterSearchTransports;
        }
        public async Task Filtra()
        {
            await TransportController.GetAllTrasports(Filter,FilterSearchTransportChoose).ContinueWith(t => { Transports = new ObservableCollection<Transport>(t.Result) ; });
        }

        public async void BackgroundJob()
        {
            while (true)
            {
                // Waiting comes first, so the first timed reload happens five seconds after
                // construction.
                await Task.Delay(5000);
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
                    // Matches by ID. A transport no longer in the list leaves the selection null,
                    // which also makes CanDelete false.
                    TrasportSelected = Transports.FirstOrDefault(s => s.ID == selected.ID);
                }
            }
        }
        public async void BackgroundJobDownloadTransport()
        {
            while (true)
            {
                // 600000 ms is ten minutes between downloads.
                await Task.Delay(600000);
                var selected = this.TrasportSelected;
                // The selection is restored once the refresh after the download has completed.
                try
                {
                    // ContinueWith runs Filtra however the download ended. Unwrap turns the nested
                    // task into the refresh's own task, so the await waits for the refresh and
                    // only a refresh failure reaches the catch.
                    await DownloadReservation().ContinueWith(_ => Filtra()).Unwrap();
                }
                catch (Exception)
                {
                    // A failed refresh keeps the list shown; the next download tries again.
                    continue;
                }
                if (selected != null)
                {
                    TrasportSelected = Transports.FirstOrDefault(s => s.ID == selected.ID);
                }
            }
        }


        public async Task NewTransportAsync()
        {
            NewEditTransportView window = new NewEditTransportView();
            // ShowDialog blocks until the window closes, so the reload sees whatever the dialog
            // saved.
            window.ShowDialog();
            await Filtra();
            
        }

        public async Task DeleteTransport() 
        {
            if (TrasportSelected!=null)
            {
               // The transport is removed first and then its busy period through the API. If the
               // first await throws, the second never runs and the list is not reloaded.
               await TransportController.DeleteTransport(TrasportSelected);
                
                await PeriodiOccupatiAPIController.DeletePeriodoOccupato(TrasportSelected);
                await Filtra();
            }
        }
       public async Task Edit()
        {
            if (TrasportSelected != null)
            {
                // Same future-only rule as CanDelete; for a past transport the call does nothing.
                if (TrasportSelected.LoadingData > DateTime.Now)
                {
                    NewEditTransportView window = new NewEditTransportView(TrasportSelected);
                    window.ShowDialog();
                    await Filtra(); 
                }
            }
        }

        public async Task DownloadReservation()
        {

            // Returns once the new transports are stored and the list is refreshed; a failed save
            // reaches the caller.
            await TransportController.AddTransportsRange(await PrenotazioniAPIController.NewPrenotazioneCambioStato());
            await Filtra();
        }
    }
}
