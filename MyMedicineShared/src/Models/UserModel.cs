using System.ComponentModel.DataAnnotations;
using MyMedicineShared.Interfaces;

namespace MyMedicineShared.Models
{
    /*
     * This is the UserModel. It represents the base (general) class of all
     * user-types within the context of this software app.
     * 
     * REQUIRED FIELDS FOR A NEW USER TO BE ADDED TO THE DATABASE: Email, Password
     */

    public abstract class UserModel : IUnique
    {
        /// <summary>
        /// The user's names, as the profile shows them.
        /// </summary>
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }

        /// <summary>
        /// Email is required for every user type, and it is the key the email-based lookups use.
        /// </summary>
        [Required]
        public string Email { get; set; }

        /// <summary>
        /// Required on every user, so any model validated without a password fails.
        /// </summary>
        [Required(ErrorMessage = "Please enter your password")]
        [DataType(DataType.Password)]
        public string Password { get; set; }

        /// <summary>
        /// Subtypes return their own id field.
        /// </summary>
        public abstract int GetUniqueIdentifier();
    }
}
