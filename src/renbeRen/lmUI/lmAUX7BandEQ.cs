using lmCore;

namespace renbeRen.lmUI
{
    /// <summary>
    /// 超低音和中置输出的 EQ 页面；参量由 lmFormBase 经 commSvc.UpdateEQ 发送
    /// </summary>
    public class lmAUX7BandEQ : lmOutputEQFormBase
    {
        public lmAUX7BandEQ(lmEQPanel panel, lmAUX output)
            : base(panel, output)
        {
        }

        protected override void SetPass(bool isPass)
        {
            ((lmAUX)_output).isPass = isPass;
        }
    }
}
