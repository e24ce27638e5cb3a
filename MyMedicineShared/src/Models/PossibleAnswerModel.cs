namespace MyMedicineShared.Models
{
    /*
     * Contains information about a PossibleAnswerModel.
     * Right now, only short answer questions will have possible answers attributed to them,
     * intended for validation.
     */
    public class PossibleAnswerModel
    {
        /// <summary>
        /// Database id of the possible answer.
        /// </summary>
        public int Id { get; set; } // Database id

        /// <summary>
        /// Back reference to the owning question. A question lists its possible answers, so the two
        /// refer to each other in a cycle.
        /// </summary>
        public QuestionModel Question { get; set; } // An instance of the question model that belongs
        // to this possibleAnswerModel

        public string AnswerText { get; set; } // The answer itself

        /// <summary>
        /// Shown when the patient's answer fails this check.
        /// </summary>
        public string Error { get; set; } // The error to be presented to the patient if the
        // question is not within spec.
    }
}
