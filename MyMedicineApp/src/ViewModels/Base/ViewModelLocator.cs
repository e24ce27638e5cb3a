/*
 * Holds one TinyIoC container for the app and uses it both to resolve services and to bind views
 * to view models by naming convention. The static constructor fills the container before any
 * member of the class is used, so Resolve and the attached-property handler see these
 * registrations. A view opts in through the attached AutoWireViewModel property, whose handler
 * turns the view's type name into a view model type name, resolves it and makes it the view's
 * BindingContext.
 */
using MyMedicineApp.Services;
using System;
using System.Globalization;
using System.Reflection;
using TinyIoC;
using Xamarin.Forms;

namespace MyMedicineApp.ViewModels.Base
{
    public static class ViewModelLocator
    {
        private static TinyIoCContainer _container;

        /// <summary>
        /// Attached bool, false by default; its change handler does the wiring, so the value has to
        /// change for anything to happen.
        /// </summary>
        public static readonly BindableProperty AutoWireViewModelProperty =
            BindableProperty.CreateAttached("AutoWireViewModel", typeof(bool), typeof(ViewModelLocator), default(bool), propertyChanged: OnAutoWireViewModelChanged);

        public static bool GetAutoWireViewModel(BindableObject bindable)
        {
            return (bool)bindable.GetValue(ViewModelLocator.AutoWireViewModelProperty);
        }
        public static void SetAutoWireViewModel(BindableObject bindable, bool value)
        {
            bindable.SetValue(ViewModelLocator.AutoWireViewModelProperty, value);
        }

        static ViewModelLocator()
        {
            _container = new TinyIoCContainer();

            // View Models
            _container.Register<LoginViewModel>();
            _container.Register<MainMenuViewModel>();

            _container.Register<MyProfileViewModel>();
            _container.Register<TakeSurveyViewModel>();
            _container.Register<SurveyListViewModel>();
            _container.Register<SurveyEntryViewModel>();
            _container.Register<ResetPasswordViewModel>();
            _container.Register<SurveyHistoryViewModel>();
            _container.Register<RiskCalculatorViewModel>();
            _container.Register<ExpandableEntryViewModel>();
            _container.Register<CompletedSurveyViewModel>();
            _container.Register<SurveyListEntryViewModel>();
            _container.Register<TreatmentOptionsViewModel>();
            _container.Register<GeneralInformationViewModel>();

            // Services
            _container.Register<INavigationService, NavigationService>();
        }

        /// <summary>
        /// AsSingleton makes every later resolve of TInterface return the same T instance.
        /// </summary>
        public static void RegisterSingleton<TInterface, T>()
            where TInterface : class
            where T : class, TInterface =>
                _container.Register<TInterface, T>().AsSingleton();

        public static T Resolve<T>() where T : class => _container.Resolve<T>();

        /// <summary>
        /// Runs whenever the attached value changes and does not read newValue; bindables that are
        /// not Elements, and names that match no type, are left unbound.
        /// </summary>
        private static void OnAutoWireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as Element;

            if (view == null)
            {
                return;
            }
            // For example MyMedicineApp.Views.LoginView becomes
            // MyMedicineApp.ViewModels.LoginView, and the format below appends Model and the
            // view's assembly name, naming MyMedicineApp.ViewModels.LoginViewModel in that
            // assembly.
            string viewType = view.GetType().FullName.Replace(".Views.", ".ViewModels.");
            string viewAssemblyName = view.GetType().GetTypeInfo().Assembly.FullName;
            var viewModelType = Type.GetType(string.Format(CultureInfo.InvariantCulture, "{0}Model, {1}", viewType, viewAssemblyName));

            if (viewModelType == null)
            {
                return;
            }
            var viewModel = _container.Resolve(viewModelType);
            view.BindingContext = viewModel;
        }
    }
}
