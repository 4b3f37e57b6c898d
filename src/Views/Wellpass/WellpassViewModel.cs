/*
 * Lists the cooperation contracts whose partner is Wellpass, and handles adding, editing and
 * deleting them and creating them from a dropped file. Add, Edit and file drops open a
 * WellpassDetailViewModel in the root dialog host and reload the list once the dialog closes;
 * Delete removes by Id and then reloads. Each operation opens its own short-lived AppDbContext,
 * and the list is replaced by a new collection instead of being changed in place.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MaterialDesignThemes.Wpf;
using Microsoft.EntityFrameworkCore;
using PraxisApp.Base;
using PraxisApp.Data;
using PraxisApp.Utils;

namespace PraxisApp.Views.Wellpass
{
    public class WellpassViewModel : DocumentDropPageViewModel
    {
        private ObservableCollection<DbCooperationContract> cooperations;

        public WellpassViewModel()
        {
            AddCommand = RelayCommand.Create(Add);
            DeleteCommand = RelayCommand.Create<DbCooperationContract>(Delete);

            
        }


        public override string Title => "Wellpass Kooperation";


        public ObservableCollection<DbCooperationContract> Cooperations
        {
            get { return cooperations; }
            set
            {
                if (object.Equals(value, cooperations))
                {
                    return;
                }

                cooperations = value;
                OnPropertyChanged(nameof(Cooperations));
            }
        }

        public System.Windows.Input.ICommand AddCommand { get; }
        public System.Windows.Input.ICommand DeleteCommand { get; }

        private async Task Add()
        {
            try
            {
                // Show completes only when the dialog closes, so the reload picks up whatever the
                // dialog saved. Partner must be Wellpass for the new contract to appear in the
                // filtered list.
                await DialogHost.Show(new WellpassDetailViewModel(new DbCooperationContract { Partner = CooperationPartner.Wellpass }), StaticProperties.RootDialogId);

                OnSelected();
            }
            catch (Exception ex)
            {
                AppLogger.LogException(ex, "WellpassViewModel.Add failed");
            }
        }

        private async Task Delete(DbCooperationContract contract)
        {
            try
            {
                // A null contract does nothing and skips the reload.
                if (contract is null)
                {
                    return;
                }

                await using var dbContext = new AppDbContext();

                // The contract is looked up again by Id in this fresh context, because the list's
                // instance was loaded by a context that is already disposed. If the contract is
                // gone, nothing is removed, but the list still reloads.
                var entity = dbContext.Coopertations.FirstOrDefault(x => x.Id == contract.Id);

                if (entity != null)
                {
                    dbContext.Coopertations.Remove(entity);
                    await dbContext.SaveChangesAsync();
                }

                OnSelected();
            }
            catch (Exception ex)
            {
                AppLogger.LogException(ex, "WellpassViewModel.Delete failed");
            }
        }

        /// <summary>
        /// Exceptions propagate to the caller; Add, Delete, Edit and OnFileDropped call this inside
        /// their try blocks.
        /// </summary>
        public override void OnSelected()
        {

            using var dbContext = new AppDbContext();

            // Only Wellpass contracts are loaded, so contracts of other partners in the same table
            // never appear here.
            Cooperations = new ObservableCollection<DbCooperationContract>(dbContext.Coopertations
                .Where(x => x.Partner == CooperationPartner.Wellpass).ToList());
        }

        /// <summary>
        /// A dropped file pre-fills a new Wellpass contract with the file's bytes and name before
        /// the detail dialog opens.
        /// </summary>
        protected override async Task OnFileDropped(string fileName, byte[] fileContent)
        {
            try
            {
                // ContinueWith reloads once the dialog task ends, whatever its outcome; awaiting
                // the continuation lets an error from the reload reach the catch below.
                await DialogHost.Show(new WellpassDetailViewModel(
                        new DbCooperationContract
                        {
                            Partner = CooperationPartner.Wellpass,
                            Document = fileContent,
                            DocumentName = fileName
                        }),
                    StaticProperties.RootDialogId).ContinueWith(_ => this.OnSelected());
            }
            catch (Exception ex)
            {
                AppLogger.LogException(ex, "WellpassViewModel.OnFileDropped failed");
            }
        }

        /// <summary>
        /// The list's own instance is handed to the dialog; the reload afterwards replaces the list
        /// with freshly loaded entities.
        /// </summary>
        public async Task Edit(DbCooperationContract entity)
        {
            try
            {
                await DialogHost.Show(new WellpassDetailViewModel(entity), StaticProperties.RootDialogId);

                OnSelected();
            }
            catch (Exception ex)
            {
                AppLogger.LogException(ex, "WellpassViewModel.Edit failed");
            }
        }
    }
}
