using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace MyMedicineShared.Models
{
    /*
     * The SurveyModel class defines a survey. A survey is defined by a list
     * of questions. A survey does not get sent back to the client. A survey is separate 
     * from a CompletedSurvey. A completed survey is a survey
     * that has been filled out with a patient's answers. A survey only contains questions.
     */
    public class SurveyModel
    {
        /// <summary>
        /// Database id of the survey.
        /// </summary>
        public int Id { get; set; } // Database ID
        /// <summary>
        /// Name is required by annotation validation.
        /// </summary>
        [Display(Name ="Survey Name")] 
        [Required]
        public string Name { get; set; } // name of survey
        /// <summary>
        /// Carries a validation message back to the client.
        /// </summary>
        public string Error { get; set; } // Error that is passed along to client; i.e "a question has a null field"

        /// <summary>
        /// Text shown before the questions.
        /// </summary>
        public string SurveyPreface { get; set; } // What should be displayed in the "preface" box of a survey
        
        /// <summary>
        /// Defaults to false.
        /// </summary>
        public bool SentBack { get; set; } // After a completed survey has been sent off for grading,
                                           // this flag is checked off. This is not necessarily a flag used by the server,
                                           // but it is useful information for the client.
        public List<QuestionModel> Questions { get; set; } // The questions that compose the survey.
    }
}
