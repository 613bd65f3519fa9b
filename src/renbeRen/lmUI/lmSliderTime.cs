/*
 * Delay slider counting tenths of a millisecond: index 37 shows 3.7ms, and index 500 shows 50.0ms.
 */
namespace renbeRen.lmUI
{
    /// <summary>
    /// 延时滑块：index 0..500，每格 0.1ms（0..50ms）
    /// </summary>
    public class lmSliderTime : lmSlider
    {
        public lmSliderTime() : base(0, 500)
        {
        }

        protected override string ValueText(int index)
        {
            return (index / 10.0).ToString("0.0") + "ms";
        }
    }
}
