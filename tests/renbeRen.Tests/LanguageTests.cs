/*
 * Replaces the language file with its first 200 characters and checks the fallback. A fresh
 * lmResource must still hold each looked-up message, LoadLanguage must report failure for two
 * forms, and the MIC FBE captions must stay distinct. The real file is moved aside and restored in
 * finally, so a failed assert never leaves the truncated copy in place.
 */
using System;
using System.IO;
using System.Linq;
using lmCore;
using Xunit;

namespace renbeRen.Tests
{
    [Collection("device")]
    public class LanguageTests
    {
        /// <summary>A cut-off language file: the message texts the code looks up are still there, a form's language load reports the failure, and the MIC page's own captions tell the shift levels apart.</summary>
        [Fact]
        public void BrokenLanguageFileLeavesTheDefaultTexts()
        {
            string file = lmResource.languageFile, kept = file + ".kept";
            File.Move(file, kept);
            try
            {
                File.WriteAllText(file, File.ReadAllText(kept).Substring(0, 200));
                // Built through the non-public constructor so the truncated file is read anew
                // instead of reusing the instance from GetInstance.
                var resource = (lmResource)Activator.CreateInstance(typeof(lmResource), true);
                foreach (string key in new[] { "LoadLanguage", "LoadLanguageFailed", "FailedSaveFile", "FileIsNotExist", "FileInconsistent",
                    "LoadFileException", "mainHPF", "surHPF", "ConnectStatus", "LoadDeviceMode", "DownloadData" })
                {
                    Assert.False(string.IsNullOrEmpty(resource._strDict[key]), key);
                }
                string msg;
                using (var form = new FormShowInfo())
                {
                    Assert.False(lmMultiLanguage.LoadLanguage(form, out msg));
                }
                using (var mic = new FormMIC(new renbeRen.lmUI.lmEQPanel()))
                {
                    Assert.False(lmMultiLanguage.LoadLanguage(mic, out msg));
                    Assert.Equal("1 2 3", string.Join(" ", new[] { "rdoFBE1", "rdoFBE2", "rdoFBE3" }.Select(n => mic.Controls.Find(n, true)[0].Text)));
                }
            }
            finally
            {
                // The truncated copy is deleted first, because File.Move throws if the target
                // already exists.
                File.Delete(file);
                File.Move(kept, file);
            }
        }
    }
}
