using MyMedicineShared.Interfaces;
using System.Collections.Generic;

namespace MyMedicineShared.Models
{
    /// <summary>
    /// A patient user. Its lists are navigational and may be null when not loaded.
    /// </summary>
    public class PatientModel : UserModel, IUnique
    {
        // Navigational property to explain to the ORM which columns in the database should link together.
        public List<DoctorModel> DoctorList { get; set; }
        /// <summary>
        /// Diseases diagnosed for this patient.
        /// </summary>
        public List<DiseaseModel> DiseaseList { get; set; }
        /// <summary>
        /// Surveys assigned to this patient.
        /// </summary>
        public List<SurveyModel> PatientSurveyList { get; set; } // For navigational property for surveys
        /// <summary>
        /// Treatments for this patient.
        /// </summary>
        public List<TreatmentModel> TreatmentList { get; set; }
        /// <summary>
        /// Surveys this patient has completed.
        /// </summary>
        public List<CompletedSurveyModel> CompletedSurveyList { get; set; } // For navigational property for completed surveys
        /// <summary>
        /// The id returned by GetUniqueIdentifier.
        /// </summary>
        public int PatientId { get; set; } // id

        public string Ethnicity { get; set; }
        public string Sex { get; set; }
        /// <summary>
        /// The birthday is stored as three separate ints, each defaulting to 0 when unset.
        /// </summary>
        public int Month { get; set; }
        public int Day { get; set; }
        public int Year { get; set; }
      

        /// <summary>
        /// Marks a first login.
        /// </summary>
        public bool IsFirstTimeLogin { get; set; }

        /// <summary>
        /// Returns PatientId. It can collide with a DoctorId of the same value.
        /// </summary>
        public override int GetUniqueIdentifier()
        {
            // For use with sending emails, allows us to differentiate between one 
            // type of a model and another

            return PatientId;
        }
    }
}
