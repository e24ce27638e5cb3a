/*
 * Shows the signed-in patient's profile by copying each field of AppData.PatientModel into a
 * bindable wrapper once, at construction, and offers a command that opens the password reset page.
 * Later changes to the patient model do not reach an existing instance.
 */
using MyMedicineApp.Models;
using MyMedicineApp.Validations;
using MyMedicineApp.ViewModels.Base;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace MyMedicineApp.ViewModels
{
    public class MyProfileViewModel : ViewModelBase
    {
        public ValidatableObject<string> FirstName { get; set; } = new ValidatableObject<string>();
        public ValidatableObject<string> MiddleName { get; set; } = new ValidatableObject<string>();
        public ValidatableObject<string> LastName { get; set; } = new ValidatableObject<string>();
        public ValidatableObject<string> EmailAddress { get; set; } = new ValidatableObject<string>();
        public ValidatableObject<string> Password { get; set; } = new ValidatableObject<string>();
        public ValidatableObject<string> Ethnicity { get; set; } = new ValidatableObject<string>();
        public ValidatableObject<string> Sex { get; set; } = new ValidatableObject<string>();
        public ValidatableObject<string> DateOfBirth { get; set; } = new ValidatableObject<string>();

        public MyProfileViewModel()
        {
            FirstName.Value = AppData.PatientModel.FirstName;
            MiddleName.Value = AppData.PatientModel.MiddleName;
            LastName.Value = AppData.PatientModel.LastName;
            EmailAddress.Value = AppData.PatientModel.Email;
            Password.Value = AppData.PatientModel.Password;
            Ethnicity.Value = AppData.PatientModel.Ethnicity;
            Sex.Value = AppData.PatientModel.Sex;
            // Date of birth is joined month first with slashes from each part's ToString text, so
            // parts 3, 7 and 1990 give 3/7/1990.
            DateOfBirth.Value = 
                AppData.PatientModel.Month.ToString() + 
                "/" + 
                AppData.PatientModel.Day.ToString() + 
                "/" + 
                AppData.PatientModel.Year.ToString();
        }

        #region Commands
        /// <summary>
        /// IsBusy stays true while the navigation call is awaited.
        /// </summary>
        private async void ResetPassword()
        {
            this.IsBusy = true;
            await this.NavigationService.NavigateToAsync<ResetPasswordViewModel>();
            this.IsBusy = false;
        }

        /// <summary>
        /// Each read of the property builds a new Command around ResetPassword.
        /// </summary>
        public ICommand ResetPasswordCommand => new Command(() => ResetPassword());
        #endregion
    }
}
