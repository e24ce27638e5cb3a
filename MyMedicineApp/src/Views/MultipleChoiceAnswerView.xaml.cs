/*
 * Lists a question's possible answers as tappable views and keeps at most one selected, shown with
 * a yellow background. UpdateUI creates one MultipleChoicePossibleAnswerView per answer,
 * preselects the one matching the view model's current answer and gives each a single-tap
 * recognizer. Every tap goes through Select, which updates SelectedPossibleAnswerView and
 * ViewModel.PossibleAnswer together.
 */
using System;
using MyMedicineApp.ViewModels;
using MyMedicineShared.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyMedicineApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultipleChoiceAnswerView : ContentView
    {
        public QuestionModel QuestionModel { get; set; }

        public MultipleChoiceAnswerViewModel ViewModel { get; set; }

        /// <summary>
        /// Highlighted answer view, or null when nothing is selected.
        /// </summary>
        public MultipleChoicePossibleAnswerView SelectedPossibleAnswerView { get; set; }

        public MultipleChoiceAnswerView(QuestionModel questionModel, PossibleAnswerModel possibleAnswerModel = null)
        {
            InitializeComponent();

            ViewModel = new MultipleChoiceAnswerViewModel(questionModel, possibleAnswerModel);
            BindingContext = ViewModel;
            QuestionModel = questionModel;

            UpdateUI();
        }

        private void UpdateUI()
        {
            foreach (var possibleAnswerModel in QuestionModel.PossibleAnswers)
            {
                var possibleAnswerView = new MultipleChoicePossibleAnswerView(possibleAnswerModel);

                // Compared with == on the models rather than by Id, unlike the dropdown view.
                if (ViewModel.PossibleAnswer != null && ViewModel.PossibleAnswer == possibleAnswerModel)
                {
                    Select(possibleAnswerView);
                }

                var tapRecognizer = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };

                tapRecognizer.Tapped += TapGestureRecognizer_Tapped;

                possibleAnswerView.GestureRecognizers.Add(tapRecognizer);

                multipleChoiceAnswerStackLayout.Children.Add(possibleAnswerView);
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Tapped passes the view the recognizer was attached to as sender.
            if (!(sender is MultipleChoicePossibleAnswerView possibleAnswerView))
            {
                return;
            }

            Select(possibleAnswerView);
        }

        private void Select(MultipleChoicePossibleAnswerView possibleAnswerView)
        {
            // Highlighting first matters: if this view is already selected, the reset below turns
            // it transparent again, so a second tap deselects it.
            possibleAnswerView.BackgroundColor = Color.Yellow;

            if (SelectedPossibleAnswerView != null)
            {
                SelectedPossibleAnswerView.BackgroundColor = Color.Transparent;

                // Example: with A selected, tapping B leaves B yellow and A clear; tapping B again
                // clears B and sets PossibleAnswer to null.
                if (SelectedPossibleAnswerView == possibleAnswerView)
                {
                    SelectedPossibleAnswerView = null;
                    ViewModel.PossibleAnswer = null;
                }
                else
                {
                    SelectedPossibleAnswerView = possibleAnswerView;
                    ViewModel.PossibleAnswer = possibleAnswerView.ViewModel.PossibleAnswerModel;
                }
            }
            else
            {
                SelectedPossibleAnswerView = possibleAnswerView;
                ViewModel.PossibleAnswer = possibleAnswerView.ViewModel.PossibleAnswerModel;
            }
        }
    }
}
