/*
 * Describes one expandable entry of information: an id, a title, its sections, and an expanded
 * flag that a bound command flips.
 */
using MyMedicineApp.Validations;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace MyMedicineApp.Models
{
    public class EntryModel
    {
        public int Id { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Wrapping the flag in ValidatableObject makes changes to Value raise property-changed
        /// notifications for bindings.
        /// </summary>
        public ValidatableObject<bool> IsExpanded { get; set; } = new ValidatableObject<bool>();
        public List<SectionModel> SectionModels { get; set; }

        public EntryModel() { }

        public EntryModel(string title)
        {
            Title = title;
        }

        /// <summary>
        /// This is expression-bodied, so each read of the property builds a new Command around the
        /// same toggle method.
        /// </summary>
        public ICommand ToggleIsExpandedCommand => new Command(ToggleIsExpanded);

        private void ToggleIsExpanded()
        {
            IsExpanded.Value = !IsExpanded.Value;
        }
    }
}
