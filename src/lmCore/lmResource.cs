using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace lmCore
{
    /// <summary>
    /// 提示信息的文字，从程序旁的语言文件读取
    /// </summary>
    public class lmResource
    {
        public const string languageFileName = "Language.xml";
        public Dictionary<string, string> _strDict = new Dictionary<string, string>();

        private static readonly lmResource _instance = new lmResource();
        public static lmResource GetInstance()
        {
            return _instance;
        }

        public static string languageFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, languageFileName); }
        }

        private lmResource()
        {
            if (!File.Exists(languageFile))
            {
                return;
            }
            var xmldoc = new XmlDocument();
            xmldoc.Load(languageFile);
            foreach (XmlElement node in xmldoc.SelectNodes("/language/strings/string"))
            {
                _strDict[node.GetAttribute("name")] = node.InnerText;
            }
        }
    }
}
