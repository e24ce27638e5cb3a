using System;
using System.Windows.Input;
using MyMedicineApp.Validations;
using MyMedicineApp.ViewModels.Base;
using MyMedicineShared;
using Xamarin.Forms;

namespace MyMedicineApp.ViewModels
{
    public class ForgotPasswordViewModel : ViewModelBase
    {
        public ValidatableObject<string> EmailAddress { get; set; } = new ValidatableObject<string>();

        public ValidatableObject<string> ErrorMessage { get; set; } = new ValidatableObject<string>();

        #region ContructorMembers

        /// <summary>
        /// Default constructor for ForgotPasswordViewModel.
        /// </summary>
        public ForgotPasswordViewModel()
        {
            AddValidations();
        }

        #endregion ContructorMembers

        #region Validation

        /// <summary>
        /// Validatesthe email address entered by the user.
        /// </summary>
        /// <returns>A bool indicating the state of validating the email address.</returns>
        private bool ValidateEmailAddress()
        {
            return EmailAddress.Validate();
        }

        /// <summary>
        /// Validates the email address entered by the user.
        /// Removes any leading and trailing whitespace that is entered in the email address field.
        /// </summary>
        /// <returns>True if no errors exist, false otherwise.</returns>
        private bool Validate()
        {
            ErrorMessage.Value = string.Empty;
            // Trimming happens before validation, so an address made only of spaces fails the
            // not-empty rule.
            EmailAddress.Value = EmailAddress.Value?.Trim();

            return EmailAddress.Validate();
        }

        #endregion Validation

        #region CommandLogic

        /// <summary>
        /// Sends an email to the user so they can
        /// change their password.
        /// </summary>
        private async void SendEmailAsync()
        {
            // Runs as async void from the command, so any exception is handled here; the server
            // call is wrapped in try/catch.
            IsBusy = true;

            if (Validate())
            {
                try
                {
                    // On success the page is popped back; on failure the user stays on the page
                    // and sees a message.
                    if (await SharedAPIRequests.EnablePatientOTC(EmailAddress.Value))
                    {
                        await NavigationService.NavigatePopAsync();
                    }
                    else
                    {
                        ErrorMessage.Value = "There was an error in resetting your password. Please try again.";
                    }
                }
                catch (Exception)
                {
                    ErrorMessage.Value = "Failed to connect to the server.";
                }
            }
            else
            {
                // Shows the validation message in the single error label.
                ErrorMessage.Value = EmailAddress.ErrorMessage;
            }
            IsBusy = false;
        }

        #endregion CommandLogic

        #region AddingValidations

        /// <summary>
        /// Adds validation rules to the form.
        /// </summary>
        private void AddValidations()
        {
            EmailAddress.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = "An email address is required."
            });
        }

        #endregion AddingValidations

        #region ICommands

        // The command fields for this Views.


        /// <summary>
        /// The ICommand for validating the email address.
        /// </summary>
        public ICommand ValidateEmailAddressCommand => new Command(() => ValidateEmailAddress());

        /// <summary>
        /// The ICommand for sending the email to the user.
        /// </summary>
        public ICommand SendEmailCommand => new Command(() => SendEmailAsync());

        #endregion ICommands
    }
}
