/*
 * Saves the settings held by the shared lmModules instance to an XML file and loads them back into
 * that same instance. Save builds the whole tree in memory. The tree is a declaration, then a root
 * element stamped with lmModules.modle, then a modules element with one module element per
 * section, each tagged with module_name. Every module element holds data elements (name and value
 * pairs of integers) and, for some modules, an EQs or DEQs group. Load first checks the root name
 * and the modle attribute, then hands each module element to its parser by module_name. Each
 * parser matches children by name and writes straight into the live module objects, skipping
 * values that fail to parse. Each Append and Parse pair must use the same name constants, because
 * a name written by one side and not matched by the other is silently ignored on load.
 */
using System;
using System.Xml;
using System.IO;
using System.Windows.Forms;

namespace lmCore
{
    /// <summary>
    /// Every method here is static and works on the shared modules field declared at the bottom of
    /// the class, so there is no per-instance state and callers use lmDataStorage.Save and
    /// lmDataStorage.Load directly.
    /// </summary>
    public class lmDataStorage
    {
        #region - Constant

	    #region Common Root
        /// <summary>
        /// The root element must have this local name; Load turns a document whose DocumentElement
        /// has any other name into the generic load error, not the inconsistency error.
        /// </summary>
        public const string rootNodeName	= "renbeRen";
	    /// <summary>
	    /// This root attribute is compared with lmModules.modle. Save copies that value in. Load
	    /// returns the inconsistency message when the attribute is present but different, and the
	    /// generic load error when it is absent.
	    /// </summary>
	    public const string modleAttr		= "modle";
	    public const string modulesNodeName	= "modules";
	    public const string moduleNodeName	= "module";
        /// <summary>
        /// ParseModulesNodeData switches on this attribute. A module element without it yields an
        /// empty string, falls to the default case and is skipped.
        /// </summary>
        public const string moduleNameAttr  = "module_name";
        /// <summary>
        /// Holds one scalar setting as a name attribute and a value attribute. The value is the
        /// decimal text of a short, of a 0/1 bool or of an int enum, and every parser reads it back
        /// with short.Parse.
        /// </summary>
        public const string dataNodeName    = "data";
	    public const string nameAttr		= "name";
	    public const string valueAttr		= "value";
        /// <summary>
        /// Holds EQ children and carries a name attribute that tells the module's parser which
        /// array to fill. Its EQ children store index, type, freq, gain, Q and S as attributes
        /// rather than as data children.
        /// </summary>
        public const string EQsNodeName     = "EQs";
        public const string EQNodeName      = "EQ";
        /// <summary>
        /// In a DEQs group, each DEQ child has only an index attribute and nests data elements plus
        /// one EQ element inside it.
        /// </summary>
        public const string DEQsNodeName    = "DEQs";
        public const string DEQNodeName     = "DEQ";
	    /// <summary>
	    /// Gives the slot in the target array. Parsers pick the slot from this attribute and skip
	    /// out-of-range values, so the order of the elements in the file does not matter.
	    /// </summary>
	    public const string indexAttr		= "index";
	    public const string typeAttr		= "type";
	    public const string freqAttr		= "freq";
	    public const string gainAttr		= "gain";
	    public const string QAttr			= "Q";
	    public const string SAttr			= "S";
        /// <summary>
        /// Shared by the MIC, echo, main, surround, sub and center modules. Names only need to be
        /// unique within one module element, because each module has its own switch.
        /// </summary>
        public const string EQIndex         = "EQ index";
        /// <summary>
        /// Differs from EchoEQIsPass only in letter case. String switches compare case-sensitively,
        /// so the echo module has to keep writing and reading its own constant.
        /// </summary>
        public const string EQIsPass        = "EQ is pass";
        public const string EQGroup         = "EQ group";
	    #endregion
	    #region Music
        /// <summary>
        /// The music module keeps two parallel EQ sets, Sing and Disco, each with its own current
        /// index, pass flag and EQs group.
        /// </summary>
        public const string MusicModuleName         = "Music";
        public const string MusicWorkMode           = "Music work mode";
        public const string MusicWorkSelect         = "Music work select";
        public const string SingEQIndex             = "Sing EQ index";
        public const string SingEQIsPass            = "Sing EQ is pass";
        public const string SingEQGroup             = "Sing EQ group";
        public const string DiscoEQIndex            = "Disco EQ index";
        public const string DiscoEQIsPass           = "Disco EQ is pass";
        public const string DiscoEQGroup            = "Disco EQ group";
	    #endregion
	    #region MIC
        public const string MICModuleName           = "MIC";
        public const string MICHPFFreq	            = "MIC HPF Freq";
        public const string MICFBE		            = "MIC FBE";

        /// <summary>
        /// Names for the MIC compressor values. Output modules store their corresponding members
        /// under the separate AT, RT, AL and LR names.
        /// </summary>
        public const string MIC_CAT                 = "Compressor Attack Time";
        public const string MIC_CRT                 = "Compressor Release Time";
        public const string MIC_CAL                 = "Compressor Attack Level";
        public const string MIC_CR                  = "Compressor Ratio";
	    public const string MICAutoMute             = "MIC Auto Mute";
        public const string MICEQGroup              = "MIC EQ group";

        #endregion
	    #region MusicDEQ
                    
	    /// <summary>
	    /// The Sing and Disco index and group names sit directly under the DEQ module element. The
	    /// names from DEQIsPass onward appear only inside each DEQ element.
	    /// </summary>
	    public const string SingDEQIndex = "Sing DEQ index";
	    public const string DiscoDEQIndex = "Disco DEQ index";
	    public const string SingDEQGroup = "Sing DEQ group";
	    public const string DiscoDEQGroup = "Disco DEQ group";
	    public const string DEQIsPass = "DEQ Is pass";
	    public const string DEQCM = "Work mode";
	    /// <summary>
	    /// These strings are case labels in the DEQ switch, so each must stay distinct from the
	    /// others or that switch will not compile.
	    /// </summary>
	    public const string DEQAT = "Attact time";
	    public const string DEQRT = "Release time";
	    public const string DEQAL = "Attack time";
	    public const string DEQDR = "Dynamic Ratio";
	    public const string DEQDM = "Dynamic mode";

        public const string MusicDEQModuleName = "MusicDEQ";
	    #endregion
	    #region EchoEffect
        /// <summary>
        /// The echo module saves levels with phase flags, filter and delay values, right-channel
        /// delays and an EQ group.
        /// </summary>
        public const string EchoEffectModuleName    = "EchoEffect";
        public const string EchoLevelPhaseName      = "Echo Level Phase";
        public const string EchoLevelName           = "Echo Level";
        public const string DirectLevelPhaseName    = "Direct Level Phase";
        public const string DirectLevelName         = "Direct Level";
        public const string EchoHPFName             = "Echo HPF";
        public const string EchoLPFName             = "Echo LPF";
        public const string EchoPreDelayName        = "Echo Pre Delay";		
        public const string EchoDelayTimeName       = "Echo Delay";
        public const string EchoRepeatName          = "Echo Repeat";

        public const string EchoRCHDelayTimeName    = "Echo R CH Delay Time";		
        public const string EchoRCHPreDelayName     = "Echo R CH Pre Delay";

