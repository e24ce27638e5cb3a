/*
 * Application entry class: the constructor loads the XAML-defined components, and OnStart resolves
 * INavigationService from ViewModelLocator and starts its asynchronous initialization.
 */
using System.Threading.Tasks;
using MyMedicineApp.Services;
using MyMedicineApp.Views;
using MyMedicineApp.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace MyMedicineApp
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
        }

        private async Task InitNavigation()
        {
            var navigationService = ViewModelLocator.Resolve<INavigationService>();
            await navigationService.InitializeAsync();
        }

        protected override void OnStart()
        {
			// Handle when your app starts
            base.OnStart();

            // The task is not awaited, so OnStart returns while navigation setup may still be
            // running.
            InitNavigation();
        }

        protected override void OnSleep()
        {
			// Handle when your app sleeps
        }

        protected override void OnResume()
        {
			// Handle when your app resumes
        }
    }
}
