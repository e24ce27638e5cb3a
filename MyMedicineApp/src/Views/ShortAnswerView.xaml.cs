/*
 * Shows one short-answer question: it builds a view model from the question and an optional
 * possible answer, and sets it as the binding context, so the XAML-loaded controls bind to it.
 */
using MyMedicineApp.ViewModels;
using MyMedicineShared.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyMedicineApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShortAnswerView : ContentView
    {
        public QuestionModel QuestionModel { get; set; }
        public ShortAnswerViewModel ViewModel { get; set; }

        public ShortAnswerView(QuestionModel questionModel, PossibleAnswerModel possibleAnswerModel = null)
        {
            InitializeComponent();
            ViewModel = new ShortAnswerViewModel(questionModel, possibleAnswerModel);
            BindingContext = ViewModel;
            QuestionModel = questionModel;
        }
    }
}
