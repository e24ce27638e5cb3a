/*
 * Exposes one GeneralInformationModel, created along with the view model, for a view to bind to.
 */
using MyMedicineApp.Models;
using MyMedicineApp.ViewModels.Base;

namespace MyMedicineApp.ViewModels
{
    public class GeneralInformationViewModel : ViewModelBase
    {
        public GeneralInformationModel GeneralInformationModel { get; set; } = new GeneralInformationModel();

        public GeneralInformationViewModel()
        {

        }
    }
}