        public const string EchoEffectEQGroup       = "Echo Effect EQ group";
        public const string EchoEQIndex             = "EQ index";
        public const string EchoEQIsPass            = "EQ is Pass";			
	    #endregion
	    #region ReverbEffect
        /// <summary>
        /// The reverb module has data elements only, so ParseReverbEffectNode ignores every child
        /// that is not a data element.
        /// </summary>
        public const string ReverbEffectModuleName      = "ReverbEffect";
        public const string ReverbMicLevelPhaseName     = "Reverb Mic Level Phase";
        public const string ReverbMicLevelName          = "Reverb Mic Level";
        public const string DirectMicLevelPhaseName     = "Direct Mic Level Phase";
        public const string DirectMicLevelName          = "Direct Mic Level";
        public const string ReverbTimeName              = "ReverbTime";
        public const string ReverbPreDelayName          = "ReverbPreDelay";
        public const string ReverbMicHPFName            = "ReverbMicHPF";
        public const string ReverbMicLPFName            = "ReverbMicLPF";
        public const string ReverbMusicLevelPhaseName   = "ReverbMusicLevelPhase";
        public const string ReverbMusicLevelName        = "ReverbMusicLevel";
        public const string ReverbMusicHPFName          = "ReverbMusicHPF";		
        public const string ReverbMusicLPFName          = "ReverbMusicLPF";
        public const string ReverbTrebleDampName        = "ReverbTrebleDamp";
        public const string ReverbBassDampName          = "ReverbTrebleBass";
	    #endregion
	    #region MainOutput
        /// <summary>
        /// Main and surround outputs share AppendOutputNode and ParseOutputNode, which add left and
        /// right channel delay and mute. Sub and center outputs use the single Delay and Mute names
        /// instead.
        /// </summary>
        public const string MainOutputModuleName    = "MainOutput";
	    #endregion
	    #region SUBOutput
        public const string SUBOutputModuleName     = "SUBOutput";
	    #endregion
	    #region CenterOutput
        public const string CenterOutputModuleName  = "CenterOutput";
	    #endregion
	    #region SUROutput
        public const string SUROutputModuleName     = "SUROutput";
	    #endregion
	    #region OutputBase
        /// <summary>
        /// Each level is stored as four data elements: the Sing and Disco values and a phase flag
        /// for each.
        /// </summary>
        public const string SingMusicLevelName          = "Music Level(Sing)";
        public const string DiscoMusicLevelName         = "Music Level(Disco)";
        public const string SingMusicLevelPhaseName     = "Music Level Phase(Sing)";
        public const string DiscoMusicLevelPhaseName    = "Music Level Phase(Disco)";
        public const string SingMICLevelName            = "MIC Level(Sing)";
        public const string DiscoMICLevelName           = "MIC Level(Disco)";
        public const string SingMICLevelPhaseName       = "MIC Level Phase(Sing)";
        public const string DiscoMICLevelPhaseName      = "MIC Level Phase(Disco)";
        public const string SingEchoLevelName           = "Echo Level(Sing)";
        public const string DiscoEchoLevelName          = "Echo Level(Disco)";
        public const string SingEchoLevelPhaseName      = "Echo Level Phase(Sing)";
        public const string DiscoEchoLevelPhaseName     = "Echo Level Phase(Disco)";
        public const string SingReverbLevelName         = "Reverb Level(Sing)";
        public const string DiscoReverbLevelName        = "Reverb Level(Disco)";
        public const string SingReverbLevelPhaseName    = "Reverb Level Phase(Sing)";
        public const string DiscoReverbLevelPhaseName   = "Reverb Level Phase(Disco)";
        /// <summary>
        /// Only the sub output writes the filter type and Q entries. The other outputs write the
        /// HPF frequency alone.
        /// </summary>
        public const string HPFTypeName                 = "HPF Type";
        public const string HPFFreqName                 = "HPF Freq";
        public const string HPFQ                        = "HPF Q";
        public const string LPFTypeName                 = "LPF Type";
        public const string LPFFreqName                 = "LPF Freq";
        public const string LPFQ                        = "LPF Q";
        /// <summary>
        /// Names under which output modules store their at, rt, al and lr members.
        /// </summary>
        public const string AT                          = "Attack Time";
        public const string RT                          = "Release Time";
        public const string AL                          = "Attack Level";
        public const string LR                          = "Ratio";
	    #endregion
	    #region Output
        /// <summary>
        /// Written only by AppendOutputNode, which serves the main and surround outputs.
        /// </summary>
        public const string LCHDelay                = "L CH Delay";
        public const string RCHDelay                = "R CH Delay";
        public const string LCHMute                 = "L CH Mute";
        public const string RCHMute                 = "R CH Mute";
	    #endregion
	    #region AUXOutput
        public const string CM                      = "Control Mode";
        /// <summary>
        /// Single-channel names used by the sub and center outputs and read by ParseAUXDataNode.
        /// </summary>
        public const string Delay                   = "Delay";
        public const string Mute                    = "Mute";
	    #endregion
	    #region SYSTEM
        /// <summary>
        /// Save and Load cover the six start and max volume names in this region.
        /// </summary>
        public const string SystemModuleName            = "System";
        public const string MusicStartVolumeName        = "Music Start Volume";
        public const string MusicMaxVolumeName          = "Music Max Volume";
        public const string MICStartVolumeName          = "MIC Start Volume";
        public const string MICMaxVolumeName            = "MIC Max Volume";
        public const string EffectStartVolumeName       = "Effect Start Volume";
        public const string EffectMaxVolumeName         = "Effect Max Volume";
	    public const string MusicVolumeName             = "Music Volume";
        public const string MICVolumeName               = "MIC Volume";
        public const string EffectVolumeName            = "Effect Volume";
	    public const string MusicInputGainName          = "Music Input Gain";
        public const string MusicInputPortName          = "Music Input Port";
        public const string EnableRemoteName      = "Enable Remote";
	    #endregion

	    #endregion

        #region - Public Method

        /// <summary>
        /// Only the final write sits inside try. An exception while building the tree propagates to
        /// the caller. A write failure is shown in a message box and swallowed, so the method
        /// returns normally either way and the caller cannot tell whether the file was written.
        /// </summary>
        public static void Save(string filePath)
        {
            //create document.
            var xmldoc = new XmlDocument();

            //create declaration node.
            var xmlDeclar = xmldoc.CreateXmlDeclaration("1.0", "utf-8", null);
            // The declaration is appended before the root element, so it comes first in the
            // written document.
            xmldoc.AppendChild(xmlDeclar);

            //create root node.
            var rootNode = xmldoc.CreateElement(rootNodeName);
            xmldoc.AppendChild(rootNode);
            // Load compares this stamp with the current lmModules.modle and rejects a file whose
            // value differs.
            rootNode.SetAttribute(modleAttr, lmModules.modle);

            //create modules node.
            XmlNode modulesNode = xmldoc.CreateElement(modulesNodeName);
            rootNode.AppendChild(modulesNode);

            // The call order fixes the order of the module elements in the file. Load dispatches
            // by module_name and applies modules in file order, so the order here only changes
            // which module is applied first.
            AppendMusicNode(xmldoc, modulesNode);
            AppendMICNode(xmldoc, modulesNode);
            AppendMusicDEQNode(xmldoc, modulesNode);
            AppendEchoEffectNode(xmldoc, modulesNode);
            AppendReverbEffectNode(xmldoc, modulesNode);
            AppendMainOutputNode(xmldoc, modulesNode);
            AppendSUBOutputNode(xmldoc, modulesNode);
            AppendCenterOutputNode(xmldoc, modulesNode);
            AppendSUROutputNode(xmldoc, modulesNode);
            AppendSystemNode(xmldoc, modulesNode);

            try
            {
                xmldoc.Save(filePath);
            }
            catch
            {
                // The text comes from the localized string table; the exception itself is
                // discarded.
                MessageBox.Show(lmResource.GetInstance()._strDict["FailedSaveFile"]);
            }
        }
        /// <summary>
        /// Returns true only when the structure checks pass and ParseModulesNodeData completes.
        /// Every other path sets err to a localized message and returns false. Values go straight
        /// into the shared module objects as they are read, so a failure partway through leaves
        /// earlier modules already changed.
        /// </summary>
        public static bool Load(string filePath, out string err)
        {
            // Starts err as an empty string so that a successful load reports no message.
            err = string.Empty;
            //can't find file reutrn false.
            if (!File.Exists(filePath))
            {
                err = lmResource.GetInstance()._strDict["FileIsNotExist"];
                return false;
            }

            var xmldoc = new XmlDocument();
            var setting = new XmlReaderSettings();

            // The loops below cast every child node to XmlElement, and a comment node would make
            // that cast throw. Ignoring comments at read time keeps hand-annotated files loadable.
            setting.IgnoreComments = true;

            // The reader is declared outside try so the finally block can close it on every path.
            XmlReader reader = null;
            
            try
            {
                reader = XmlReader.Create(filePath, setting);
                // Malformed XML makes this call throw, and the catch below turns that into the
                // generic load message.
                xmldoc.Load(reader);
                // A missing root, or one with a different name, falls through to the generic error
                // after the try.
                if ((xmldoc.DocumentElement != null) &&
                    (xmldoc.DocumentElement.LocalName == rootNodeName))
                {
                    //check modle.
                    var root = xmldoc.DocumentElement;
                    var rootAttrCollection = root.Attributes;
                    var find = false;
                    // Scanning the attributes, rather than calling GetAttribute alone, separates
                    // two cases: an absent attribute, which leaves find false, and a present but
                    // different one, which returns the inconsistency message at once.
                    foreach (XmlAttribute attr in rootAttrCollection)
                    {
                        if (attr.Name == modleAttr)
                        {
                            var modle = root.GetAttribute(modleAttr);
                            if (modle == lmModules.modle)
                            {
                                find = true;
                            }
                            else
                            {
                                err = lmResource.GetInstance()._strDict["FileInconsistent"];
                                return false;
                            }
                        }
                    }

                    // Without a matching modle, or without a modules child that has children,
                    // control reaches the generic error after the try.
                    if (find)
                    {
                        if (root.HasChildNodes)
                        {
                            XmlElement modulesNode = null;
                            // Each root child is cast to XmlElement. If there are several modules
                            // elements, the last one found is the one parsed.
                            foreach (XmlElement node in root.ChildNodes)
                            {
                                if (node.Name == modulesNodeName)
                                {
                                    modulesNode = node;
                                }
                            }

                            // An empty modules element counts as a failed load, not as a file with
                            // no settings.
                            if ((modulesNode != null) && (modulesNode.HasChildNodes))
                            {
                                // A return inside try still runs the finally block, so the reader
                                // is closed before Load returns.
                                return ParseModulesNodeData(modulesNode);
                            }
                        }
                    }
                }
            }
            catch
            {
                // Malformed XML, I/O errors and invalid casts from non-element children all
                // produce this same message. Modules parsed before the failure keep their new
                // values.
                err = lmResource.GetInstance()._strDict["LoadFileException"];
                return false;
            }
            finally
            {
                if (reader != null)
                {
                    // Releases the file handle, whether parsing returned early, threw or fell
                    // through.
                    reader.Close();
                }
            }

            // Reached when the structure checks fail without throwing.
            err = lmResource.GetInstance()._strDict["LoadFileException"];
            return false;
        }
        #endregion

