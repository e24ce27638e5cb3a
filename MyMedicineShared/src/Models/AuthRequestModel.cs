/*
 * Holds the login details posted to the doctor or patient auth routes; both fields are required,
 * and Password is marked for masked entry.
 */
using System.ComponentModel.DataAnnotations;

namespace MyMedicineShared.Models
{
    public class AuthRequestModel
    {
        // Email - required 
        [Required]
        public string Email { get; set; }

        // Password - required
        [Required(ErrorMessage = "Please enter your password")]
        [DataType(DataType.Password)]
        public string Password { get; set; }
    }
}
