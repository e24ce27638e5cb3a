/*
 * Shows one completed survey by wrapping the given model in a view model for the XAML bindings to
 * read.
 */
using MyMedicineApp.ViewModels;
using MyMedicineShared.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyMedicineApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyEntryView : ContentView
    {
        public SurveyEntryView(CompletedSurveyModel completedSurveyModel)
        {
            InitializeComponent();
            // Each instance builds its own view model from the survey passed in.
            BindingContext = new SurveyEntryViewModel(completedSurveyModel);
        }
    }
}
