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
            this.IsSurveyPreface.Value = false;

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

        private async Task LoadSurveyAsync()
        {
            try
            {
                SurveyModel surveyModel = await SharedAPIRequests.GetSurveyById(this.SurveyModel.Id);
                if (surveyModel != null)
                {
                    this.SurveyModel = surveyModel;
                    AppData.SurveyModels.Add(surveyModel.Id, surveyModel);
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
            if (this.SurveyModel == null)
            {
                await this.LoadSurveyAsync();
            }
            AppData.SurveyModel = this.SurveyModel;
            await this.NavigationService.NavigateToAsync<TakeSurveyViewModel>();
            this.IsBusy = false;
        }

        public ICommand RedirectToTakeSurveyCommand => new Command(async () => await RedirectToTakeSurveyAsync());
        #endregion
    }
}
