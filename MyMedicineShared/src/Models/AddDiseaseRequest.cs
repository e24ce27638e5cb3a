/*
 * Carries a patient's email and a disease id to link them.
 */
namespace MyMedicineShared.Models
{
    public class AddDiseaseRequest
    {
        public string PatientEmail { get; set; }
        public int DiseaseId { get; set; }
    }
}
