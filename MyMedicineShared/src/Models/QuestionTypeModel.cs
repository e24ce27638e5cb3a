using static MyMedicineShared.Models.SharedEnumerations;

namespace MyMedicineShared.Models
{
    /*
     * QuestionTypeModel contains information on a particular question type. A Question
     * type is what the question will be. i.e rating, short answer, dropdown, multiple choice, etc.
     */
    public class QuestionTypeModel
    {
        /// <summary>
        /// Database id of the question type.
        /// </summary>
        public int Id { get; set; } // Database ID
        /// <summary>
        /// Free text describing the type.
        /// </summary>
        public string Description { get; set; } // A description of the question type

        /// <summary>
        /// Stored as its int value, 0 to 3.
        /// </summary>
        public QuestionType TypeOfQuestion { get; set; } // An enum that is used in the QuestionType
        // dispatcher that determines which factory should be used to produce the question

        public RestrictonModel Restriction { get; set; } // Restrictions placed on the questionType.

    }
}
