/*
 * Lets the patient choose a new password, either on first login or from the profile. Both fields
 * must be non-blank and equal; the new password and a cleared first-login flag are written to
 * AppData.PatientModel before the whole model is sent to the server, and the old values are put
 * back if that call or the following navigation throws. Validation, mismatch and server errors are
 * all shown through ErrorMessage.
 */
using MyMedicineApp.Models;
using MyMedicineApp.Validations;
using MyMedicineApp.ViewModels.Base;
using MyMedicineShared;
using System;
using System.Text;
using System.Windows.Input;
using Xamarin.Forms;

namespace MyMedicineApp.ViewModels
{
    public class ResetPasswordViewModel : ViewModelBase
    {
        public bool CanGoToPreviousPage { get; set; }
        public ValidatableObject<string> Password { get; set; } = new ValidatableObject<string>();
        public ValidatableObject<string> ConfirmPassword { get; set; } = new ValidatableObject<string>();
        public ValidatableObject<string> ErrorMessage { get; set; } = new ValidatableObject<string>();

        public ResetPasswordViewModel()
        {
            // The previous page is offered only when this is not the first login.
            this.CanGoToPreviousPage = !AppData.PatientModel.IsFirstTimeLogin;
            AddValidations();
        }

        #region Private Methods
        private bool ValidatePassword()
        {
            return this.Password.Validate();
        }

        private bool ValidateConfirmPassword()
        {
            return this.ConfirmPassword.Validate();
        }

        /// <summary>
        /// Clears the old error first; &amp;&amp; stops at the first failure, so ConfirmPassword is
        /// validated only when Password passes.
        /// </summary>
        private bool Validate()
        {
            this.ErrorMessage.Value = string.Empty;
            return this.Password.Validate() && this.ConfirmPassword.Validate();
        }

        private async void ResetPassword()
        {
            this.IsBusy = true;
            if (this.Validate())
            {
                if (this.Password.Value.Equals(this.ConfirmPassword.Value))
                {
                    // Old values are saved before being overwritten because UpdatePassword sends
                    // the whole patient model, which must already hold the new ones.
                    bool isFirstTimeLogin = AppData.PatientModel.IsFirstTimeLogin;
                    string password = AppData.PatientModel.Password;
                    AppData.PatientModel.Password = this.Password.Value;
                    AppData.PatientModel.IsFirstTimeLogin = false;
                    try
                    {
                        await SharedAPIRequests.UpdatePassword(AppData.PatientModel);
                        await this.NavigationService.NavigateToAsync<MainMenuViewModel>();

                        // After reaching the main menu both paths call RemoveBackStackAsync; only
                        // the non-first-login path also calls RemoveLastFromBackStackAsync.
                        if (isFirstTimeLogin)
                        {
                            await this.NavigationService.RemoveBackStackAsync();
                        }
                        else
                        {
                            await this.NavigationService.RemoveBackStackAsync();
                            await this.NavigationService.RemoveLastFromBackStackAsync();
                        }
                    }
                    catch (Exception)
                    {
                        // The server kept the old password, so the patient does too.
                        AppData.PatientModel.Password = password;
                        AppData.PatientModel.IsFirstTimeLogin = isFirstTimeLogin;
                        this.ErrorMessage.Value = "Failed to connect to the server.";
                    }
                }
                else
                {
                    this.ErrorMessage.Value = "The passwords do not match.";
                }
            }
            else
            {
                // Builds the message from the password's error text, adding the confirmation's on
                // a new line only when its Errors list is non-empty from its latest validation.
                StringBuilder sb = new StringBuilder();
                sb.Append(this.Password.ErrorMessage);
                if (ConfirmPassword.Errors.Count > 0)
                {
                    sb.Append(Environment.NewLine);
                    sb.Append(this.ConfirmPassword.ErrorMessage);
                }
                this.ErrorMessage.Value = sb.ToString();
            }

            this.IsBusy = false;
        }

        /// <summary>
        /// Both fields get only the non-blank rule, so any text with a non-whitespace character is
        /// accepted.
        /// </summary>
        private void AddValidations()
        {
            this.Password.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = "A password is required."
            });
            this.ConfirmPassword.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = "Please confirm your password."
            });
        }
        #endregion

        #region Commands
        /// <summary>
        /// These two commands validate a single field each, so one field's errors can be refreshed
        /// apart from the reset command.
        /// </summary>
        public ICommand ValidatePasswordCommand => new Command(() => this.ValidatePassword());
        public ICommand ValidateConfirmPasswordCommand => new Command(() => this.ValidateConfirmPassword());
        public ICommand ResetPasswordCommand => new Command(() => this.ResetPassword());
        #endregion
    }
}
