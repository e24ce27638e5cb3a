/*
 * Login page code-behind that pushes its content 30 units down on iOS and fades the login layout
 * in over 500 ms each time the page size changes.
 */
using System;
using Xamarin.Forms;

namespace MyMedicineApp.Views
{
    public partial class LoginView : ContentPage
    {
        public LoginView()
        {
            InitializeComponent();
            SizeChanged += LoginView_SizeChanged;
            DeviceSpecificUI();
        }

        private void DeviceSpecificUI()
        {
            switch(Device.RuntimePlatform)
            {
                case Device.Android:
                    Content.Margin = new Thickness(0, 0, 0, 0);
                    break;
                case Device.iOS:
                    // Only iOS gets a top offset; Android and every other platform get zero
                    // margin.
                    Content.Margin = new Thickness(0, 30, 0, 0);
                    break;
                default:
                    Content.Margin = new Thickness(0, 0, 0, 0);
                    break;
            }
        }

        private async void LoginView_SizeChanged(object sender, EventArgs e)
        {
            // Resetting to 0 makes every resize replay the fade from fully invisible.
            loginStackLayout.Opacity = 0;
            await loginStackLayout.FadeTo(1, 500);
        }
    }
}
