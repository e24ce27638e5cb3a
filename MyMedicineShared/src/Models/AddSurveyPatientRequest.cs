/*
 * Names by id the patient and the survey to assign to them.
 */
namespace MyMedicineShared.Models
{
    public class AddSurveyPatientRequest
    {
        public int PatientId { get; set; }
        public int SurveyId { get; set; }
    }
}
