/*
 * Fills a survey list page once at construction: the view model is taken from the BindingContext
 * after the XAML loads, each survey model becomes an entry view in the stack layout, and the
 * content margin is then set per platform.
 */
using MyMedicineApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyMedicineApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyListView : ContentPage
    {
        public SurveyListViewModel ViewModel { get; set; }

        public SurveyListView()
        {
            InitializeComponent();

            // The cast throws if BindingContext holds another type.
            ViewModel = (SurveyListViewModel)BindingContext;

            UpdateUI();
            DeviceSpecificUI();
        }

        private void DeviceSpecificUI()
        {
            // some display issues require device-specific page alteration
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    this.Content.Margin = new Thickness(0, 0, 0, 0);
                    break;

                case Device.iOS:
                    // Only iOS gets a 30-unit top margin; every other platform gets zero.
                    this.Content.Margin = new Thickness(0, 30, 0, 0);
                    break;

                default:
                    this.Content.Margin = new Thickness(0, 0, 0, 0);
                    break;
            }
        }

        private void UpdateUI()
        {
            // With no surveys, the first child of the stack layout stays in place.
            if (ViewModel.SurveyModels.Count > 0)
            {
                // remove the 'no surveys' label
                surveyListStackLayout.Children.RemoveAt(0);

                foreach (var model in ViewModel.SurveyModels)
                {
                    surveyListStackLayout.Children.Add(new SurveyListEntryView(model));
                }
            }
        }
    }
}
