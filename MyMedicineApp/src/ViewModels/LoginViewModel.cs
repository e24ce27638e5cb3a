using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using MyMedicineApp.Models;
using MyMedicineApp.Validations;
using MyMedicineApp.ViewModels.Base;
using MyMedicineShared;
using MyMedicineShared.Models;
using Xamarin.Forms;

namespace MyMedicineApp.ViewModels
{
    /// <summary>
    /// ViewModel for the <see cref="LoginView"/> view.
    /// </summary>
    public class LoginViewModel : ViewModelBase
    {
        /// <summary>
        /// Set from the server response and stays false until a login succeeds.
        /// </summary>
        public bool IsLoginValid { get; set; }

        public ValidatableObject<string> EmailAddress { get; set; } = new ValidatableObject<string>();

        public ValidatableObject<string> Password { get; set; } = new ValidatableObject<string>();

        public ValidatableObject<string> ErrorMessage { get; set; } = new ValidatableObject<string>();

        /// <summary>
        /// Constructor for LoginViewModel.
        /// </summary>
        public LoginViewModel()
        {
            // Starts false so nothing treats the user as signed in before the server confirms it.
            IsLoginValid = false;
            AddValidations();
        }

        #region Validation

        /// <summary>
        /// Validates the email address entered by the user.
        /// </summary>
        /// <returns>True if no errors are found, false otherwise.</returns>
        private bool ValidateEmailAddress()
        {
            ErrorMessage.Value = string.Empty;
            return EmailAddress.Validate();
        }

        /// <summary>
        /// Validates the password entered by the user.
        /// </summary>
        /// <returns>True if no errors are found, false otherwise.</returns>
        private bool ValidatePassword()
        {
            ErrorMessage.Value = string.Empty;
            return Password.Validate();
        }

        /// <summary>
        /// Validates the email address and password entered by the user.
        /// </summary>
        /// <returns>True if no errors are found, false otherwise.</returns>
        private bool Validate()
        {
            // Clears any earlier error before the new attempt.
            ErrorMessage.Value = string.Empty;
            // Trimming happens before validation and before the value is sent to the server.
            EmailAddress.Value = EmailAddress.Value?.Trim();

            // The non-short-circuit & runs both validations, so both fields record their errors in
            // one pass.
            return EmailAddress.Validate() & Password.Validate();
        }

        #endregion Validation

        #region CommandLogic

        /// <summary>
        /// Navigates the user to the <see cref="ForgotPasswordView"/> view.
        /// </summary>
        private async void ForgotPasswordAsync()
        {
            IsBusy = true;

            await NavigationService.NavigateToAsync<ForgotPasswordViewModel>();

            IsBusy = false;
        }

        /// <summary>
        /// Checks if the email address and password entered by the user is a valid login.
        /// </summary>
        private async Task LogInAsync()
        {
            // IsBusy is cleared at the end of both the success path and the failure path.
            IsBusy = true;

            if (Validate())
            {
                AuthRequestModel authRequestModel = new AuthRequestModel
                {
                    Email = EmailAddress.Value,
                    Password = Password.Value

                };

                try
                {
                    //Check if the email address and password entered by the user is a valid login.
                    IsLoginValid = await SharedAPIRequests.UserIsAuthorized(authRequestModel, "patient");
                    if (IsLoginValid)
                    {
                        //Fetch the patient for the entered email address and store it for future use.
                        var patient = await SharedAPIRequests.GetPatientByEmail(EmailAddress.Value);
                        // Stored globally because other screens, such as the main menu refresh,
                        // read the patient's email from it.
                        AppData.PatientModel = patient;

                        // First-time users must set a new password before reaching the main menu.
                        if (patient.IsFirstTimeLogin)
                        {
                            //Navigate the user to the ResetPasswordView.
                            await NavigationService.NavigateToAsync<ResetPasswordViewModel>();

                            //Remove the LoginViewModel from the back stack.
                            await NavigationService.RemoveLastFromBackStackAsync();
                        }
                        else
                        {
                            await NavigationService.NavigateToAsync<MainMenuViewModel>();

                            //Remove the LoginViewModel from the back stack.
                            await NavigationService.RemoveLastFromBackStackAsync();
                        }
                    }
                    else
                    {
                        ErrorMessage.Value = "Invalid email address or password.";
                    }
                }
                catch (Exception)
                {
                    // Any exception during authorization, the patient lookup or navigation is
                    // shown as a connection failure.
                    ErrorMessage.Value = "Failed to connect to the server.";
                }
            }
            else
            {
                // The email error comes first; the password error is added on a new line only when
                // the password has errors.
                StringBuilder error = new StringBuilder();
                error.Append(EmailAddress.ErrorMessage);

                // Errors.Count is checked so no empty line is left when only the email address is
                // invalid.
                if (Password.Errors.Count > 0)
                {
                    error.Append(System.Environment.NewLine);
                    error.Append(Password.ErrorMessage);
                }

                ErrorMessage.Value = error.ToString();
            }
            IsBusy = false;
        }

        #endregion CommandLogic

        #region AddingValidations

        /// <summary>
        /// Adds validation rules to the different input fields.
        /// </summary>
        private void AddValidations()
        {
            EmailAddress.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = "An email address is required."
            });

            Password.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = "A password is required."
            });
        }

        #endregion AddingValidations

        #region ICommands

        // The command fields for this view.


        /// <summary>
        /// The ICommand for validating the email address entered by the user.
        /// </summary>
        public ICommand ValidateEmailAddressCommand => new Command(() => ValidateEmailAddress());

        /// <summary>
        /// The ICommand for validating the password entered by the user.
        /// </summary>
        public ICommand ValidatePasswordCommand => new Command(() => ValidatePassword());

        /// <summary>
        /// The ICommand for navigating the user to the <see cref="ForgotPasswordView"/> view.
        /// </summary>
        public ICommand ForgotPasswordCommand => new Command(() => ForgotPasswordAsync());

        /// <summary>
        /// The ICommand for logging the user in.
        /// </summary>
        public ICommand LogInCommand => new Command(async () => await LogInAsync());

        #endregion ICommands
    }
}