        #region - Private Method

        /// <summary>
        /// Each call is inside its own try, so one module throwing does not stop the others. The
        /// foreach cast is outside that try, so a child that is not an element ends the loop and
        /// propagates to Load's catch. Always returns true when it completes.
        /// </summary>
        static bool ParseModulesNodeData(XmlElement modulesNode)
        {
            foreach (XmlElement node in modulesNode.ChildNodes)
            {
                try
                {
                    // A missing module_name gives an empty string, which matches no case and is
                    // skipped.
                    var moduleName = node.GetAttribute(moduleNameAttr);
                    switch (moduleName)
                    {
                        case MusicModuleName:       ParseMusicNode(node);       break;
                        case MICModuleName:         ParseMICNode(node);         break;
                        case MusicDEQModuleName:    ParseMusicDEQNode(node);    break;
                        case EchoEffectModuleName:  ParseEchoEffectNode(node);  break;
                        case ReverbEffectModuleName:ParseReverbEffectNode(node);break;
                        case MainOutputModuleName:  ParseMainOutputNode(node);  break;
                        case SUBOutputModuleName:   ParseSUBOutputNode(node);   break;
                        case CenterOutputModuleName:ParseCenterOutputNode(node);break;
                        case SUROutputModuleName:   ParseSUROutputNode(node);   break;
                        case SystemModuleName:      ParseSystemNode(node);      break;
                        default:   break;
                    }
                }
                catch
                {
                }
            }

            return true;
        }

        /// <summary>
        /// Creates the module element, appends it under modules and tags it with the name. Returns
        /// it so the caller can add data and EQ children.
        /// </summary>
        static XmlElement AppendModuleNode(XmlDocument xmldoc, XmlNode modules, string moduleName)
        {
            var module = xmldoc.CreateElement(moduleNodeName);
            modules.AppendChild(module);
            module.SetAttribute(moduleNameAttr, moduleName);

            return module;
        }
        /// <summary>
        /// Writes the short with ToString, and the parsers read it back with short.Parse. For
        /// example, -12 is saved as "-12" and loads as -12.
        /// </summary>
        static void AppendDataNode(XmlDocument xmldoc, XmlNode parentNode, string name, short data)
        {
            var dataNode = xmldoc.CreateElement(dataNodeName);
            parentNode.AppendChild(dataNode);
            dataNode.SetAttribute(nameAttr, name);
            dataNode.SetAttribute(valueAttr, data.ToString());
        }
        /// <summary>
        /// Stores "1" or "0" through Bool2String; parsers convert it back with Short2Bool.
        /// </summary>
        static void AppendDataNode(XmlDocument xmldoc, XmlNode parentNode, string name, bool flag)
        {
            var dataNode = xmldoc.CreateElement(dataNodeName);
            parentNode.AppendChild(dataNode);
            dataNode.SetAttribute(nameAttr, name);
            dataNode.SetAttribute(valueAttr, Bool2String(flag));
        }
        /// <summary>
        /// Serves arguments that are neither short nor bool, such as enum members. The value is
        /// boxed and unboxed with (int), which succeeds only for a boxed int or an enum with an int
        /// underlying type and throws InvalidCastException otherwise. Such an exception escapes
        /// Save, because only the final write is guarded.
        /// </summary>
        static void AppendDataNode(XmlDocument xmldoc, XmlNode parentNode, string name, object enumValue)
        {
            var dataNode = xmldoc.CreateElement(dataNodeName);
            parentNode.AppendChild(dataNode);
            dataNode.SetAttribute(nameAttr, name);
            // The value is stored as int text but read back with short.Parse. A value outside the
            // short range would therefore fail to parse on load and keep the previous setting.
            dataNode.SetAttribute(valueAttr, ((int)enumValue).ToString());
        }
        /// <summary>
        /// Writes false as "0" and true as "1".
        /// </summary>
        static string Bool2String(bool value)
        {
            return (value == false) ? "0" : "1";
        }
        /// <summary>
        /// Any non-zero value maps to true, so a hand-edited "2" or "-1" still loads as true; only
        /// 0 gives false.
        /// </summary>
        static bool Short2Bool(short value)
        {
            return (value == 0) ? false : true;
        }

        /// <summary>
        /// Writes one EQ as attributes of a single EQ element: its index, its type cast to short,
        /// and its freq, gain, Q and S indexes. The DEQ writer calls it too, which nests this
        /// element inside a DEQ element.
        /// </summary>
        static void AppendEQs2EQsNode(XmlDocument xmldoc, XmlNode EQsNode, lmEQ.lmEQ EQ)
        {
            var EQNode = xmldoc.CreateElement(EQNodeName);
            EQsNode.AppendChild(EQNode);

            EQNode.SetAttribute(indexAttr, EQ.index.ToString());

            // The type is stored as its short value, and ParseEQNode turns it back with
            // Short2EQType.
            EQNode.SetAttribute(typeAttr, ((short)EQ.type).ToString());
            EQNode.SetAttribute(freqAttr, EQ.freqIndex.ToString());
            EQNode.SetAttribute(gainAttr, EQ.gainIndex.ToString());
            EQNode.SetAttribute(QAttr, EQ.QIndex.ToString());
            EQNode.SetAttribute(SAttr, EQ.SIndex.ToString());
        }
        /// <summary>
        /// Writes a group tagged with nodeName and one EQ child per array entry, in array order. On
        /// load, each entry's index attribute, not its position, decides the target slot.
        /// </summary>
        static void AppendEQsNode(XmlDocument xmldoc, XmlNode moduleNode, string nodeName, lmEQ.lmEQ[] EQs)
        {
            var EQsNode = xmldoc.CreateElement(EQsNodeName);
            moduleNode.AppendChild(EQsNode);

            EQsNode.SetAttribute(nameAttr, nodeName);

            for (int i = 0; i < EQs.Length; i++)
            {
                AppendEQs2EQsNode(xmldoc, EQsNode, EQs[i]);
            }
        }
        /// <summary>
        /// Each attribute is parsed in its own try. A missing attribute gives an empty string from
        /// GetAttribute, which short.Parse rejects, so a missing or bad value leaves only that
        /// field unchanged while the others still apply. The index attribute is not read here,
        /// because the caller has already chosen the target EQ. Always returns true.
        /// </summary>
        static bool ParseEQNode(XmlElement EQEle, lmEQ.lmEQ EQ)
        {
            try
            {
                var type = short.Parse(EQEle.GetAttribute(typeAttr));
                EQ.type = lmUtility.lmUtility.Short2EQType(type);
            }
            catch { }

            try
            {
                var index = short.Parse(EQEle.GetAttribute(freqAttr));
                EQ.freqIndex = index;
            }
            catch { }

            try
            {
                var gain = short.Parse(EQEle.GetAttribute(gainAttr));
                EQ.gainIndex = gain;
            }
            catch { }

            try
            {
                var Q = short.Parse(EQEle.GetAttribute(QAttr));
                EQ.QIndex = Q;

            }
            catch { }

            try
            {
                var S = short.Parse(EQEle.GetAttribute(SAttr));
                EQ.SIndex = S;
            }
            catch { }

            return true;
        }
        /// <summary>
        /// Sends each EQ child to the array slot named by its index attribute. Slots without an
        /// element keep their current values. Non-EQ children are ignored, and an index that fails
        /// to parse skips only that child.
        /// </summary>
        static bool ParseEQsNode(XmlElement EQsEle, lmEQ.lmEQ[] EQs)
        {
            foreach (XmlElement node in EQsEle.ChildNodes)
            {
                if (node.Name == EQNodeName)
                {
                    try
                    {
                        var index = short.Parse(node.GetAttribute(indexAttr));
                        // Accepts indexes from 0 to EQs.Length - 1. With 10 EQs, index 9 is
                        // applied while 10 and -1 are skipped. A duplicate index is applied twice,
                        // so the later element wins field by field.
                        if ((index >= 0) && (index < (EQs.Length)))
                        {
                            ParseEQNode(node, EQs[index]);
                        }
                    }
                    catch { }
                }
            }

            return true;
        }

        #region - Music

