/*
 * Code-behind for the main menu page: it takes its view model from the binding context set during
 * XAML loading, gives iOS a top margin, refreshes patient data each time the page appears, and
 * replays a slide-in animation of the menu entries whenever the page size changes.
 */
using System;
using MyMedicineApp.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyMedicineApp.Views {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenuView : ContentPage {

        public MainMenuViewModel ViewModel { get; set; }

        public MainMenuView() {
            InitializeComponent();

            // Stays null if the binding context is not a MainMenuViewModel, which is why
            // OnAppearing checks it.
            ViewModel = BindingContext as MainMenuViewModel;

            // Any size change, such as rotation, restarts the animation from its off-screen start.
            SizeChanged += MainMenuView_SizeChanged;

            DeviceSpecificUI();
        }

        protected override void OnAppearing() {
            base.OnAppearing();

            if (ViewModel != null) {
                // Not awaited, so OnAppearing returns without waiting for the update.
                ViewModel.UpdatePatientAsync();
            }
        }

        private void DeviceSpecificUI() {
            switch (Device.RuntimePlatform) {
                case Device.Android:
                    // Android-Specific code goes here
                    Content.Margin = new Thickness(0, 0, 0, 0);
                    break;
                case Device.iOS:
                    // iOS-Specific code goes here
                    Content.Margin = new Thickness(0, 30, 0, 0);
                    break;
                default:
                    // Code for other device types
                    Content.Margin = new Thickness(0,0,0,0);
                    break;
            }
        }

        private void MainMenuView_SizeChanged(object sender, EventArgs e) {
            Animate();
        }

        public async void Animate() {
            appName.Opacity = 0;
            // Each entry starts one page width to the right; the six 100 ms slides run one after
            // another, about 600 ms, before the 500 ms title fade.
            myProfile.TranslationX = Width;
            takeSurvey.TranslationX = Width;
            surveyHistory.TranslationX = Width;
            riskCalculator.TranslationX = Width;
            treatmentOptions.TranslationX = Width;
            generalInformation.TranslationX = Width;

            await generalInformation.TranslateTo(0, 0, 100, Easing.CubicOut);
            await treatmentOptions.TranslateTo(0, 0, 100, Easing.CubicOut);
            await riskCalculator.TranslateTo(0, 0, 100, Easing.CubicOut);
            await surveyHistory.TranslateTo(0, 0, 100, Easing.CubicOut);
            await takeSurvey.TranslateTo(0, 0, 100, Easing.CubicOut);
            await myProfile.TranslateTo(0, 0, 100, Easing.CubicOut);
            await appName.FadeTo(1, 500, Easing.CubicInOut);
        }
    }
}
