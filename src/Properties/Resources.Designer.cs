using System.Drawing;
using System.Resources;

namespace ViewCreatorPro.Properties
{
    /// <summary>
    /// The images of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("ViewCreatorPro.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        private static Bitmap Image(string name)
        {
            return (Bitmap)ResourceManager.GetObject(name);
        }

        internal static Bitmap R { get { return Image("R"); } }
        internal static Bitmap G { get { return Image("G"); } }
        internal static Bitmap B { get { return Image("B"); } }
        internal static Bitmap Y { get { return Image("Y"); } }
        internal static Bitmap U { get { return Image("U"); } }
        internal static Bitmap V { get { return Image("V"); } }
        internal static Bitmap NoSignal { get { return Image("NoSignal"); } }
        internal static Bitmap Recording { get { return Image("Recording"); } }
        internal static Bitmap imagestartgrab { get { return Image("imagestartgrab"); } }
        internal static Bitmap imagestop { get { return Image("imagestop"); } }
        internal static Bitmap startrecord { get { return Image("startrecord"); } }
        internal static Bitmap stoprecord { get { return Image("stoprecord"); } }
        internal static Bitmap ImageSnapShot { get { return Image("ImageSnapShot"); } }
        internal static Bitmap ImageHideImage { get { return Image("ImageHideImage"); } }
        internal static Bitmap ImageFitSize { get { return Image("ImageFitSize"); } }
        internal static Bitmap ImageOriginalSize { get { return Image("ImageOriginalSize"); } }
        internal static Bitmap ImageZoomIn { get { return Image("ImageZoomIn"); } }
        internal static Bitmap ImageZoomOut { get { return Image("ImageZoomOut"); } }
        internal static Bitmap ImageFocusValue { get { return Image("ImageFocusValue"); } }
        internal static Bitmap imagefocuscross { get { return Image("imagefocuscross"); } }
    }
}
