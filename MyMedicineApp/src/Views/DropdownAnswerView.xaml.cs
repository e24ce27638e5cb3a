/*
 * Shows a question's possible answers in a picker and copies the user's choice into a
 * DropdownAnswerViewModel built from the question and an optional earlier answer; the constructor
 * binds that view model before UpdateUI fills the picker.
 */
using System;
using MyMedicineApp.ViewModels;
using MyMedicineShared.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyMedicineApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DropdownAnswerView : ContentView
    {
        public QuestionModel QuestionModel { get; set; }

        public DropdownAnswerViewModel ViewModel { get; set; }

        public DropdownAnswerView(QuestionModel questionModel, PossibleAnswerModel possibleAnswerModel = null)
        {
            InitializeComponent();

            ViewModel = new DropdownAnswerViewModel(questionModel, possibleAnswerModel);
            BindingContext = ViewModel;
            QuestionModel = questionModel;

            UpdateUI();
        }

        private void UpdateUI()
        {
            picker.Items.Clear();

            for (int index = 0; index < ViewModel.QuestionModel.PossibleAnswers.Count; index++)
            {
                var possibleAnswerModel = ViewModel.QuestionModel.PossibleAnswers[index];

                picker.Items.Add(possibleAnswerModel.AnswerText);

                // Matches by Id: an earlier answer with Id 7 in third position sets SelectedIndex
                // to 2.
                if (ViewModel.PossibleAnswer != null && ViewModel.PossibleAnswer.Id == possibleAnswerModel.Id)
                {
                    picker.SelectedIndex = index;
                }
            }

            // Subscribed only after the picker is filled, so the preselection above does not write
            // back to the view model.
            picker.SelectedIndexChanged += Picker_SelectedIndexChanged;
        }

        private void Picker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!(sender is Picker picker))
            {
                return;
            }

            // Items were added in PossibleAnswers order, so the picker index maps straight to the
            // matching model.
            ViewModel.PossibleAnswer = ViewModel.QuestionModel.PossibleAnswers[picker.SelectedIndex];
        }
    }
}
