/*
 * Backs a rating question whose bounds and step come from the question type's restriction. The
 * current value is kept in a validatable double. The answer is read and written as a
 * PossibleAnswerModel whose text holds that number.
 */
using MyMedicineApp.Validations;
using MyMedicineApp.ViewModels.Base;
using MyMedicineShared.Models;

namespace MyMedicineApp.ViewModels
{
    public class RatingAnswerViewModel : ViewModelBase, IAnswerField
    {
        public int Min { get; set; }

        public int Max { get; set; }

        public int StepValue { get; set; }

        #region IAnswerField members

        public QuestionModel QuestionModel { get; set; }

        /// <summary>
        /// Contains the answer as an int
        /// </summary>
        public PossibleAnswerModel PossibleAnswer
        {
            // Builds a new answer object on every read, with Id -1 and the rating as text; for
            // example, a rating of 3 gives the text "3".
            get => new PossibleAnswerModel() { Id = -1, AnswerText = Rating.Value.ToString(), Question = QuestionModel };
            set
            {
                // A null answer, or text that does not parse as a double, leaves the current
                // rating unchanged.
                if (value != null)
                    if (double.TryParse(value.AnswerText, out double parsedRating))
                    {
                        Rating.Value = parsedRating;
                    }
            }
        }

        public ValidatableObject<double> Rating { get; set; } = new ValidatableObject<double>();

        #endregion IAnswerField members

        /// <summary>
        /// Default constructor for a rating answer
        /// </summary>
        /// <param name="questionModel"></param>
        /// <param name="possibleAnswerModel"></param>
        public RatingAnswerViewModel(QuestionModel questionModel, PossibleAnswerModel possibleAnswerModel = null)
        {
            QuestionModel = questionModel;
            Max = questionModel.QuestionType.Restriction.Max;
            Min = questionModel.QuestionType.Restriction.Min;
            PossibleAnswer = possibleAnswerModel;
            StepValue = questionModel.QuestionType.Restriction.Step;
        }
    }
}
