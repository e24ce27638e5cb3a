/*
 * Displays one possible answer of a multiple-choice question by binding a
 * MultipleChoicePossibleAnswerViewModel built from the answer model; MultipleChoiceAnswerView
 * reads that view model's PossibleAnswerModel when this view is selected.
 */
using MyMedicineApp.ViewModels;
using MyMedicineShared.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyMedicineApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultipleChoicePossibleAnswerView : ContentView
    {
        public MultipleChoicePossibleAnswerViewModel ViewModel { get; set; }

        public MultipleChoicePossibleAnswerView(PossibleAnswerModel possibleAnswerModel)
        {
            InitializeComponent();

            ViewModel = new MultipleChoicePossibleAnswerViewModel(possibleAnswerModel);
            BindingContext = ViewModel;
        }
    }
}
