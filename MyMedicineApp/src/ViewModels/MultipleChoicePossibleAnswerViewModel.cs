/*
 * Wraps one PossibleAnswerModel so that a single choice of a multiple-choice question can be bound
 * as its own view model.
 */
using MyMedicineApp.ViewModels.Base;
using MyMedicineShared.Models;

namespace MyMedicineApp.ViewModels
{
    public class MultipleChoicePossibleAnswerViewModel : ViewModelBase
    {
        public PossibleAnswerModel PossibleAnswerModel { get; set; }

        public MultipleChoicePossibleAnswerViewModel(PossibleAnswerModel possibleAnswerModel)
        {
            PossibleAnswerModel = possibleAnswerModel;
        }
    }
}
