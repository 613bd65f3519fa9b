using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace renbeRen.lmUI.Controls
{
    /// <summary>
    /// 静音开关。用户点击发 CheckedChanged；代码设置 isMute 不发。
    /// </summary>
    public class MuteCheckBox : CheckBox
    {
        private bool _isSetting = false;

        [DefaultValue(false)]
        public bool isMute
        {
            get { return Checked; }
            set
            {
                _isSetting = true;
                Checked = value;
                _isSetting = false;
            }
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            if (!_isSetting)
            {
                base.OnCheckedChanged(e);
            }
        }

        public void RegisterCheckedChangedHandler(EventHandler handler)
        {
            CheckedChanged += handler;
        }
    }
}
