/*
 * Loads the profile page from its compiled XAML, then gives its content a top margin of 30 on iOS
 * and no margin on Android or any other platform.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyMedicineApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyProfileView : ContentPage
    {
        public MyProfileView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it sets the margin on Content, which the
            // XAML load creates.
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
                // Unlisted platforms get the same zero margin as Android.
                default:
                    Content.Margin = new Thickness(0, 0, 0, 0);
                    break;
            }
        }
    }
}
