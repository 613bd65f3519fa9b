namespace renbeRen.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// 强类型资源类（Properties/Resources.resx）
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("renbeRen.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap HighShelfChecked
        {
            get { return (Bitmap)ResourceManager.GetObject("HighShelfChecked", resourceCulture); }
        }

        internal static Bitmap HighShelfUnchecked
        {
            get { return (Bitmap)ResourceManager.GetObject("HighShelfUnchecked", resourceCulture); }
        }

        internal static Bitmap LowShelfChecked
        {
            get { return (Bitmap)ResourceManager.GetObject("LowShelfChecked", resourceCulture); }
        }

        internal static Bitmap LowShelfUnchecked
        {
            get { return (Bitmap)ResourceManager.GetObject("LowShelfUnchecked", resourceCulture); }
        }

        internal static Bitmap PeakChecked
        {
            get { return (Bitmap)ResourceManager.GetObject("PeakChecked", resourceCulture); }
        }

        internal static Bitmap PeakUnchecked
        {
            get { return (Bitmap)ResourceManager.GetObject("PeakUnchecked", resourceCulture); }
        }
    }
}
