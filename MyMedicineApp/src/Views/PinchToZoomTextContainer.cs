using Xamarin.Forms;

namespace MyMedicineApp.Views
{
    /// <summary>
    /// Holds one label of a topic's text as its content, so that a pinch on the topic finds the
    /// labels whose font size it changes. The entry view that builds it applies the size bounds.
    /// </summary>
    public class PinchToZoomTextContainer : ContentView
    {
        public Label Label { get; }

        public PinchToZoomTextContainer(Label label, int min, int max)
        {
            this.Label = label;
            this.Content = label;
        }
    }
}
