// Stand-in for Xamarin.Essentials' display of a phone: one screen of fixed density.
namespace Xamarin.Essentials
{
    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(2);
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double density)
        {
            this.Density = density;
        }

        /// <summary>
        /// Screen pixels per layout unit.
        /// </summary>
        public double Density { get; }
    }
}
