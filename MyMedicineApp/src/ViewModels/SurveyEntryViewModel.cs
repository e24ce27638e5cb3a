/*
 * Backs one row of the survey history: it shows name, date and time from a summary record and
 * makes sure the full completed survey is at hand when the row is tapped. The full record comes
 * from the AppData.CompletedSurveyModels cache by Id, or is fetched and added to it. The
 * constructor starts that lookup without awaiting it, and the tap command loads again if the
 * property is still null, then hands the record to CompletedSurveyViewModel through
 * AppData.CompletedSurveyModel.
 */
using MyMedicineApp.Models;
using MyMedicineApp.Validations;
using MyMedicineApp.ViewModels.Base;
using MyMedicineShared;
using MyMedicineShared.Models;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace MyMedicineApp.ViewModels
{
    public class SurveyEntryViewModel : ViewModelBase
    {
        public CompletedSurveyModel PartialSurveyModel { get; set; }
        public CompletedSurveyModel CompletedSurveyModel { get; set; }

        public ValidatableObject<string> Name { get; set; } = new ValidatableObject<string>();
        public ValidatableObject<string> Date { get; set; } = new ValidatableObject<string>();
        public ValidatableObject<string> Time { get; set; } = new ValidatableObject<string>();

        public SurveyEntryViewModel(CompletedSurveyModel partialSurveyModel)
        {
            this.PartialSurveyModel = partialSurveyModel;

            this.Name.Value = this.PartialSurveyModel.Survey.Name;
            this.Date.Value = "Date: " + this.PartialSurveyModel.CompletedDate.ToLongDateString();
            this.Time.Value = "Time: " + this.PartialSurveyModel.CompletedDate.ToLongTimeString();

            // Not awaited: a cache hit finishes before the constructor returns, while a fetch
            // completes later and sets CompletedSurveyModel then.
            InitializeAsync();
        }

        /// <summary>
        /// Parameterless, so it is a separate method from the base InitializeAsync(object) rather
        /// than an override.
        /// </summary>
        private async Task InitializeAsync()
        {
            if (AppData.CompletedSurveyModels.ContainsKey(this.PartialSurveyModel.Id))
            {
                this.CompletedSurveyModel = AppData.CompletedSurveyModels[this.PartialSurveyModel.Id];
            }
            else
            {
                await this.LoadCompletedSurveyAsync();
            }
        }

        /// <summary>
        /// Any exception or null result leaves CompletedSurveyModel as it was; a fetched record is
        /// cached under its own Id, replacing any earlier entry.
        /// </summary>
        private async Task LoadCompletedSurveyAsync()
        {
            try
            {
                CompletedSurveyModel completedSurveyModel = await SharedAPIRequests.GetCompletedSurveyById(this.PartialSurveyModel.Id);
                if (completedSurveyModel != null)
                {
                    this.CompletedSurveyModel = completedSurveyModel;
                    AppData.CompletedSurveyModels[completedSurveyModel.Id] = completedSurveyModel;
                }
            }
            catch (Exception)
            {
            }
        }

        #region Commands
        private async Task RedirectToCompletedSurvey()
        {
            this.IsBusy = true;
            if (this.CompletedSurveyModel == null)
            {
                await this.LoadCompletedSurveyAsync();
            }
            // A survey that still failed to load is not opened; a later tap tries again.
            if (this.CompletedSurveyModel != null)
            {
                AppData.CompletedSurveyModel = this.CompletedSurveyModel;
                await this.NavigationService.NavigateToAsync<CompletedSurveyViewModel>();
            }
            this.IsBusy = false;
        }

        public ICommand RedirectToCompletedSurveyCommand => new Command(async () => await RedirectToCompletedSurvey());
        #endregion
    }
}
