using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace MyMedicineShared.Models
{
    /**
    * This is the disease model.
    * This model represents a disease, its name
    * description, and more. It also holds the corresponding treatments
    * of the disease.
    * 
    * Required fields for database add: Name, DetailedDescription Description
    */
    public class DiseaseModel
    {
        // Id - Not required for database add
        public int Id { get; set; }

        // Name - Display name - required
        [Required]
        [Display(Name = "Name")]
        public string Name { get; set; }

        // Description - required
        [Required]
        [Display(Name = "Description")]
        public string Description { get; set; }

        // DetailedDescription - Display name - required
        [Display(Name = "Detailed Description")]
        public string DetailedDescription { get; set; }

        // TreatmentList - not required, list of all treatments associated 
        // with this disease
        public List<TreatmentModel> TreatmentList { get; set; }
    }
}
