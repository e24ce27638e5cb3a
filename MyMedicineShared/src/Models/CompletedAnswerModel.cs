namespace MyMedicineShared.Models
{
    /*
     * The CompletedAnswerModel class holds information 
     * on a CompletedAnswerModel A CompletedAnswerModel is the 
     * answer to a question, and is composed of the question being
     * answered, the completedSurvey to which the question belongs, and the answer the patient gave.
     */
    public class CompletedAnswerModel
    {
        /// <summary>
        /// Database id of the answer.
        /// </summary>
        public int Id { get; set; } // Database id

        public string Answer { get; set; } // The answer given to the question

        /// <summary>
        /// This must match Question.Id when Question is set.
        /// </summary>
        public int QuestionId { get; set; } // Id of the question

        /// <summary>
        /// This must match CompletedSurvey.Id when CompletedSurvey is set. The back reference
        /// creates a cycle, which JSON serialization has to handle.
        /// </summary>
        public int CompletedSurveyId { get; set; } // Id of the completed survey the question
        // belongs to

        public virtual QuestionModel Question { get; set; } // Navigational property; gives the QuestionModel
        // associated with the question id

        public virtual CompletedSurveyModel CompletedSurvey { get; set; } // Navigational property; gives the 
        // CompletedSurvey associated with the CompletedSurveyId
    }
}