        /// <summary>
        /// Writes the work mode and select first, then the Sing current index, pass flag and EQ
        /// group, then the same three for Disco.
        /// </summary>
        static void AppendMusicNode(XmlDocument xmldoc, XmlNode modulesNode)
        {
            var music = modules.music;
            var musicNode = AppendModuleNode(xmldoc, modulesNode, MusicModuleName);

            AppendDataNode(xmldoc, musicNode, MusicWorkMode, music.workMode);
            AppendDataNode(xmldoc, musicNode, MusicWorkSelect, music.workSelect);

            AppendDataNode(xmldoc, musicNode, SingEQIndex, music._currSingEQIndex);
            AppendDataNode(xmldoc, musicNode, SingEQIsPass, music._singEQIsPass);
            AppendEQsNode(xmldoc, musicNode, SingEQGroup, music.singEQs);

            AppendDataNode(xmldoc, musicNode, DiscoEQIndex, music._currDiscoEQIndex);
            AppendDataNode(xmldoc, musicNode, DiscoEQIsPass, music._discoEQIsPass);
            AppendEQsNode(xmldoc, musicNode, DiscoEQGroup, music.discoEQs);
        }
        /// <summary>
        /// Data elements go to ParseMusicDataNode and EQs groups to ParseMusicEQsNode; other
        /// children are ignored. Every item is matched by name, so child order is free.
        /// </summary>
        static bool ParseMusicNode(XmlElement musicNode)
        {
            foreach (XmlElement node in musicNode.ChildNodes)
            {
                if (node.Name == dataNodeName)
                {
                    ParseMusicDataNode(node);
                }
                else if (node.Name == EQsNodeName)
                {
                    ParseMusicEQsNode(node);
                }
            }

            return true;
        }
        /// <summary>
        /// Chooses the Sing or Disco array by the group's name attribute. A group with any other
        /// name changes nothing.
        /// </summary>
        static bool ParseMusicEQsNode(XmlElement EQsEle)
        {
            lmMusicModule music = modules.music;
            try
            {
                var name = EQsEle.GetAttribute(nameAttr);
                if (name == SingEQGroup)
                {
                    ParseEQsNode(EQsEle, music.singEQs);
                }
                else if (name == DiscoEQGroup)
                {
                    ParseEQsNode(EQsEle, music.discoEQs);
                }
            }
            catch { }

            return true;
        }
        /// <summary>
        /// A value that short.Parse rejects throws before the switch, so that setting keeps its
        /// previous value. Unknown names reach the default case and are ignored. Always returns
        /// true.
        /// </summary>
        static bool ParseMusicDataNode(XmlElement dataEle)
        {
            var music = modules.music;
            try
            {
                var name = dataEle.GetAttribute(nameAttr);
                var value = short.Parse(dataEle.GetAttribute(valueAttr));
                switch (name)
                {
                    // Enum members are converted back through the lmUtility helpers, pass flags
                    // through Short2Bool, and indexes are assigned as plain shorts.
                    case MusicWorkMode:         music._workMode = lmUtility.lmUtility.Short2WorkMode(value);          break;
                    case MusicWorkSelect:       music._workSelect = lmUtility.lmUtility.Short2WorkSelect(value);      break;
                    case SingEQIndex:           music.currSingEQIndex_ = value;                                   break;
                    case SingEQIsPass:          music._singEQIsPass = Short2Bool(value);                          break;
                    case DiscoEQIndex:          music.currDiscoEQIndex_ = value;                                  break;
                    case DiscoEQIsPass:         music._discoEQIsPass = Short2Bool(value);                         break;
                    default:        break;
                }
            }
            catch { }

            return true;
        }
        #endregion

        #region - MIC.

        /// <summary>
        /// Writes the MIC scalar and compressor values, then the current EQ index and pass flag
        /// under the shared EQ names, then the EQ array as the MIC EQ group.
        /// </summary>
        static void AppendMICNode(XmlDocument xmldoc, XmlNode modulesNode)
        {
            var mic = modules.mic;
            var micNode = AppendModuleNode(xmldoc, modulesNode, MICModuleName);

            AppendDataNode(xmldoc, micNode, MICHPFFreq, mic.hpf);
            AppendDataNode(xmldoc, micNode, MICFBE, mic.fbe);

            //compressor.
            AppendDataNode(xmldoc, micNode, MIC_CAT, mic.at);
            AppendDataNode(xmldoc, micNode, MIC_CRT, mic.rt);
            AppendDataNode(xmldoc, micNode, MIC_CAL, mic.al);
            AppendDataNode(xmldoc, micNode, MIC_CR, mic.ratio);
            //EQ.
            AppendDataNode(xmldoc, micNode, EQIndex, mic.currEQIndex);
            AppendDataNode(xmldoc, micNode, EQIsPass, mic.isPass);
            AppendEQsNode(xmldoc, micNode, MICEQGroup, mic.EQs);
        }
        /// <summary>
        /// Uses the same dispatch as ParseMusicNode: data children are matched by name and EQs
        /// groups by group name.
        /// </summary>
        static bool ParseMICNode(XmlElement micNode)
        {
            foreach (XmlElement node in micNode.ChildNodes)
            {
                if (node.Name == dataNodeName)
                {
                    ParseMICDataNode(node);
                }
                else if (node.Name == EQsNodeName)
                {
                    ParseMICEQsNode(node);
                }
            }

            return true;
        }
        static bool ParseMICEQsNode(XmlElement EQsEle)
        {
            var mic = modules.mic;
            try
            {
                var name = EQsEle.GetAttribute(nameAttr);
                // Only a group named MICEQGroup fills mic.EQs.
                if (name == MICEQGroup)
                {
                    ParseEQsNode(EQsEle, mic.EQs);
                }
            }
            catch { }

            return true;
        }
        /// <summary>
        /// A value that fails to parse or an unknown name leaves the MIC module unchanged for that
        /// item.
        /// </summary>
        static bool ParseMICDataNode(XmlElement dataEle)
        {
            var mic = modules.mic;
            try
            {
                var name = dataEle.GetAttribute(nameAttr);
                var value = short.Parse(dataEle.GetAttribute(valueAttr));
                switch (name)
                {
                    case MICHPFFreq:            mic.hpf_ = value;            break;
                    case MICFBE:                mic.fbe_ = value;            break;
                    case MIC_CAT:               mic.at_ = value;             break;
                    case MIC_CRT:               mic.rt_ = value;             break;
                    case MIC_CAL:               mic.al_ = value;             break;
                    case MIC_CR:                mic.ratio_ = value;          break;
                    // EQIndex and EQIsPass are the shared names. They do not clash with other
                    // modules, because this switch only sees children of the MIC module element.
                    case EQIndex:               mic.currEQIndex_ = value;    break;
                    case EQIsPass:              mic._isPass = Short2Bool(value); break;
                    default:           break;
                }
            }
            catch { }

            return true;
        }
        #endregion

        #region - MusicDEQ.

