/*
 * Pairs a multiple-choice question with an optional answer as the IAnswerField members; both are
 * stored as given, and the answer stays null when omitted.
 */
using MyMedicineApp.ViewModels.Base;
using MyMedicineShared.Models;

namespace MyMedicineApp.ViewModels
{
    public class MultipleChoiceAnswerViewModel : ViewModelBase, IAnswerField
    {
        public QuestionModel QuestionModel { get; set; }

        public PossibleAnswerModel PossibleAnswer { get; set; }

        public MultipleChoiceAnswerViewModel(QuestionModel questionModel, PossibleAnswerModel possibleAnswerModel = null)
        {
            QuestionModel = questionModel;
            PossibleAnswer = possibleAnswerModel;
        }
    }
}
