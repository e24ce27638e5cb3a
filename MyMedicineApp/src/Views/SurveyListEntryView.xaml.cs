/*
 * Displays one survey in a list by wrapping the given SurveyModel in a SurveyListEntryViewModel,
 * which the XAML bindings read from.
 */
using MyMedicineApp.ViewModels;
using MyMedicineShared.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyMedicineApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyListEntryView : ContentView
    {
        public SurveyListEntryViewModel ViewModel { get; set; }
        public SurveyListEntryView(SurveyModel surveyModel)
        {
            InitializeComponent();
            ViewModel = new SurveyListEntryViewModel(surveyModel);
            // Child controls created by InitializeComponent inherit this context, so their XAML
            // bindings resolve against the view model.
            BindingContext = ViewModel;
            UpdateUI();
        }

        private void UpdateUI()
        {
            
        }
    }
}
