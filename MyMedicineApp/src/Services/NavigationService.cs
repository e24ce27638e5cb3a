/*
 * Navigates between pages by view-model type. The requested type is mapped by name to a page type
 * in the same assembly, the page is created by reflection and shown inside a CustomNavigationView,
 * and its binding context is then initialized with the navigation parameter. InitializeAsync picks
 * the login or main-menu screen depending on whether AppData holds a patient. The other methods
 * pop the top page, or remove pages beneath it, from the stack of the application's main page.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Threading.Tasks;
using MyMedicineApp.ViewModels;
using MyMedicineApp.ViewModels.Base;
using MyMedicineApp.Views;
using MyMedicineShared.Models;
using Xamarin.Forms;

namespace MyMedicineApp.Services
{
    public class NavigationService : INavigationService
    {
        /// <summary>
        /// Requires the main page to be a CustomNavigationView holding at least two pages. The
        /// result is null if the page under the top has a BindingContext that is not a
        /// ViewModelBase.
        /// </summary>
        public ViewModelBase PreviousPageViewModel
        {
            get
            {
                var mainPage = Application.Current.MainPage as CustomNavigationView;
                return mainPage.Navigation.NavigationStack[mainPage.Navigation.NavigationStack.Count - 2].BindingContext as ViewModelBase;
            }
        }

        public NavigationService()
        {
        }

        public Task InitializeAsync()
        {
            // With no stored patient, the app starts at login; otherwise the login page is
            // skipped.
            if (Models.AppData.PatientModel == null)
            {
                return NavigateToAsync<LoginViewModel>();
            }
            else
            {
                return NavigateToAsync<MainMenuViewModel>();
            }
        }

        public async Task NavigatePopAsync()
        {
            await InternalNavigatePopAsync();
        }

        private async Task InternalNavigatePopAsync()
        {
            var mainPage = Application.Current.MainPage as CustomNavigationView;
            // Pops only when a page remains underneath, so the root page is never popped.
            if (mainPage.Navigation.NavigationStack.Count > 1)
            {
                await mainPage.PopAsync();
            }
        }

        public Task NavigateToAsync<TViewModel>() where TViewModel : ViewModelBase
        {
            return InternalNavigateToAsync(typeof(TViewModel), null);
        }

        public Task NavigateToAsync<TViewModel>(object parameter) where TViewModel : ViewModelBase
        {
            return InternalNavigateToAsync(typeof(TViewModel), parameter);
        }

        public Task RemoveLastFromBackStackAsync()
        {
            var mainPage = Application.Current.MainPage as CustomNavigationView;
            if (mainPage != null)
            {
                // Removes the page directly beneath the current one. Example: with the stack
                // [Login, Menu, Survey], Menu is removed and Survey sits on Login. At least two
                // pages are needed.
                mainPage.Navigation.RemovePage(mainPage.Navigation.NavigationStack[mainPage.Navigation.NavigationStack.Count - 2]);
            }

            // The work above is synchronous, so an already-completed task is returned.
            return Task.FromResult(true);
        }

        public Task RemoveBackStackAsync()
        {
            var mainPage = Application.Current.MainPage as CustomNavigationView;
            if (mainPage != null)
            {
                // Walks down from the page under the top to index 0, so every page except the
                // current one is removed. Going backward keeps the indices of pages not yet
                // visited valid as earlier removals shrink the stack.
                for (var i = mainPage.Navigation.NavigationStack.Count - 2; i >= 0; i--)
                {
                    var page = mainPage.Navigation.NavigationStack[i];
                    mainPage.Navigation.RemovePage(page);
                }
            }

            return Task.FromResult(true);
        }

        private async Task InternalNavigateToAsync(Type viewModelType, object parameter)
        {
            Page page = CreatePage(viewModelType, parameter);

            // The login page always replaces the whole main page with a new navigation container,
            // discarding any existing stack instead of pushing onto it.
            if (page is LoginView)
            {
                Application.Current.MainPage = new CustomNavigationView(page);
            }
            else
            {
                // Any other page is pushed onto the existing navigation container, or becomes the
                // root of a new one if the main page is not a CustomNavigationView.
                var navigationPage = Application.Current.MainPage as CustomNavigationView;
                if (navigationPage != null)
                {
                    await navigationPage.PushAsync(page);
                }
                else
                {
                    Application.Current.MainPage = new CustomNavigationView(page);
                }
            }

            // Initialization runs after the page is shown and receives the same parameter. It
            // requires the page's constructor to have set a ViewModelBase as its BindingContext.
            await (page.BindingContext as ViewModelBase).InitializeAsync(parameter);
        }

        Type GetPageTypeForViewModel(Type viewModelType)
        {
            // Every occurrence of "Model" is removed from the full name. Example:
            // MyMedicineApp.ViewModels.LoginViewModel becomes MyMedicineApp.Views.LoginView, so
            // views must follow this namespace and class naming.
            var viewName = viewModelType.FullName.Replace("Model", string.Empty);
            var viewModelAssemblyName = viewModelType.GetTypeInfo().Assembly.FullName;
            // Appends the view model's assembly name so that Type.GetType searches that assembly,
            // which means views must sit in the same assembly as their view models.
            var viewAssemblyName = string.Format(CultureInfo.InvariantCulture, "{0}, {1}", viewName, viewModelAssemblyName);
            return Type.GetType(viewAssemblyName);
        }

        Page CreatePage(Type viewModelType, object parameter)
        {
            Type pageType = GetPageTypeForViewModel(viewModelType);
            if (pageType == null)
            {
                // Thrown when no type matches the derived name, before any page is created.
                throw new Exception($"Cannot locate page type for {viewModelType}");
            }

            // The page type needs a public parameterless constructor. The result is null if the
            // type is not a Page.
            return Activator.CreateInstance(pageType) as Page;
        }
    }
}
