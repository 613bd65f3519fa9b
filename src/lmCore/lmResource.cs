/*
 * Holds the message texts used by the program: a dictionary prefilled with English defaults, then
 * overwritten from Language.xml beside the executable when that file exists and parses. Each
 * /language/strings/string element replaces or adds the entry named by its name attribute, so a
 * partial file keeps the defaults for the keys it leaves out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace lmCore
{
    /// <summary>
    /// 提示信息的文字，从程序旁的语言文件读取；文件缺失或无法读取时用程序自带的默认文字
    /// </summary>
    public class lmResource
    {
        public const string languageFileName = "Language.xml";
        /// <summary>
        /// The initializer runs before the constructor body, so every default is in place even when
        /// loading stops early.
        /// </summary>
        public Dictionary<string, string> _strDict = new Dictionary<string, string>
        {
            { "FailedSaveFile", "Failed to save the file." },
            { "FileIsNotExist", "The file does not exist." },
            { "FileInconsistent", "The file was saved for another model." },
            { "LoadFileException", "The file could not be read." },
            { "LoadLanguage", "Load language" },
            { "LoadLanguageFailed", "Failed to load the language texts." },
            { "mainHPF", "Main HPF" },
            { "surHPF", "SUR HPF" },
            { "ConnectStatus", "Connect" },
            { "LoadDeviceMode", "Call device mode" },
            { "DownloadData", "Download" },
        };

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
            try
            {
                xmldoc.Load(languageFile);
            }
            catch (Exception)
            {
                // A malformed or unreadable file leaves the defaults as they are, and nothing is
                // reported.
                return;
            }
            foreach (XmlElement node in xmldoc.SelectNodes("/language/strings/string"))
            {
                // Indexer assignment, so a repeated name keeps the last element's text.
                _strDict[node.GetAttribute("name")] = node.InnerText;
            }
        }
    }
}
