/*
 * Code-behind for a XAML page that loads its markup, then sets the page content's margin by
 * runtime platform: 30 units of top margin on iOS and none elsewhere.
 */
using MyMedicineApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyMedicineApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResetPasswordView : ContentPage
    {
        public ResetPasswordView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because Content is built from the XAML markup.
            DeviceSpecificUI();
        }

        void DeviceSpecificUI()
        {
            switch (Xamarin.Forms.Device.RuntimePlatform)
            {
                case Xamarin.Forms.Device.Android:
                    Content.Margin = new Thickness(0, 0, 0, 0);
                    break;

                case Xamarin.Forms.Device.iOS:
                    Content.Margin = new Thickness(0, 30, 0, 0);
                    break;

                // Any platform other than Android or iOS gets the same zero margin as Android.
                default:
                    Content.Margin = new Thickness(0, 0, 0, 0);
                    break;
            }
        }
    }
}
