using lmCore;

namespace renbeRen.lmUI.lmMyStyle
{
    /// <summary>
    /// MIC 高通频点表
    /// </summary>
    public class micHPFDT
    {
        public int RowCount
        {
            get { return lmMICModule.MIC_HPFFreqs.Length; }
        }
    }

    /// <summary>
    /// MIC 移频表
    /// </summary>
    public class micfsDT
    {
    }

    /// <summary>
    /// 噪声门表
    /// </summary>
    public class noiseGateDT
    {
    }
}
