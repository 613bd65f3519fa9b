using System;
using System.Drawing;

namespace renbeRen.lmUI
{
    /// <summary>
    /// 输出页面的选项条：只有手动/自动、唱歌/迪士高（lmEQOption 去掉复位和直通）
    /// </summary>
    public class OutputOption : lmEQOption
    {
        public OutputOption()
        {
            btnReset.Visible = false;
            chkPass.Visible = false;
            panelMode.Left = 0;
            panelSelect.Left = 128;
            Size = new Size(256, 28);
        }

        public void RegisterEventHandler(EventHandler handler)
        {
            RegisterEvent(handler);
        }
    }
}
