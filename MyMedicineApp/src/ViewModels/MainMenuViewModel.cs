using System.Threading.Tasks;
using System.Windows.Input;
using MyMedicineApp.Models;
using MyMedicineApp.ViewModels.Base;
using MyMedicineShared;
using MyMedicineShared.Models;
using Xamarin.Forms;

namespace MyMedicineApp.ViewModels
{
    public class MainMenuViewModel : ViewModelBase
    {
        public MainMenuViewModel()
        {

        }

        /// <summary>
        /// Called when the view appears so that any recently added treatment options will show up
        /// </summary>
        /// <returns></returns>
        public async Task UpdatePatientAsync()
        {
            // AppData.PatientModel must already be set by login, since its email is used to fetch
            // the patient again.
            AppData.PatientModel = await SharedAPIRequests.GetPatientByEmail(AppData.PatientModel.Email); ;
        }

        #region Navigation

        /// <summary>
        /// Each navigation method sets IsBusy around the await; IsBusy is cleared only after the
        /// navigation call returns.
        /// </summary>
        private async void MyProfileAsync()
        {
            IsBusy = true;

            await NavigationService.NavigateToAsync<MyProfileViewModel>();
            IsBusy = false;
        }

        /// <summary>
        /// Navigates the user to the <see cref="SurveyListview"/> view.
        /// </summary>
        private async void TakeSurveyAsync()
        {
            // Runs as async void, so a navigation exception is not caught here.
            IsBusy = true;
            await NavigationService.NavigateToAsync<SurveyListViewModel>();
            IsBusy = false;
        }

        /// <summary>
        /// Navigates the user to the <see cref="SurveyHistoryView"/> view.
        /// </summary>
        private async void SurveyHistoryAsync()
        {
            IsBusy = true;
            await NavigationService.NavigateToAsync<SurveyHistoryViewModel>();
            IsBusy = false;
        }

        /// <summary>
        /// Navigates the user to the <see cref="TreatmentOptionsView"/> view.
        /// </summary>
        private async void TreatmentOptionsAsync()
        {
            IsBusy = true;
            await NavigationService.NavigateToAsync<TreatmentOptionsViewModel>();
            IsBusy = false;
        }

        /// <summary>
        /// Navigates the user to the <see cref="GeneralInformationView"/> view.
        /// </summary>
        private async void GeneralInformationAsync()
        {
            IsBusy = true;
            await NavigationService.NavigateToAsync<GeneralInformationViewModel>();
            IsBusy = false;
        }

        /// <summary>
        /// Navigates the user to the <see cref="RiskCalculatorView"/> view.
        /// </summary>
        private async void RiskCalculatorAsync()
        {
            IsBusy = true;
            await NavigationService.NavigateToAsync<RiskCalculatorViewModel>();
            IsBusy = false;
        }

        #endregion Navigation

        #region ICommands

        /// <summary>
        /// The ICommand for navigating the uer to the <see cref="MyProfileView"/> page.
        /// </summary>
        public ICommand MyProfileCommand => new Command(() => MyProfileAsync());

        /// <summary>
        /// The ICommand for navigating the user to the <see cref="SurveyListView"/> view.
        /// This view lists all available surveys for a <see cref="Patient"/>.
        /// </summary>
        public ICommand TakeSurveyCommand => new Command(() => TakeSurveyAsync());

        /// <summary>
        /// The ICommand for navigating the user to the <see cref="SurveyHistoryView"/> view.
        /// </summary>
        public ICommand SurveyHistoryCommand => new Command(() => SurveyHistoryAsync());

        /// <summary>
        /// The ICommand for navigating the user to the <see cref="TreatmentOptionsView"/> view.
        /// </summary>
        public ICommand TreatmentOptionsCommand => new Command(() => TreatmentOptionsAsync());

        /// <summary>
        /// The ICommand for navigating the user to the <see cref="GeneralInformationView"/> view.
        /// </summary>
        public ICommand GeneralInformationCommand => new Command(() => GeneralInformationAsync());

        /// <summary>
        /// The ICommand for navigating the user to the <see cref="RiskCalculatorView"/> view.
        /// </summary>
        public ICommand RiskCalculatorCommand => new Command(() => RiskCalculatorAsync());

        #endregion ICommands
    }
}
