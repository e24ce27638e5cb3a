using System;
using MyMedicineApp.Validations;
using MyMedicineApp.ViewModels.Base;
using MyMedicineShared.Models;

namespace MyMedicineApp.ViewModels
{
    /// <summary>
    /// Control used to for entering in short answers for a question
    /// </summary>
    public class ShortAnswerViewModel : ViewModelBase, IAnswerField
    {
        #region IAnswerField members

        public QuestionModel QuestionModel { get; set; }

        /// <summary>
        /// The answer entered in for the question if there is one
        /// </summary>
        public PossibleAnswerModel PossibleAnswer
        {
            // Builds a new answer on every read with Id -1 and the trimmed text, so "  yes "
            // becomes "yes".
            get => new PossibleAnswerModel() { Id = -1, AnswerText = ShortAnswer.Value.Trim(), Question = QuestionModel };
            set
            {
                // A null answer clears the field to an empty string, so later trimming has a
                // string to work on.
                if (value != null)
                    ShortAnswer.Value = value.AnswerText;
                else
                    ShortAnswer.Value = string.Empty;
            }
        }

        public ValidatableObject<string> ShortAnswer { get; set; } = new ValidatableObject<string>();

        #endregion IAnswerField members


        /// <summary>
        /// Default constructor for a short answer
        /// </summary>
        /// <param name="questionModel"></param>
        /// <param name="possibleAnswerModel"></param>
        public ShortAnswerViewModel(QuestionModel questionModel, PossibleAnswerModel possibleAnswerModel = null)
        {
            QuestionModel = questionModel;
            PossibleAnswer = possibleAnswerModel;

            // The rule is added after the initial value is set and is only applied when Validate
            // is called.
            AddValidations();
        }

        private void AddValidations()
        {
            ShortAnswer.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = "The answer field cannot be left blank"
            });
        }
    }
}
