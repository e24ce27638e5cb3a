/*
 * Runs a survey page that shows one question at a time and rebuilds the answer input for it on
 * each refresh. UpdateUI hides the error message, removes the previous answer view, relabels the
 * buttons from CurrentQuestionIndex, and then builds a new answer view chosen by the current
 * question's type. That view is prefilled from the Answers dictionary, which is keyed by question
 * id. Its view model is stored in ViewModel.AnswerField, and the next-button checks read from
 * there. The _answerFieldView field links each refresh to the next so that the old input can be
 * taken out of the grid.
 */
using System;
using MyMedicineApp.ViewModels;
using MyMedicineShared.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyMedicineApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TakeSurveyView : ContentPage
    {
        /// <summary>
        /// The answer view now in the grid, kept so the next refresh can remove it before adding
        /// another; null before the first one is added.
        /// </summary>
        View _answerFieldView;

        public TakeSurveyViewModel ViewModel { get; set; }

        public TakeSurveyView()
        {
            InitializeComponent();
            // UpdateUI reads ViewModel right away, so InitializeComponent must have set a
            // TakeSurveyViewModel as the binding context by this point.
            ViewModel = BindingContext as TakeSurveyViewModel;
            UpdateUI();
            DeviceSpecificUI();
        }


        /// <summary>
        /// Only iOS gets a 30-unit top margin; Android and every other platform get zero margin.
        /// </summary>
        void DeviceSpecificUI()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    this.Content.Margin = new Thickness(0, 0, 0, 0);
                    break;

                case Device.iOS:
                    this.Content.Margin = new Thickness(0, 30, 0, 0);
                    break;

                default:
                    this.Content.Margin = new Thickness(0, 0, 0, 0);
                    break;
            }
        }

        /// <summary>
        /// Refreshes the page from the view model's current state, including the button labels
        /// worked out from CurrentQuestionIndex.
        /// </summary>
        void BackButton_Clicked(object sender, EventArgs e)
        {
            UpdateUI();
        }

        void NextButton_Clicked(object sender, EventArgs e)
        {
            // Must have option selected (if multiple choice) otherwise display error message and don't navigate to next question
            if (ViewModel.AnswerField.PossibleAnswer == null)
            {
                // Returning here keeps the page on this question and also avoids reading
                // AnswerText from a null answer in the next check.
                errorMessage.Text = "Please select an answer to the question.";
                errorMessage.IsVisible = true;
                return;
            }

            // Must have text if short answer, must have option selected if multiple choice. Don't navigate to next question if missing.
            if (String.IsNullOrEmpty(ViewModel.AnswerField.PossibleAnswer.AnswerText.Trim()))
            {
                // Whitespace-only input is cleared, so an entry of "   " becomes "" before the
                // error is shown.
                ViewModel.AnswerField.PossibleAnswer.AnswerText = String.Empty;
                errorMessage.Text = "Please enter an answer to the question.";
                errorMessage.IsVisible = true;
                return;
            }

            // Go to next page
            UpdateUI();
        }

        void UpdateUI()
        {         
            // Hidden on every refresh so a message from an earlier failed attempt does not carry
            // over to the new view.
            errorMessage.IsVisible = false;
            RemoveAnswerField();
            UpdateButtons();
            UpdateAnswerField();
        }

        void RemoveAnswerField()
        {
            if(_answerFieldView != null)
            {
                takeSurveyGrid.Children.Remove(_answerFieldView);
            }
        }

        void UpdateButtons()
        {
            // Show cancel instead of back if first question
            if (ViewModel.CurrentQuestionIndex <= 0)
            {
                backButton.Text = "Cancel";
            }
            else
            {
                backButton.Text = "Back";
            }

            // Display submit button if last question
            if (ViewModel.CurrentQuestionIndex >= ViewModel.SurveyModel.Questions.Count - 1)
            {
                nextButton.Text = "Submit";
            }
            else
            {
                nextButton.Text = "Next";
            }
        }

        void UpdateAnswerField()
        {
            PossibleAnswerModel possibleAnswerModel = null;

            // If question has already been answered, pass in possible answer
            if (ViewModel.Answers.ContainsKey(ViewModel.QuestionModel.Id))
            {
                possibleAnswerModel = ViewModel.Answers[ViewModel.QuestionModel.Id];
            }

            switch (ViewModel.QuestionModel.QuestionType.TypeOfQuestion)
            {
                case SharedEnumerations.QuestionType.Rating:
                    CreateRating(possibleAnswerModel);
                    break;

                case SharedEnumerations.QuestionType.MultipleChoice:
                    CreateMultipleChoice(possibleAnswerModel);
                    break;

                case SharedEnumerations.QuestionType.DropDown:
                    CreateDropDown(possibleAnswerModel);
                    break;

                case SharedEnumerations.QuestionType.ShortAnswer:
                    CreateShortAnswer(possibleAnswerModel);
                    break;

                // For an unknown type no view is added, and AnswerField keeps whatever was set for
                // the previous question.
                default:
                    break;
            }
        }

        void CreateRating(PossibleAnswerModel possibleAnswerModel)
        {
            var ratingAnswerView = new RatingAnswerView(ViewModel.QuestionModel, possibleAnswerModel);
            // The same assignment appears in each Create method, so the checks in
            // NextButton_Clicked always read the control that is now on screen.
            ViewModel.AnswerField = ratingAnswerView.ViewModel;
            AddAnswerField(ratingAnswerView);
        }

        void CreateMultipleChoice(PossibleAnswerModel possibleAnswerModel)
        {
            var multipleChoiceAnswerView = new MultipleChoiceAnswerView(ViewModel.QuestionModel, possibleAnswerModel);
            ViewModel.AnswerField = multipleChoiceAnswerView.ViewModel;
            AddAnswerField(multipleChoiceAnswerView);
        }

        void CreateDropDown(PossibleAnswerModel possibleAnswerModel)
        {
            var dropdownAnswerView = new DropdownAnswerView(ViewModel.QuestionModel, possibleAnswerModel);
            ViewModel.AnswerField = dropdownAnswerView.ViewModel;
            AddAnswerField(dropdownAnswerView);
        }

        void CreateShortAnswer(PossibleAnswerModel possibleAnswerModel)
        {
            var shortAnswerView = new ShortAnswerView(ViewModel.QuestionModel, possibleAnswerModel);
            ViewModel.AnswerField = shortAnswerView.ViewModel;
            AddAnswerField(shortAnswerView);
        }

        void AddAnswerField(View view)
        {
            if(view != null)
            {
                _answerFieldView = view;
                // Puts the view in column 0, row 1 of takeSurveyGrid, the cell that
                // RemoveAnswerField clears on the next refresh.
                takeSurveyGrid.Children.Add(view, 0, 1);
            }
        }
    }
}
