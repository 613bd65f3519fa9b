using System.Drawing;

namespace renbeRen.lmUI
{
    /// <summary>
    /// 皮肤：目前只有一套
    /// </summary>
    public class lmSkin
    {
        public Color ThemeColor = Color.FromArgb(214, 228, 240);
    }

    public static class SkinManager
    {
        private static lmSkin _currentSkin = new lmSkin();

        public static lmSkin CurrentSkin
        {
            get { return _currentSkin; }
        }
    }
}