        /// <summary>
        /// Writes one DEQ element: its index as an attribute, a data child for the pass flag, a
        /// nested EQ element for its filter, then data children for the control mode and four index
        /// values. ParseDEQNode(XmlElement, lmDEQ[]) matches these by element and data name, so
        /// their order inside the DEQ element is free.
        /// </summary>
        static void AppendDEQs2DEQsNode(XmlDocument xmldoc, XmlNode DEQsNode, lmDEQ DEQ)
        {
            var DEQNode = xmldoc.CreateElement(DEQNodeName);
            DEQsNode.AppendChild(DEQNode);

            DEQNode.SetAttribute(indexAttr, DEQ.index.ToString());

            // The pass flag goes through the bool overload and is therefore stored as 0 or 1.
            AppendDataNode(xmldoc, DEQNode, DEQIsPass, DEQ.isPass);

            AppendEQs2EQsNode(xmldoc, DEQNode, DEQ.EQ);

            AppendDataNode(xmldoc, DEQNode, DEQCM, DEQ.controlMode);
            AppendDataNode(xmldoc, DEQNode, DEQAT, DEQ.attackTimeIndex);
            AppendDataNode(xmldoc, DEQNode, DEQRT, DEQ.releaseTimeIndex);
            AppendDataNode(xmldoc, DEQNode, DEQAL, DEQ.attackLevelIndex);
            AppendDataNode(xmldoc, DEQNode, DEQDR, DEQ.dynamicScaleIndex);
        }
        /// <summary>
        /// The DEQ counterpart of AppendEQsNode: one DEQs element tagged nodeName, with one DEQ
        /// child per array entry.
        /// </summary>
        static void AppendDEQs(XmlDocument xmldoc, XmlNode moduleNode, string nodeName, lmDEQ[] DEQs)
        {
            var DEQsNode = xmldoc.CreateElement(DEQsNodeName);
            moduleNode.AppendChild(DEQsNode);

            DEQsNode.SetAttribute(nameAttr, nodeName);

            for (int i = 0; i < DEQs.Length; i++)
            {
                AppendDEQs2DEQsNode(xmldoc, DEQsNode, DEQs[i]);
            }
        }
        /// <summary>
        /// Accepts any lmDEQBase, so a module of that type can be saved under its own module name.
        /// It writes the Sing index and group first, then the Disco index and group.
        /// </summary>
        static void AppendDEQNode(XmlDocument xmldoc, XmlNode modulesNode, lmDEQBase DEQ, string moduleName)
        {
            var moduleNode = AppendModuleNode(xmldoc, modulesNode, moduleName);

            AppendDataNode(xmldoc, moduleNode, SingDEQIndex, DEQ.currSingEQIndex);
            AppendDEQs(xmldoc, moduleNode, SingDEQGroup, DEQ.singDEQs);

            AppendDataNode(xmldoc, moduleNode, DiscoDEQIndex, DEQ.currDiscoEQIndex);
            AppendDEQs(xmldoc, moduleNode, DiscoDEQGroup, DEQ.discoDEQs);
        }
        /// <summary>
        /// Checks module_name again, so an element belonging to another module changes nothing.
        /// Data children set the Sing and Disco current indexes; DEQs children fill the arrays.
        /// Always returns true.
        /// </summary>
        static bool ParseDEQNode(XmlElement DEQNode, lmDEQBase DEQ, string moduleName)
        {
            try
            {
                if (DEQNode.GetAttribute(moduleNameAttr) == moduleName)
                {
                    foreach (XmlElement node in DEQNode.ChildNodes)
                    {
                        if (node.Name == dataNodeName)
                        {
                            ParseDEQDataNode(node, DEQ);
                        }
                        else if (node.Name == DEQsNodeName)
                        {
                            ParseDEQsNode(node, DEQ);
                        }
                    }
                }
            }
            catch { }

            return true;
        }
        /// <summary>
        /// Recognises only the two current-index names at module level. Other data names directly
        /// under the module are ignored.
        /// </summary>
        static bool ParseDEQDataNode(XmlElement dataEle, lmDEQBase DEQ)
        {
            try
            {
                var name = dataEle.GetAttribute(nameAttr);
                var value = short.Parse(dataEle.GetAttribute(valueAttr));
                if (name == SingDEQIndex)
                {
                    DEQ.currSingEQIndex = value;
                }
                else if (name == DiscoDEQIndex)
                {
                    DEQ.currDiscoEQIndex = value;
                }
            }
            catch { }

            return true;
        }
        /// <summary>
        /// Picks the Sing or Disco DEQ array by group name and returns at once for any other name.
        /// An exception here is written to the console rather than swallowed silently, and the
        /// method still returns true.
        /// </summary>
        static bool ParseDEQsNode(XmlElement DEQsEle, lmDEQBase DEQ)
        {
            try
            {
                var name = DEQsEle.GetAttribute(nameAttr);
                lmDEQ[] DEQs = null;
                if (name == SingDEQGroup)
                {
                     DEQs = DEQ.singDEQs;
                }
                else if (name == DiscoDEQGroup)
                {
                    DEQs = DEQ.discoDEQs;
                }
                else
                {
                    return true;
                }

                // If the chosen array is null, the group is skipped instead of iterating.
                if (DEQs != null)
                {
                    foreach (XmlElement node in DEQsEle.ChildNodes)
                    {
                        if (node.Name == DEQNodeName)
                        {
                            ParseDEQNode(node, DEQs);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return true;
        }
        /// <summary>
        /// Parses one DEQ element into the slot named by its index attribute, skipping indexes
        /// outside 0 to DEQs.Length - 1. Unlike ParseEQNode, one try surrounds the whole loop, so
        /// the first value that fails to parse stops the remaining children of this DEQ, while
        /// fields already set stay set.
        /// </summary>
        static bool ParseDEQNode(XmlElement DEQEle, lmDEQ[] DEQs)
        {
            try
            {
                var index = short.Parse(DEQEle.GetAttribute(indexAttr));
                if ((index >= 0) && (index < DEQs.Length))
                {
                    string name;
                    short value;
                    foreach (XmlElement node in DEQEle.ChildNodes)
                    {
                        if (node.Name == dataNodeName)
                        {
                            name = node.GetAttribute(nameAttr);
                            // An empty or non-numeric value throws here and abandons the rest of
                            // this DEQ element.
                            value = short.Parse(node.GetAttribute(valueAttr));
                            switch (name)
                            {
                                case DEQIsPass: DEQs[index].isPass = Short2Bool(value); break;
                                case DEQCM: DEQs[index].controlMode = lmUtility.lmUtility.Short2ControlMode(value); break;
                                case DEQAT: DEQs[index].attackTimeIndex_ = value; break;
                                case DEQRT: DEQs[index].releaseTimeIndex_ = value; break;
                                case DEQAL: DEQs[index].attackLevelIndex = value; break;
                                case DEQDR: DEQs[index].dynamicScaleIndex_ = value; break;
                                default: break;
                            }
                        }
                        else if (node.Name == EQNodeName)
                        {
                            // The nested EQ element reuses ParseEQNode, which ignores its index
                            // attribute and writes into this DEQ's own EQ.
                            ParseEQNode(node, DEQs[index].EQ);
                        }
                    }
                }
            }
            catch { }

            return true;
        }

        /// <summary>
        /// Saves the music DEQ module through the shared DEQ writer under MusicDEQModuleName.
        /// </summary>
        static void AppendMusicDEQNode(XmlDocument xmldoc, XmlNode modulesNode)
        {
            var musicDEQ = modules.musicDEQ;
            AppendDEQNode(xmldoc, modulesNode, musicDEQ, MusicDEQModuleName);
        }
        /// <summary>
        /// The module name passed here must match the one AppendMusicDEQNode writes, because
        /// ParseDEQNode checks it again.
        /// </summary>
        static bool ParseMusicDEQNode(XmlElement musicDEQNode)
        {
            lmMusicDEQModule musicDEQ = modules.musicDEQ;
            return ParseDEQNode(musicDEQNode, musicDEQ, MusicDEQModuleName);
        }

        #endregion

        #region - EchoEffect

        /// <summary>
        /// Writes levels and phase flags, filter and delay values, the repeat value, right-channel
        /// delays, then the EQ index, the pass flag and the EQ group. The pass flag uses
        /// EchoEQIsPass, so ParseEchoEffectDataNode must match on that same constant.
        /// </summary>
        static void AppendEchoEffectNode(XmlDocument xmldoc, XmlNode modulesNode)
        {
            var echoEffect = modules.echoEffect;
            var echoEffectNode = AppendModuleNode(xmldoc,modulesNode,EchoEffectModuleName);

            AppendDataNode(xmldoc, echoEffectNode, EchoLevelPhaseName, echoEffect.echoLevelPhase);
            AppendDataNode(xmldoc, echoEffectNode, EchoLevelName, echoEffect.echoLevel);

            AppendDataNode(xmldoc, echoEffectNode, DirectLevelPhaseName, echoEffect.directLevelPhase);
            AppendDataNode(xmldoc, echoEffectNode, DirectLevelName, echoEffect.directLevel);

            AppendDataNode(xmldoc, echoEffectNode, EchoHPFName, echoEffect.echoHPF);
            AppendDataNode(xmldoc, echoEffectNode, EchoLPFName, echoEffect.echoLPF);
            AppendDataNode(xmldoc, echoEffectNode, EchoPreDelayName, echoEffect.echoPreDelay);
            AppendDataNode(xmldoc, echoEffectNode, EchoDelayTimeName, echoEffect.echoDelayTime);

            AppendDataNode(xmldoc, echoEffectNode, EchoRepeatName, echoEffect.echoRepeat);

            AppendDataNode(xmldoc, echoEffectNode, EchoRCHDelayTimeName, echoEffect.echoRChDelayTime);
            AppendDataNode(xmldoc, echoEffectNode, EchoRCHPreDelayName, echoEffect.echoRChPreDelay);

            AppendDataNode(xmldoc, echoEffectNode, EQIndex, echoEffect.currEQIndex);
            AppendDataNode(xmldoc, echoEffectNode, EchoEQIsPass, echoEffect.isPass);
            AppendEQsNode(xmldoc, echoEffectNode, EchoEffectEQGroup, echoEffect.EQs);

        }
        /// <summary>
        /// Data children go to the echo data parser and EQs groups to the echo EQ parser; other
        /// children are ignored.
        /// </summary>
        static bool ParseEchoEffectNode(XmlElement echoEffectNode)
        {
            foreach (XmlElement node in echoEffectNode.ChildNodes)
            {
                if (node.Name == dataNodeName)
                {
                    ParseEchoEffectDataNode(node);
                }
                else if (node.Name == EQsNodeName)
                {
                    ParseEchoEffectEQsNode(node);
                }
            }

            return true;
        }
        /// <summary>
        /// Phase members are read through Short2Bool, so any non-zero stored phase loads as true. A
        /// value that short.Parse rejects leaves that member unchanged.
        /// </summary>
        static bool ParseEchoEffectDataNode(XmlElement dataEle)
        {
            var echoEffect = modules.echoEffect;
            try
            {
                var name = dataEle.GetAttribute(nameAttr);
                var value = short.Parse(dataEle.GetAttribute(valueAttr));
                switch (name)
                {
                    case EchoLevelPhaseName: echoEffect._echoLevelPhase = Short2Bool(value); break;
                    case EchoLevelName: echoEffect.echoLevel_ = value; break;

                    case DirectLevelPhaseName: echoEffect._directLevelPhase = Short2Bool(value); break;
                    case DirectLevelName: echoEffect.directLevel_ = value; break;

                    case EchoHPFName: echoEffect.echoHPF_ = value; break;
                    case EchoLPFName: echoEffect.echoLPF_ = value; break;
                    case EchoPreDelayName: echoEffect.echoPreDelay_ = value; break;
                    case EchoDelayTimeName: echoEffect.echoDelayTime_ = value; break;

                    case EchoRepeatName: echoEffect.echoRepeat_ = value; break;

                    case EchoRCHDelayTimeName: echoEffect.echoRChDelayTime_ = value; break;
                    case EchoRCHPreDelayName: echoEffect.echoRChPreDelay_ = value; break;

                    case EQIndex: echoEffect.currEQIndex_ = value; break;
                    case EchoEQIsPass: echoEffect._isPass = Short2Bool(value); break;

                    default: break;
                }
            }
            catch { }

            return true;
        }
        /// <summary>
        /// Only a group named EchoEffectEQGroup fills echoEffect.EQs.
        /// </summary>
        static bool ParseEchoEffectEQsNode(XmlElement EQsEle)
        {
            var echoEffect = modules.echoEffect;
            try
            {
                var name = EQsEle.GetAttribute(nameAttr);
                if (name == EchoEffectEQGroup)
                {
                    ParseEQsNode(EQsEle, echoEffect.EQs);
                }
            }
            catch { }

            return true;
        }

        #endregion

        #region - ReverbEffect.

        /// <summary>
        /// Writes the reverb levels and phases, time, pre-delay, mic and music filters, and the two
        /// damp values. This module has no EQ group.
        /// </summary>
        static void AppendReverbEffectNode(XmlDocument xmldoc, XmlNode modulesNode)
        {
            var reverbEffect = modules.reverbEffect;
            var reverbEffectNode = AppendModuleNode(xmldoc, modulesNode, ReverbEffectModuleName);

            AppendDataNode(xmldoc, reverbEffectNode, ReverbMicLevelPhaseName, reverbEffect.reverbMicLevelPhase);
            AppendDataNode(xmldoc, reverbEffectNode, ReverbMicLevelName, reverbEffect.reverbMicLevel);

            AppendDataNode(xmldoc, reverbEffectNode, DirectMicLevelPhaseName, reverbEffect.directMicLevelPhase);
            AppendDataNode(xmldoc, reverbEffectNode, DirectMicLevelName, reverbEffect.directMicLevel);

            AppendDataNode(xmldoc, reverbEffectNode, ReverbTimeName, reverbEffect.reverbTime);
            AppendDataNode(xmldoc, reverbEffectNode, ReverbPreDelayName, reverbEffect.reverbPreDelay);
            AppendDataNode(xmldoc, reverbEffectNode, ReverbMicHPFName, reverbEffect.reverbMicHPF);
            AppendDataNode(xmldoc, reverbEffectNode, ReverbMicLPFName, reverbEffect.reverbMicLPF);

            AppendDataNode(xmldoc, reverbEffectNode, ReverbMusicLevelPhaseName, reverbEffect.reverbMusicLevelPhase);
            AppendDataNode(xmldoc, reverbEffectNode, ReverbMusicLevelName, reverbEffect.reverbMusicLevel);

            AppendDataNode(xmldoc, reverbEffectNode, ReverbMusicHPFName, reverbEffect.reverbMusicHPF);
            AppendDataNode(xmldoc, reverbEffectNode, ReverbMusicLPFName, reverbEffect.reverbMusicLPF);

            AppendDataNode(xmldoc, reverbEffectNode, ReverbTrebleDampName, reverbEffect.reverbTrebleDamp);
            AppendDataNode(xmldoc, reverbEffectNode, ReverbBassDampName, reverbEffect.reverbBassDamp);
        }
        static bool ParseReverbEffectNode(XmlElement reverbEffectNode)
        {
            foreach (XmlElement node in reverbEffectNode.ChildNodes)
            {
                if (node.Name == dataNodeName)
                {
                    ParseReverbEffectDataNode(node);
                }
            }

            return true;
        }
        /// <summary>
        /// Each data element is matched on exactly the name AppendReverbEffectNode wrote. An
        /// unknown name or an unparsable value leaves the reverb module unchanged for that item.
        /// </summary>
        static bool ParseReverbEffectDataNode(XmlElement dataEle)
        {
            var reverbEffect = modules.reverbEffect;
            try
            {
                var name = dataEle.GetAttribute(nameAttr);
                var value = short.Parse(dataEle.GetAttribute(valueAttr));
                switch (name)
                {
                    case ReverbMicLevelPhaseName: reverbEffect._reverbMicLevelPhase = Short2Bool(value); break;
                    case ReverbMicLevelName: reverbEffect.reverbMicLevel_ = value; break;
                    
                    case DirectMicLevelPhaseName: reverbEffect._directMicLevelPhase = Short2Bool(value); break;
                    case DirectMicLevelName: reverbEffect.directMicLevel_ = value; break;
                    
                    case ReverbTimeName: reverbEffect.reverbTime_ = value; break;
                    case ReverbPreDelayName: reverbEffect.reverbPreDelay_ = value; break;
                    case ReverbMicHPFName: reverbEffect.reverbMicHPF_ = value; break;
                    case ReverbMicLPFName: reverbEffect.reverbMicLPF_ = value; break;
                    
                    case ReverbMusicLevelPhaseName: reverbEffect._reverbMusicLevelPhase = Short2Bool(value); break;
                    case ReverbMusicLevelName: reverbEffect.reverbMusicLevel_ = value; break;
                    
                    case ReverbMusicHPFName: reverbEffect.reverbMusicHPF_ = value; break;
                    case ReverbMusicLPFName: reverbEffect.reverbMusicLPF_ = value; break;
                    
                    case ReverbTrebleDampName: reverbEffect.reverbTrebleDamp_ = value; break;
                    case ReverbBassDampName: reverbEffect.reverbBassDamp_ = value; break;
                    default: break;
                }
            }
            catch { }

            return true;
        }
        #endregion

        #region - OutputBase

        /// <summary>
        /// Writes the settings the main, surround and center outputs share: Sing and Disco level
        /// and phase for music, MIC, echo and reverb, the HPF frequency, and the four values under
        /// AT, RT, AL and LR. ParseOutputBaseNode reads back the same set.
        /// </summary>
        static void AppendOutputBaseNode(XmlDocument xmldoc, XmlNode module, lmOutputBase output)
        {
            AppendDataNode(xmldoc, module, SingMusicLevelName, output._musicLevel.sing);
            AppendDataNode(xmldoc, module, DiscoMusicLevelName, output._musicLevel.disco);
            AppendDataNode(xmldoc, module, SingMusicLevelPhaseName, output._musicLevel.singPhase);
            AppendDataNode(xmldoc, module, DiscoMusicLevelPhaseName, output._musicLevel.discoPhase);

            AppendDataNode(xmldoc, module, SingMICLevelName, output._micLevel.sing);
            AppendDataNode(xmldoc, module, DiscoMICLevelName, output._micLevel.disco);
            AppendDataNode(xmldoc, module, SingMICLevelPhaseName, output._micLevel.singPhase);
            AppendDataNode(xmldoc, module, DiscoMICLevelPhaseName, output._micLevel.discoPhase);

            AppendDataNode(xmldoc, module, SingEchoLevelName, output._echoLevel.sing);
            AppendDataNode(xmldoc, module, DiscoEchoLevelName, output._echoLevel.disco);
            AppendDataNode(xmldoc, module, SingEchoLevelPhaseName, output._echoLevel.singPhase);
            AppendDataNode(xmldoc, module, DiscoEchoLevelPhaseName, output._echoLevel.discoPhase);

            AppendDataNode(xmldoc, module, SingReverbLevelName, output._reverbLevel.sing);
            AppendDataNode(xmldoc, module, DiscoReverbLevelName, output._reverbLevel.disco);
            AppendDataNode(xmldoc, module, SingReverbLevelPhaseName, output._reverbLevel.singPhase);
            AppendDataNode(xmldoc, module, DiscoReverbLevelPhaseName, output._reverbLevel.discoPhase);

            AppendDataNode(xmldoc, module, HPFFreqName, output.hpfFreq);

            AppendDataNode(xmldoc, module, AT, output.at);
            AppendDataNode(xmldoc, module, RT, output.rt);
            AppendDataNode(xmldoc, module, AL, output.al);
            AppendDataNode(xmldoc, module, LR, output.lr);
        }
        /// <summary>
        /// The sub-output variant writes music and MIC levels only, with no echo or reverb levels,
        /// but adds HPF and LPF type, frequency and Q. ParseSUBOutputBaseNode must list the same
        /// names.
        /// </summary>
        static void AppendSUBOutputBaseNode(XmlDocument xmldoc, XmlNode module, lmOutputBase output)
        {
            AppendDataNode(xmldoc, module, SingMusicLevelName, output._musicLevel.sing);
            AppendDataNode(xmldoc, module, DiscoMusicLevelName, output._musicLevel.disco);
            AppendDataNode(xmldoc, module, SingMusicLevelPhaseName, output._musicLevel.singPhase);
            AppendDataNode(xmldoc, module, DiscoMusicLevelPhaseName, output._musicLevel.discoPhase);


            AppendDataNode(xmldoc, module, SingMICLevelName, output._micLevel.sing);
            AppendDataNode(xmldoc, module, DiscoMICLevelName, output._micLevel.disco);
            AppendDataNode(xmldoc, module, SingMICLevelPhaseName, output._micLevel.singPhase);
            AppendDataNode(xmldoc, module, DiscoMICLevelPhaseName, output._micLevel.discoPhase);

            AppendDataNode(xmldoc, module, HPFTypeName, output.hpfType);
            AppendDataNode(xmldoc, module, HPFFreqName, output.hpfFreq);
            AppendDataNode(xmldoc, module, HPFQ, output.hpfQ);
            AppendDataNode(xmldoc, module, LPFTypeName, output.lpfType);
            AppendDataNode(xmldoc, module, LPFFreqName, output.lpfFreq);
            AppendDataNode(xmldoc, module, LPFQ, output.lpfQ);

            AppendDataNode(xmldoc, module, AT, output.at);
            AppendDataNode(xmldoc, module, RT, output.rt);
            AppendDataNode(xmldoc, module, AL, output.al);
            AppendDataNode(xmldoc, module, LR, output.lr);
        }
        /// <summary>
        /// Serves the main and surround outputs. It writes the base settings, then left and right
        /// delay and mute, the EQ index and pass flag, and the EQ group named EQGroup.
        /// </summary>
        static void AppendOutputNode(XmlDocument xmldoc, XmlNode modulesNode, lmOutput output,
                                     string moduleName)
        {
            var moduleNode = AppendModuleNode(xmldoc, modulesNode, moduleName);

            AppendOutputBaseNode(xmldoc, moduleNode, output);

            AppendDataNode(xmldoc, moduleNode, LCHDelay, output.leftChDelay);
            AppendDataNode(xmldoc, moduleNode, RCHDelay, output.rightChDelay);
            AppendDataNode(xmldoc, moduleNode, LCHMute, output.leftChMute);
            AppendDataNode(xmldoc, moduleNode, RCHMute, output.rightChMute);
            AppendDataNode(xmldoc, moduleNode, EQIndex, output.currEQIndex);
            AppendDataNode(xmldoc, moduleNode, EQIsPass, output.isPass);

            AppendEQsNode(xmldoc, moduleNode, EQGroup, output.EQs);
        }

        /// <summary>
        /// Reads the base output settings from every data child, each in its own try, so one bad
        /// value skips only that item. Names outside this switch fall to default, which lets the
        /// module-specific parser go over the same children afterwards for its extra names.
        /// </summary>
        static bool ParseOutputBaseNode(XmlElement OutputNode, lmOutputBase output)
        {
            foreach (XmlElement node in OutputNode.ChildNodes)
            {
                if (node.Name == dataNodeName)
                {
                    try
                    {
                        var name = node.GetAttribute(nameAttr);
                        var value = short.Parse(node.GetAttribute(valueAttr));
                        switch (name)
                        {
                            case SingMusicLevelName: output._musicLevel.sing_ = value; break;
                            case DiscoMusicLevelName: output._musicLevel.disco_ = value; break;
                            case SingMusicLevelPhaseName: output._musicLevel.singPhase = Short2Bool(value); break;
                            case DiscoMusicLevelPhaseName: output._musicLevel.discoPhase = Short2Bool(value); break;

                            case SingMICLevelName: output._micLevel.sing_ = value; break;
                            case DiscoMICLevelName: output._micLevel.disco_ = value; break;
                            case SingMICLevelPhaseName: output._micLevel.singPhase = Short2Bool(value); break;
                            case DiscoMICLevelPhaseName: output._micLevel.discoPhase = Short2Bool(value); break;

                            case SingEchoLevelName: output._echoLevel.sing_ = value; break;
                            case DiscoEchoLevelName: output._echoLevel.disco_ = value; break;
                            case SingEchoLevelPhaseName: output._echoLevel.singPhase = Short2Bool(value); break;
                            case DiscoEchoLevelPhaseName: output._echoLevel.discoPhase = Short2Bool(value); break;

                            case SingReverbLevelName: output._reverbLevel.sing_ = value; break;
                            case DiscoReverbLevelName: output._reverbLevel.disco_ = value; break;
                            case SingReverbLevelPhaseName: output._reverbLevel.singPhase = Short2Bool(value); break;
                            case DiscoReverbLevelPhaseName: output._reverbLevel.discoPhase = Short2Bool(value); break;

                            case HPFFreqName: output.hpfFreq_ = value ; break;

                            case AT: output.at_ = value; break;
                            case RT: output.rt_ = value; break;
                            case AL: output.al_ = value; break;
                            case LR: output.lr_ = value; break;

                            default: break;
                        }
                    }
                    catch { }
                }
            }

            return true;
        }
        /// <summary>
        /// Follows the same pattern as ParseOutputBaseNode for the sub-output set. Filter types are
        /// turned back through Short2FilterMode.
        /// </summary>
        static bool ParseSUBOutputBaseNode(XmlElement OutputNode, lmOutputBase output)
        {
            foreach (XmlElement node in OutputNode.ChildNodes)
            {
                if (node.Name == dataNodeName)
                {
                    try
                    {
                        var name = node.GetAttribute(nameAttr);
                        var value = short.Parse(node.GetAttribute(valueAttr));
                        switch (name)
                        {
                            case SingMusicLevelName: output._musicLevel.sing_ = value; break;
                            case DiscoMusicLevelName: output._musicLevel.disco_ = value; break;
                            case SingMusicLevelPhaseName: output._musicLevel.singPhase = Short2Bool(value); break;
                            case DiscoMusicLevelPhaseName: output._musicLevel.discoPhase = Short2Bool(value); break;

                            case SingMICLevelName: output._micLevel.sing_ = value; break;
                            case DiscoMICLevelName: output._micLevel.disco_ = value; break;
                            case SingMICLevelPhaseName: output._micLevel.singPhase = Short2Bool(value); break;
                            case DiscoMICLevelPhaseName: output._micLevel.discoPhase = Short2Bool(value); break;

                            case HPFTypeName: output._hpfType = lmUtility.lmUtility.Short2FilterMode(value); break;
                            case HPFFreqName: output.hpfFreq_ = value ;  break;
                            case HPFQ: output.hpfQ_ = value; break;
                            case LPFTypeName: output._lpfType = lmUtility.lmUtility.Short2FilterMode(value); break;
                            case LPFFreqName: output.lpfFreq_ = value; break;
                            case LPFQ: output.lpfQ_ = value; break;

                            case AT: output.at_ = value; break;
                            case RT: output.rt_ = value; break;
                            case AL: output.al_ = value; break;
                            case LR: output.lr_ = value; break;

                            default: break;
                        }
                    }
                    catch { }
                }
            }

            return true;
        }
        /// <summary>
        /// Makes two passes over the same children. First ParseOutputBaseNode reads the shared
        /// settings; then ParseOutputDataNode reads channel, EQ index and pass names, and EQs
        /// groups go to the EQ parser. Each data element is offered to both switches, and only the
        /// one that knows its name acts on it.
        /// </summary>
        static bool ParseOutputNode(XmlElement OutputEle, lmOutput output)
        {
            ParseOutputBaseNode(OutputEle, output);

            foreach (XmlElement node in OutputEle.ChildNodes)
            {
                if (node.Name == dataNodeName)
                {
                    ParseOutputDataNode(node, output);
                }
                else if (node.Name == EQsNodeName)
                {
                    ParseOutputEQsNode(node, output);
                }
            }
            return true;
        }

        /// <summary>
        /// Handles the names AppendOutputNode adds after the base set. A value that fails to parse
        /// leaves that member unchanged.
        /// </summary>
        static bool ParseOutputDataNode(XmlElement dataEle, lmOutput output)
        {
            try
            {
                var name = dataEle.GetAttribute(nameAttr);
                var value = short.Parse(dataEle.GetAttribute(valueAttr));
                switch (name)
                {
                    case LCHDelay: output.leftChDelay_ = value; break;
                    case RCHDelay: output.rightChDelay_ = value; break;
                    case LCHMute: output._leftChMute = Short2Bool(value); break;
                    case RCHMute: output._rightChMute = Short2Bool(value); break;
                    case EQIndex: output.currEQIndex = value; break;
                    case EQIsPass: output.isPass = Short2Bool(value); break;
                    default:    break;
                }
            }
            catch { }

            return true;
        }
        static bool ParseOutputEQsNode(XmlElement EQsEle, lmOutput output)
        {
            try
            {
                var name = EQsEle.GetAttribute(nameAttr);
                // Only a group named EQGroup fills output.EQs.
                if (name == EQGroup)
                {
                    ParseEQsNode(EQsEle, output.EQs);
                }
            }
            catch { }

            return true;
        }

        /// <summary>
        /// Uses the same two-pass layout as ParseOutputNode, but with the single Delay and Mute
        /// names read by ParseAUXDataNode.
        /// </summary>
        static bool ParseAUXNode(XmlElement AUXEle, lmAUX aux)
        {
            ParseOutputBaseNode(AUXEle, aux);

            foreach (XmlElement node in AUXEle.ChildNodes)
            {
                if (node.Name == dataNodeName)
                {
                    ParseAUXDataNode(node, aux);
                }
                else if (node.Name == EQsNodeName)
                {
                    ParseAUXEQsNode(node, aux);
                }
            }
            return true;
        }

        /// <summary>
        /// Handles Delay, Mute, EQIndex and EQIsPass for any lmAUX. The sub and center parsers pass
        /// their outputs here, so those objects must convert to lmAUX.
        /// </summary>
        static bool ParseAUXDataNode(XmlElement dataEle, lmAUX output)
        {
            try
            {
                var name = dataEle.GetAttribute(nameAttr);
                var value = short.Parse(dataEle.GetAttribute(valueAttr));
                switch (name)
                {
                    case Delay: output.delay_ = value; break;
                    case Mute: output._mute = Short2Bool(value); break;
                    case EQIndex: output.currEQIndex_ = value; break;
                    case EQIsPass: output._isPass = Short2Bool(value); break;
                    default: break;
                }
            }
            catch { }

            return true;
        }
        /// <summary>
        /// Only a group named EQGroup fills the EQ array of the lmAUX passed in.
        /// </summary>
        static bool ParseAUXEQsNode(XmlElement EQsEle, lmAUX output)
        {
            try
            {
                var name = EQsEle.GetAttribute(nameAttr);
                if (name == EQGroup)
                {
                    ParseEQsNode(EQsEle, output.EQs);
                }
            }
            catch { }

            return true;
        }
        #endregion

        #region - MainOutput

        static void AppendMainOutputNode(XmlDocument xmldoc, XmlNode modulesNode)
        {
            lmMainOutput output = modules.mainOutput;
            // Main and surround outputs are written through the same helper and differ only in
            // module name.
            AppendOutputNode(xmldoc, modulesNode, output, MainOutputModuleName); 
        }
        static bool ParseMainOutputNode(XmlElement mainOutputEle)
        {
            lmMainOutput output = modules.mainOutput;
            return ParseOutputNode(mainOutputEle, output);
        }
        #endregion

        #region - SUBOutput

        /// <summary>
        /// Writes the sub variant of the base settings, then single Delay, Mute, EQ index and pass
        /// flag, and the EQ group.
        /// </summary>
        static void AppendSUBOutputNode(XmlDocument xmldoc, XmlNode modulesNode)
        {
            var subOutput = modules.subOutput;
            var subOutputNode = AppendModuleNode(xmldoc, modulesNode, SUBOutputModuleName);

            AppendSUBOutputBaseNode(xmldoc, subOutputNode, subOutput);

            AppendDataNode(xmldoc, subOutputNode, Delay, subOutput.delay);
            AppendDataNode(xmldoc, subOutputNode, Mute, subOutput.mute);
            AppendDataNode(xmldoc, subOutputNode, EQIndex, subOutput.currEQIndex);
            AppendDataNode(xmldoc, subOutputNode, EQIsPass, subOutput.isPass);

            AppendEQsNode(xmldoc, subOutputNode, EQGroup, subOutput.EQs);
        }
        /// <summary>
        /// Runs the sub base parser, then the AUX data and EQ parsers over the same children,
        /// mirroring AppendSUBOutputNode.
        /// </summary>
        static bool ParseSUBOutputNode(XmlElement OutputEle)
        {
            var subOutput = modules.subOutput;
            ParseSUBOutputBaseNode(OutputEle, subOutput);

            foreach (XmlElement node in OutputEle.ChildNodes)
            {
                if (node.Name == dataNodeName)
                {
                    ParseAUXDataNode(node, subOutput);
                }
                else if (node.Name == EQsNodeName)
                {
                    ParseAUXEQsNode(node, subOutput);
                }
            }
            return true;
        }
        #endregion

        #region - CenterOutput
        
        /// <summary>
        /// Writes the general base set, not the sub set, plus the single Delay and Mute names. For
        /// that reason it is parsed with ParseOutputBaseNode followed by the AUX parsers.
        /// </summary>
        static void AppendCenterOutputNode(XmlDocument xmldoc, XmlNode modulesNode)
        {
            var centerOutput = modules.centerOutput;
            var centerOutputNode = AppendModuleNode(xmldoc, modulesNode, CenterOutputModuleName);

            AppendOutputBaseNode(xmldoc, centerOutputNode, centerOutput);

            AppendDataNode(xmldoc, centerOutputNode, Delay, centerOutput.delay);
            AppendDataNode(xmldoc, centerOutputNode, Mute, centerOutput.mute);
            AppendDataNode(xmldoc, centerOutputNode, EQIndex, centerOutput.currEQIndex);
            AppendDataNode(xmldoc, centerOutputNode, EQIsPass, centerOutput.isPass);

            AppendEQsNode(xmldoc, centerOutputNode, EQGroup, centerOutput.EQs);
        }
        /// <summary>
        /// Returns void, unlike the other module parsers. ParseModulesNodeData ignores parser
        /// results, so the dispatch works the same way.
        /// </summary>
        static void ParseCenterOutputNode(XmlElement OutputEle)
        {
            var centerOutput = modules.centerOutput;
            ParseOutputBaseNode(OutputEle, centerOutput);

            foreach (XmlElement node in OutputEle.ChildNodes)
            {
                if (node.Name == dataNodeName)
                {
                    ParseAUXDataNode(node, centerOutput);
                }
                else if (node.Name == EQsNodeName)
                {
                    ParseAUXEQsNode(node, centerOutput);
                }
            }
        }
        #endregion

        #region - SUROutput

        static void AppendSUROutputNode(XmlDocument xmldoc, XmlNode modulesNode)
        {
            var surOutput = modules.surOutput;
            AppendOutputNode(xmldoc, modulesNode, surOutput, SUROutputModuleName);
        }
        /// <summary>
        /// Uses the same two-pass parser as the main output, matching AppendSUROutputNode.
        /// </summary>
        static bool ParseSUROutputNode(XmlElement SUROutputEle)
        {
            var surOutput = modules.surOutput;
            return ParseOutputNode(SUROutputEle, surOutput);
        }
        #endregion

        #region - System.

        /// <summary>
        /// Writes the six start and max volume values as plain data elements.
        /// </summary>
        static void AppendSystemNode(XmlDocument xmldoc, XmlNode modulesNode)
        {
            lmSystemModule system = modules.system;
            var systemNode = AppendModuleNode(xmldoc, modulesNode, SystemModuleName);
            AppendDataNode(xmldoc, systemNode, MusicStartVolumeName, system._musicStartVolume);
            AppendDataNode(xmldoc, systemNode, MusicMaxVolumeName, system._musicMaxVolume);

            AppendDataNode(xmldoc, systemNode, MICStartVolumeName, system._micStartVolume);
            AppendDataNode(xmldoc, systemNode, MICMaxVolumeName, system._micMaxVolume);

            AppendDataNode(xmldoc, systemNode, EffectStartVolumeName, system._effectStartVolume);
            AppendDataNode(xmldoc, systemNode, EffectMaxVolumeName, system._effectMaxVolume);
        }
        /// <summary>
        /// Applies each data child, then calls ConstraintParamFromFile once after the loop, so it
        /// runs after every value from this element is in place. It is called even when no child
        /// matched.
        /// </summary>
        static bool ParseSystemNode(XmlElement systemNode)
        {
            foreach (XmlElement node in systemNode.ChildNodes)
            {
                if (node.Name == dataNodeName)
                {
                    ParseSystemDataNode(node);
                }
            }

            modules.system.ConstraintParamFromFile();
            return true;
        }
        /// <summary>
        /// Each of the six names is assigned as a plain short. A value that fails to parse leaves
        /// that volume unchanged.
        /// </summary>
        static bool ParseSystemDataNode(XmlElement dataEle)
        {
            var system = modules.system;
            try
            {
                var name = dataEle.GetAttribute(nameAttr);
                var value = short.Parse(dataEle.GetAttribute(valueAttr));
                switch (name)
                {
                    case MusicStartVolumeName: system._musicStartVolume = value; break;
                    case MusicMaxVolumeName: system._musicMaxVolume = value; break;

                    case MICStartVolumeName: system._micStartVolume = value; break;
                    case MICMaxVolumeName: system._micMaxVolume = value; break;

                    case EffectStartVolumeName: system._effectStartVolume = value; break;
                    case EffectMaxVolumeName: system._effectMaxVolume = value; break;
                    default: break;
                }
            }
            catch { }

            return true;
        }
        #endregion
        #endregion

        //local
        static lmModules modules = lmModules.GetInstance();
    }
}
