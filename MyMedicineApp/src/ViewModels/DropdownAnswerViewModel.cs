/*
 * Holds a dropdown question and an optional earlier answer, and exposes both as the IAnswerField
 * members for a view to bind to.
 */
using MyMedicineApp.ViewModels.Base;
using MyMedicineShared.Models;

namespace MyMedicineApp.ViewModels
{
    public class DropdownAnswerViewModel : ViewModelBase, IAnswerField
    {
        public QuestionModel QuestionModel { get; set; }

        public PossibleAnswerModel PossibleAnswer { get; set; }

        public DropdownAnswerViewModel(QuestionModel questionModel, PossibleAnswerModel possibleAnswerModel = null)
        {
            QuestionModel = questionModel;
            // Stays null when no earlier answer is passed in.
            PossibleAnswer = possibleAnswerModel;
        }
    }
}
