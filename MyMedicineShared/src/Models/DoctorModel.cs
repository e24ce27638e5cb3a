using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using MyMedicineShared.Interfaces;

namespace MyMedicineShared.Models
{
    /**
     * This is the doctor model.
     * This model represents a doctor and implements
     * the UserModel base class. A doctor's specialties are also available,
     * and a patient that has been added to a doctor's profile can access their
     * information. This class is meant for Doctors who are using the app on their practice.
     * 
     * Required fields for DB additions: (plus all fields from UserModel): Specialty, password
     */
    public class DoctorModel : UserModel, IUnique
    {
        // Patients - Not required for db add, a list of patients whom this doctor has added.
        public List<PatientModel> Patients { get; set; }

        // DoctorId - Id in database - Not required for DB add.
        public int DoctorId { get; set; }

        // Doctor specialty - Required for DB add
        [Display(Name = "Specialty: ")]
        public string Specialty { get; set; }

        /// <summary>
        /// Cleared through DisableFirstTimeLogin on the server, not by setting it here.
        /// </summary>
        public bool IsFirstTimeLogin { get; set; }

        /// <summary>
        /// Returns DoctorId, which is separate from the PatientId space. Ids are only unique within
        /// one user type.
        /// </summary>
        public override int GetUniqueIdentifier()
        {
            return DoctorId;
        }
    }
}
