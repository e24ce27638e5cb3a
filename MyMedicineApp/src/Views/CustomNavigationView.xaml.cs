/*
 * Navigation page built from its XAML; either constructor loads that markup, optionally over a
 * given root page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyMedicineApp.Views
{
    public partial class CustomNavigationView : NavigationPage
    {
        public CustomNavigationView()
        {
            InitializeComponent();
        }

        public CustomNavigationView(Page root) : base(root)
        {
            InitializeComponent();
        }
    }
}
