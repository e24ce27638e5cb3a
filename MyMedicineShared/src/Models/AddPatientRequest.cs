/*
 * Pairs a doctor's email with a patient's email, for both adding and removing.
 */
namespace MyMedicineShared.Models
{
    public class AddPatientRequest
    {
        public string DoctorEmail { get; set; }
        public string PatientEmail { get; set; }
    }
}
