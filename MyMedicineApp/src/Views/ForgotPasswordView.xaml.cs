/*
 * Code-behind for a page that loads its compiled XAML and then sets the content's top margin per
 * platform: 30 units on iOS, zero on Android and elsewhere.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using MyMedicineApp.ViewModels;

namespace MyMedicineApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordView : ContentPage
    {
        public ForgotPasswordView ()
        {
            InitializeComponent();
            // Must follow InitializeComponent, since the margin code dereferences Content as set
            // by the XAML load.
            DeviceSpecificUI();
        }

        private void DeviceSpecificUI()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    Content.Margin = new Thickness(0, 0, 0, 0);
                    break;
                case Device.iOS:
                    Content.Margin = new Thickness(0, 30, 0, 0);
                    break;

                default:
                    Content.Margin = new Thickness(0, 0, 0, 0);
                    break;
            }
        }
    }
}
