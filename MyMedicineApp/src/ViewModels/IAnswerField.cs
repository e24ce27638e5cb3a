using MyMedicineShared.Models;

namespace MyMedicineApp.ViewModels
{
    /// <summary>
    /// The view model of one question's answer input, whatever the question type.
    /// </summary>
    public interface IAnswerField
    {
        QuestionModel QuestionModel { get; }

        /// <summary>
        /// The answer given so far, or null when none is.
        /// </summary>
        PossibleAnswerModel PossibleAnswer { get; }
    }
}
