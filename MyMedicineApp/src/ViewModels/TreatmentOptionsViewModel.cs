/*
 * Turns the patient's treatment list into one expanded entry per disease, each listing that
 * disease's treatment descriptions as sections.
 */
using MyMedicineApp.Models;
using MyMedicineApp.Validations;
using MyMedicineApp.ViewModels.Base;
using MyMedicineShared.Models;
using System.Collections.Generic;

namespace MyMedicineApp.ViewModels
{
    public class TreatmentOptionsViewModel : ViewModelBase
    {
        private List<TreatmentModel> _treatmentModels;
        private Dictionary<string, List<string>> _organizedTreatments;

        public List<EntryModel> EntryModels { get; set; } = new List<EntryModel>();

        public TreatmentOptionsViewModel()
        {
            this._treatmentModels = AppData.PatientModel.TreatmentList;
            this._organizedTreatments = new Dictionary<string, List<string>>();

            // Groups descriptions under their DiseaseName, keeping list order within each group;
            // for example (A, x), (B, y), (A, z) gives A: x, z and B: y.
            foreach (TreatmentModel treatmentModel in this._treatmentModels)
            {
                if (this._organizedTreatments.ContainsKey(treatmentModel.DiseaseName))
                {
                    this._organizedTreatments[treatmentModel.DiseaseName].Add(treatmentModel.Description);
                }
                else
                {
                    this._organizedTreatments[treatmentModel.DiseaseName] = new List<string>
                    {
                        treatmentModel.Description
                    };
                }
            }

            // Ids count up from 0 in the order the dictionary enumerates its keys; if A comes
            // first, A is entry 0 with sections x and z, and B is entry 1 with y.
            int id = 0;
            foreach (string key in this._organizedTreatments.Keys)
            {
                EntryModel entryModel = new EntryModel
                {
                    Id = id,
                    Title = key,
                    IsExpanded = new ValidatableObject<bool>
                    {
                        Value = true
                    },
                    SectionModels = new List<SectionModel>()
                };

                foreach (string treatment in this._organizedTreatments[key])
                {
                    entryModel.SectionModels.Add(new SectionModel
                    {
                        Text = treatment
                    });
                }
                id++;
                this.EntryModels.Add(entryModel);
            }
        }
    }
}
