/*
 * Risk calculator page whose content is built entirely from XAML. After loading it, the page
 * applies a top margin of 30 units on iOS and no margin on Android or any other platform. No other
 * logic lives in the code-behind.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyMedicineApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RiskCalculatorView : ContentPage
    {
        public RiskCalculatorView()
        {
            InitializeComponent();
            DeviceSpecificUI();
        }

        private void DeviceSpecificUI()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    this.Content.Margin = new Thickness(0, 0, 0, 0);
                    break;
                case Device.iOS:
                    this.Content.Margin = new Thickness(0, 30, 0, 0);
                    break;
                default:
                    this.Content.Margin = new Thickness(0, 0, 0, 0);
                    break;
            }
        }
    }
}
