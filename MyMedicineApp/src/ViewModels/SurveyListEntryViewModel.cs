/*
 * Backs one row of the survey list: it starts from a survey summary, swaps in the full survey from
 * the AppData.SurveyModels cache or the server, and exposes its preface and whether there is one.
 * Tapping the row loads the survey if it is still not cached and passes it to TakeSurveyViewModel
 * through AppData.SurveyModel.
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
    public class SurveyListEntryViewModel : ViewModelBase
    {
        public SurveyModel SurveyModel { get; set; }

        public ValidatableObject<bool> IsSurveyPreface { get; set; } = new ValidatableObject<bool>();
        public ValidatableObject<string> SurveyPreface { get; set; } = new ValidatableObject<string>();

        public SurveyListEntryViewModel(SurveyModel surveyModel)
        {
            this.SurveyModel = surveyModel;
            // False until InitializeAsync has a survey to read, so the preface stays hidden
            // meanwhile.
            this.IsSurveyPreface.Value = false;

            // Not awaited; on a cache miss the preface fields are set once the fetch ends, from
            // the fetched survey or, if it failed, from the summary.
            InitializeAsync();
        }

        private async Task InitializeAsync()
        {
            if (AppData.SurveyModels.ContainsKey(this.SurveyModel.Id))
            {
                this.SurveyModel = AppData.SurveyModels[this.SurveyModel.Id];
            }
            else
            {
                await this.LoadSurveyAsync();
            }

            this.IsSurveyPreface.Value = !string.IsNullOrWhiteSpace(this.SurveyModel.SurveyPreface);
            this.SurveyPreface.Value = this.SurveyModel.SurveyPreface;
        }

        /// <summary>
        /// Exceptions and null results are swallowed, leaving SurveyModel as it was; a loaded
        /// survey is cached under its Id, replacing any earlier entry.
        /// </summary>
        private async Task LoadSurveyAsync()
        {
            try
            {
                SurveyModel surveyModel = await SharedAPIRequests.GetSurveyById(this.SurveyModel.Id);
                if (surveyModel != null)
                {
                    this.SurveyModel = surveyModel;
                    AppData.SurveyModels[surveyModel.Id] = surveyModel;
                }
            }
            catch (Exception)
            {

            }
        }

        #region Commands
        private async Task RedirectToTakeSurveyAsync()
        {
            this.IsBusy = true;
            // Only the cache holds the full survey; SurveyModel may still be the patient's summary of
            // it. A survey that still failed to load is not opened, and a later tap tries again.
            if (!AppData.SurveyModels.ContainsKey(this.SurveyModel.Id))
            {
                await this.LoadSurveyAsync();
            }
            if (AppData.SurveyModels.TryGetValue(this.SurveyModel.Id, out SurveyModel surveyModel))
            {
                AppData.SurveyModel = surveyModel;
                await this.NavigationService.NavigateToAsync<TakeSurveyViewModel>();
            }
            this.IsBusy = false;
        }

        public ICommand RedirectToTakeSurveyCommand => new Command(async () => await RedirectToTakeSurveyAsync());
        #endregion
    }
}
