/*
 * Exposes the patient's survey list to the view; the property refers to the same list object as
 * AppData.PatientModel.PatientSurveyList, not a copy.
 */
using MyMedicineApp.Models;
using MyMedicineApp.ViewModels.Base;
using MyMedicineShared.Models;
using System.Collections.Generic;

namespace MyMedicineApp.ViewModels
{
    public class SurveyListViewModel : ViewModelBase
    {
        public List<SurveyModel> SurveyModels { get; set; }

        public SurveyListViewModel()
        {
            this.SurveyModels = AppData.PatientModel.PatientSurveyList;
        }
    }
}
