/*
 * Walks the patient through one survey a question at a time and uploads the answers after the last
 * one. The survey comes from AppData.SurveyModel, which must be set before construction;
 * CurrentQuestionIndex picks the shown question, and UpdateUI copies that question and the
 * progress into the bindable fields. Answers holds the chosen answer per question Id and becomes a
 * CompletedSurveyModel on submit. After a successful upload the patient is reloaded, the new
 * completed survey fetched, and the view moves to CompletedSurveyViewModel.
 */
using MyMedicineApp.Models;
using MyMedicineApp.Validations;
using MyMedicineApp.ViewModels.Base;
using MyMedicineShared;
using MyMedicineShared.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace MyMedicineApp.ViewModels
{
    public class TakeSurveyViewModel : ViewModelBase
    {
        #region Fields
        public SurveyModel SurveyModel { get; set; }
        public QuestionModel QuestionModel { get; set; }
        public int CurrentQuestionIndex { get; set; }
        public IAnswerField AnswerField { get; set; }
        /// <summary>
        /// Keyed by question Id, so revisiting a question replaces its earlier answer.
        /// </summary>
        public Dictionary<int, PossibleAnswerModel> Answers { get; set; } = new Dictionary<int, PossibleAnswerModel>();

        public ValidatableObject<string> QuestionPreface { get; set; } = new ValidatableObject<string>();
        public ValidatableObject<string> QuestionText { get; set; } = new ValidatableObject<string>();
        public ValidatableObject<string> QuestionProgress { get; set; } = new ValidatableObject<string>();
        public ValidatableObject<double> ProgressBar { get; set; } = new ValidatableObject<double>();
        #endregion

        public TakeSurveyViewModel()
        {
            this.SurveyModel = AppData.SurveyModel;
            this.UpdateUI();
        }

        #region Private Methods
        private async Task NextQuestionAsync()
        {
            this.IsBusy = true;

            // An answer counts only when one is selected and its text is not blank after trimming;
            // otherwise the call changes nothing but the busy flag.
            if (this.AnswerField.PossibleAnswer != null
                && !string.IsNullOrEmpty(this.AnswerField.PossibleAnswer.AnswerText.Trim()))
            {
                if (Answers.ContainsKey(this.QuestionModel.Id))
                {
                    Answers[this.QuestionModel.Id] = this.AnswerField.PossibleAnswer;
                }
                else
                {
                    Answers[this.QuestionModel.Id] = this.AnswerField.PossibleAnswer;
                }

                if (this.CurrentQuestionIndex < this.SurveyModel.Questions.Count - 1)
                {
                    // Net effect is a single step forward.
                    this.CurrentQuestionIndex = ++this.CurrentQuestionIndex;
                    this.UpdateUI();
                }
                else
                {
                    // The last question has been answered; progress shows full while the upload
                    // runs.
                    this.QuestionProgress.Value = "Uploading completed survey...";
                    this.ProgressBar.Value = 1;

                    // The newest completed survey is looked up only once this one is stored and the
                    // patient reloaded; otherwise the last question stays, to be submitted again.
                    if (await this.SubmitCompletedSurveyAsync())
                    {
                        try
                        {
                            // Reads the last entry of the patient list reloaded by
                            // SubmitCompletedSurveyAsync.
                            CompletedSurveyModel completedSurveyModel = await SharedAPIRequests.GetCompletedSurveyById(AppData.PatientModel.CompletedSurveyList[AppData.PatientModel.CompletedSurveyList.Count - 1].Id);
                            if (completedSurveyModel != null)
                            {
                                AppData.CompletedSurveyModel = completedSurveyModel;
                                await this.NavigationService.NavigateToAsync<CompletedSurveyViewModel>();
                                await this.NavigationService.RemoveLastFromBackStackAsync();
                            }
                        }
                        catch (Exception)
                        {
                            // Redraws the current question and progress over the uploading
                            // message; the stored answers are kept for another try.
                            this.UpdateUI();
                        }
                    }
                    else
                    {
                        this.UpdateUI();
                    }
                }
            }

            this.IsBusy = false;
        }

        /// <summary>
        /// Unlike NextQuestionAsync, stores the current selection without checking it, then steps
        /// back one question; on the first question it pops the page instead.
        /// </summary>
        private async Task PreviousQuestionAsync()
        {
            this.IsBusy = true;

            if (this.CurrentQuestionIndex > 0)
            {
                if (Answers.ContainsKey(this.QuestionModel.Id))
                {
                    Answers[this.QuestionModel.Id] = this.AnswerField.PossibleAnswer;
                }
                else
                {
                    Answers[this.QuestionModel.Id] = this.AnswerField.PossibleAnswer;
                }

                this.CurrentQuestionIndex = --this.CurrentQuestionIndex;
                this.UpdateUI();
            }
            else
            {
                await this.NavigationService.NavigatePopAsync();
            }

            this.IsBusy = false;
        }

        /// <summary>
        /// Sets IsBusy but leaves clearing it to the caller. Returns true only when the upload
        /// reports success and the patient reload then completes; any exception gives false.
        /// </summary>
        private async Task<bool> SubmitCompletedSurveyAsync()
        {
            this.IsBusy = true;
            CompletedSurveyModel completedSurveyModel = new CompletedSurveyModel
            {
                Survey = this.SurveyModel,
                Patient = AppData.PatientModel,
                CompletedAnswersList = new List<CompletedAnswerModel>()
            };

            // Each stored answer becomes one entry keyed by its question Id, in the dictionary's
            // enumeration order.
            foreach (int key in Answers.Keys)
            {
                CompletedAnswerModel completedAnswerModel = new CompletedAnswerModel
                {
                    QuestionId = key,
                    Answer = Answers[key].AnswerText
                };
                completedSurveyModel.CompletedAnswersList.Add(completedAnswerModel);
            }

            try
            {
                if (await SharedAPIRequests.AddCompletedSurvey(completedSurveyModel))
                {
                    // Refreshes AppData.PatientModel from the server; NextQuestionAsync then reads
                    // its CompletedSurveyList.
                    AppData.PatientModel = await SharedAPIRequests.GetPatientById(AppData.PatientModel.PatientId);
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        private void UpdateUI()
        {
            UpdateQuestion();
            UpdateProgressBar();
            UpdateQuestionProgress();
        }

        private void UpdateQuestion()
        {
            // Out-of-range indexes leave the shown question unchanged.
            if (0 <= this.CurrentQuestionIndex && this.CurrentQuestionIndex < this.SurveyModel.Questions.Count)
            {
                this.QuestionModel = this.SurveyModel.Questions[this.CurrentQuestionIndex];
                this.QuestionPreface.Value = this.QuestionModel.QuestionPreface;
                this.QuestionText.Value = this.QuestionModel.QuestionText;
            }
        }

        private void UpdateProgressBar()
        {
            // Counts questions already passed, so index 2 of 5 gives 0.4 and the first question 0;
            // the cast avoids integer division.
            this.ProgressBar.Value = (double)this.CurrentQuestionIndex / SurveyModel.Questions.Count;
        }

        private void UpdateQuestionProgress()
        {
            // One-based for display: index 2 of 5 shows Question 3/5.
            this.QuestionProgress.Value = "Question " + (this.CurrentQuestionIndex + 1) + "/" + this.SurveyModel.Questions.Count;
        }
        #endregion

        #region Commands
        public ICommand NextQuestionCommand => new Command(async () => await NextQuestionAsync());
        public ICommand PreviousQuestionCommand => new Command(async () => await PreviousQuestionAsync());
        /// <summary>
        /// Clears IsBusy itself, since SubmitCompletedSurveyAsync leaves it set.
        /// </summary>
        public ICommand SubmitCompletedSurveyCommand => new Command(async () =>
        {
            await SubmitCompletedSurveyAsync();
            this.IsBusy = false;
        });
        #endregion
    }
}
