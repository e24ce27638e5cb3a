namespace MyMedicineShared.Models
{
    /*
     * Holds information on an answer choice model
     * An example of one would be an option on a drop down box or multiple choice
     */
    public class AnswerChoiceModel
    {
        /// <summary>
        /// Database id of this choice.
        /// </summary>
        public int Id { get; set; } // Pretty self explanatory, DB Id

        /// <summary>
        /// Id of the PossibleAnswerModel this choice belongs to.
        /// </summary>
        public int PossibleAnswerId { get; set; }

        public string ChoiceText { get; set; } // The actual text of the answer
    }
}
