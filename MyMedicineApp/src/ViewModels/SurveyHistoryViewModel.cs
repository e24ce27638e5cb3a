/*
 * Lists the patient's completed surveys, newest first, as expanded entries showing the survey name
 * and when it was completed, and offers a command that switches to the survey list.
 */
using MyMedicineApp.Models;
using MyMedicineApp.ViewModels.Base;
using MyMedicineShared.Models;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace MyMedicineApp.ViewModels
{
    public class SurveyHistoryViewModel : ViewModelBase
    {
        public List<CompletedSurveyModel> PartialSurveyModels { get; set; }
        public List<EntryModel> EntryModels { get; set; } = new List<EntryModel>();

        public SurveyHistoryViewModel()
        {
            this.PartialSurveyModels = AppData.PatientModel.CompletedSurveyList;
            // Assignment copies only the reference, so this sorts
            // AppData.PatientModel.CompletedSurveyList itself; comparing y to x puts a later
            // CompletedDate ahead of an earlier one.
            this.PartialSurveyModels.Sort((CompletedSurveyModel x, CompletedSurveyModel y) => y.CompletedDate.CompareTo(x.CompletedDate));

            foreach (CompletedSurveyModel completedSurveyModel in this.PartialSurveyModels)
            {
                // Entry Ids are left at their default; the single section holds the long date and
                // long time joined by a space.
                EntryModel entryModel = new EntryModel
                {
                    Title = completedSurveyModel.Survey.Name,
                    IsExpanded = new Validations.ValidatableObject<bool>
                    {
                        Value = true
                    },
                    SectionModels = new List<SectionModel>
                    {
                        new SectionModel
                        {
                            Text = completedSurveyModel.CompletedDate.ToLongDateString()
                                + " "
                                + completedSurveyModel.CompletedDate.ToLongTimeString()
                        }
                    }
                };

                this.EntryModels.Add(entryModel);
            }
        }

        #region Commands
        /// <summary>
        /// Navigates to the survey list, then calls RemoveLastFromBackStackAsync once the new page
        /// is shown.
        /// </summary>
        async void RedirectToSurveyList()
        {
            await this.NavigationService.NavigateToAsync<SurveyListViewModel>();
            await this.NavigationService.RemoveLastFromBackStackAsync();
        }

        public ICommand RedirectToSurveyListCommand => new Command(() => RedirectToSurveyList());
        #endregion
    }
}
