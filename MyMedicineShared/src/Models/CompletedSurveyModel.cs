using System;
using System.Collections.Generic;

namespace MyMedicineShared.Models
{
    /*
     * Contains information about a CompletedSurvey. A CompletedSurvey is 
     * a survey completed by a patient. It will contain patient/survey information. 
     */
    public class CompletedSurveyModel
    {
        /// <summary>
        /// Database id of the completed survey.
        /// </summary>
        public int Id { get; set; } // Database ID
  
        public SurveyModel Survey { get; set; } // To what survey does this completed survey
        // belong
        public PatientModel Patient { get;  set; } // What patient has completed this survey
        /// <summary>
        /// Defaults to DateTime.MinValue when it is not set.
        /// </summary>
        public DateTime CompletedDate { get; set; } // Completed date of survey
        /// <summary>
        /// Each answer links back to this survey, so serializing the whole graph cycles.
        /// </summary>
        public List<CompletedAnswerModel> CompletedAnswersList { get; set; } // What answers 
        // have been given by the patient        
    }
}
