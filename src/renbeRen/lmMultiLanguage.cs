using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using lmCore;

namespace renbeRen
{
    /// <summary>
    /// 按语言文件 &lt;forms&gt; 中的 &lt;form name=...&gt; 设置控件文字
    /// </summary>
    public static class lmMultiLanguage
    {
        /// <summary>
        /// 先按 c.Name 找，再按类型名找；每个 &lt;control name text&gt; 设置 c 中（逐层）同名控件的 Text
        /// </summary>
        public static bool LoadLanguage(Control c, out string msg)
        {
            string file = lmResource.languageFile;
            if (!File.Exists(file))
            {
                msg = "Language file not found: " + file;
                return false;
            }

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(file);
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                return false;
            }
            XmlNode form = doc.SelectSingleNode("/language/forms/form[@name='" + c.Name + "']")
                ?? doc.SelectSingleNode("/language/forms/form[@name='" + c.GetType().Name + "']");
            if (form == null)
            {
                msg = "No language entry for " + c.GetType().Name + " in " + file;
                return false;
            }

            foreach (XmlElement ctl in form.SelectNodes("control"))
            {
                foreach (Control found in c.Controls.Find(ctl.GetAttribute("name"), true))
                {
                    found.Text = ctl.GetAttribute("text");
                }
            }
            msg = "";
            return true;
        }
    }
}
