/*
 * Empty view model with only the base busy flag and navigation service.
 */
using MyMedicineApp.ViewModels.Base;

namespace MyMedicineApp.ViewModels
{
    public class RiskCalculatorViewModel : ViewModelBase
    {
        public RiskCalculatorViewModel()
        {

        }
    }
}
