/*
 * Base for view models, giving each one the navigation service and a busy flag that the view can
 * bind to.
 */
using MyMedicineApp.Services;
using System.Threading.Tasks;

namespace MyMedicineApp.ViewModels.Base
{
    public abstract class ViewModelBase : ExtendedBindableObject
    {
        protected readonly INavigationService NavigationService;

        public ViewModelBase()
        {
            this.NavigationService = ViewModelLocator.Resolve<INavigationService>();
        }

        bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            // Notifies on every set, even when the value does not change.
            set
            {
                _isBusy = value;
                this.RaisePropertyChanged(() => this.IsBusy);
            }
        }

        public virtual Task InitializeAsync(object navigationData)
        {
            return Task.FromResult(false);
        }
    }
}
