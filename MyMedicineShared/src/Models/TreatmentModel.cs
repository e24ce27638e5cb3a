using System.ComponentModel.DataAnnotations;

namespace MyMedicineShared.Models
{
    /*
     * This is the treatment model.
     * A treatment models a given treatment to a disease.
     * A disease can have several treatments.
     */
    public class TreatmentModel
    {
        // Treatment id - Not required for database add
        public int Id { get; set; }

        // description - required
        [Required]
        public string Description { get; set; }

        // Name of disease the treatment is meant for - Display name - required
        [Required]
        [Display(Name = "Disease Name:")]
        public string DiseaseName { get; set; }

        
    }
}
