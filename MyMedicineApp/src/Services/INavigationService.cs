using System.Threading.Tasks;
using MyMedicineApp.ViewModels.Base;

namespace MyMedicineApp.Services
{
    /// <summary>
    /// Moves between pages by view model; the app and the view models reach it through
    /// ViewModelLocator.
    /// </summary>
    public interface INavigationService
    {
        /// <summary>
        /// Shows the first page: Log In when nobody is signed in, else the Main Menu.
        /// </summary>
        Task InitializeAsync();

        /// <summary>
        /// Pushes the page of the given view model.
        /// </summary>
        Task NavigateToAsync<TViewModel>() where TViewModel : ViewModelBase;

        /// <summary>
        /// Goes back one page, never past the root.
        /// </summary>
        Task NavigatePopAsync();

        /// <summary>
        /// Removes the page just below the current one.
        /// </summary>
        Task RemoveLastFromBackStackAsync();

        /// <summary>
        /// Removes every page below the current one.
        /// </summary>
        Task RemoveBackStackAsync();
    }
}
