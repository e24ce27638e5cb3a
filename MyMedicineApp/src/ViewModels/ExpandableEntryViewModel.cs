using MyMedicineApp.Models;
using MyMedicineApp.ViewModels.Base;

namespace MyMedicineApp.ViewModels
{
    /// <summary>
    /// The ExpandableEntryViewModel class is used to house the main functions for clasess that inherit it. 
    /// 
    /// Specifically the ExpandableEntryViewModel is used to in the <see cref="ViewModels.TreatmentOptionsViewModel"/> and
    /// the <see cref="ViewModels.SurveyHistoryViewModel"/>.
    /// </summary>
    public class ExpandableEntryViewModel : ViewModelBase
    {
        public EntryModel EntryModel { get; set; }

        public bool IsExpandable { get; set; }

        public bool IsExpanded
        {
            // EntryModel and its IsExpanded must be set before this is read.
            get => EntryModel.IsExpanded.Value;
        }

        public ExpandableEntryViewModel(bool isExpandable = true)
        {
            IsExpandable = isExpandable;
        }

        #region PublicMethods

        /// <summary>
        /// Used to set the quesiton tab to be expanded or collapsed.
        /// </summary>
        public void ToggleIsExpanded()
        {
            // A non-expandable entry leaves IsExpanded unchanged, but IsBusy is still set and then
            // cleared.
            IsBusy = true;
            if (IsExpandable)
            {
                EntryModel.IsExpanded.Value = !EntryModel.IsExpanded.Value;
            }
            IsBusy = false;
        }

        #endregion PublicMethods
    }
}
