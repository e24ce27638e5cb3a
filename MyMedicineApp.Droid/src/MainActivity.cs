/*
 * Android's launcher activity: on creation it initializes Xamarin.Forms with this activity and its
 * saved state, then loads the shared App.
 */
using Android.App;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace MyMedicineApp.Droid
{
    [Activity(Label = "MyMedicineApp", MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Forms.Init(this, bundle);
            LoadApplication(new App());
        }
    }
}
