// Stand-in for FFImageLoading.Svg.Forms, which no registry here serves: the app's XAML names
// SvgCachedImage, and here it is a plain Xamarin.Forms Image that draws nothing of the SVG.
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    /// <summary>
    /// A plain Image under the name the XAML uses.
    /// </summary>
    public class SvgCachedImage : Image
    {
    }
}
