/*
 * Builds one expanded entry for reading a finished survey: the survey name as its title, the
 * completion date and time, then each question followed by the patient's answer. Its data comes
 * from AppData.CompletedSurveyModel, which has to be set before this view model is created, as the
 * survey entry and take-survey view models do before navigating here.
 */
using MyMedicineApp.Models;
using MyMedicineApp.Validations;
using MyMedicineApp.ViewModels.Base;
using MyMedicineShared.Models;
using System.Collections.Generic;

namespace MyMedicineApp.ViewModels
{
    public class CompletedSurveyViewModel : ViewModelBase
    {

        private CompletedSurveyModel _completedSurveyModel;
        public EntryModel EntryModel { get; set; }

        public CompletedSurveyViewModel()
        {
            this._completedSurveyModel = AppData.CompletedSurveyModel;

            this.EntryModel = new EntryModel
            {
                Id = 0,
                Title = this._completedSurveyModel.Survey.Name,
                IsExpanded = new ValidatableObject<bool>
                {
                    Value = true
                },
                SectionModels = new List<SectionModel>
                {
                    new SectionModel
                    {
                        Text = "Date: " + this._completedSurveyModel.CompletedDate.ToLongDateString()
                    },
                    new SectionModel
                    {
                        Text = "Time: " + this._completedSurveyModel.CompletedDate.ToLongTimeString()
                    }
                }
            };

            // Answers are read at the same position i as the questions, so CompletedAnswersList
            // must hold one answer per question in question order. For i = 1 with preface P, text
            // Q and answer Yes the sections are "2) P", "Q", then "Your Answer: Yes".
            for (int i = 0; i < this._completedSurveyModel.Survey.Questions.Count; i++)
            {
                // Check if the question has a preface, if it does the preface should come before the question  
                if (!string.IsNullOrWhiteSpace(this._completedSurveyModel.Survey.Questions[i].QuestionPreface))
                {
                    EntryModel.SectionModels.Add(new SectionModel
                    {
                        Text = (i + 1).ToString() + ") " + this._completedSurveyModel.Survey.Questions[i].QuestionPreface
                    });

                    EntryModel.SectionModels.Add(new SectionModel
                    {
                        Text = this._completedSurveyModel.Survey.Questions[i].QuestionText
                    });
                }
                else
                {
                    EntryModel.SectionModels.Add(new SectionModel
                    {
                        Text = (i + 1).ToString() + ") " + this._completedSurveyModel.Survey.Questions[i].QuestionText
                    });
                }

                // The answer line is flagged as a section header, unlike the question lines.
                EntryModel.SectionModels.Add(new SectionModel
                {
                    IsSectionHeader = true,
                    Text = "Your Answer: " + this._completedSurveyModel.CompletedAnswersList[i].Answer
                });
            }
        }
    }
}
