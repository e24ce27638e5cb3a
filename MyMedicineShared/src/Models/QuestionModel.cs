using System.Collections.Generic;

namespace MyMedicineShared.Models
{
    /*
     * The Question Model is composed of the information that defines a question.
     * A question model will a question model will contain text, 
     * a question type, restriction (if any), possible answers (if any), and more.
     */
    public class QuestionModel
    {
        /// <summary>
        /// Database id of the question.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The text of the question shown to the patient.
        /// </summary>
        public string QuestionText { get; set; }

        /// <summary>
        /// Used only when PossibleAnswers is empty.
        /// </summary>
        public string Error { get; set; } // Error to display to client;
        // This error applies to questions which have no set answers. Currently, only
        // short answer questions have no set answers.

        public string QuestionPreface { get; set; }

        /// <summary>
        /// Decides how the question is rendered and which restriction applies.
        /// </summary>
        public QuestionTypeModel QuestionType { get; set; }

        /// <summary>
        /// May be empty or null for question types without set answers.
        /// </summary>
        public List<PossibleAnswerModel> PossibleAnswers { get; set; } // List of possible answers
        // available to the patient

    }
}
