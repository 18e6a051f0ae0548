using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PhaseOne.Plugin;
using System.Windows.Media.Imaging;
using System.Resources;
using System.Globalization;
using System.Windows.Forms;
using System.Diagnostics.Eventing.Reader;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.IO;

namespace Quarevel.ExportPlugin
{
    public class ObtaZo : IEditingPlugin, IFileHandlingPlugin, IActionSettings, IVariantProcessing
    {
        private readonly System.Windows.Media.Imaging.BitmapImage pluginIcon;
        private readonly PluginAction openInQuarevelPro;
        private string quarevelProPath;
        private int filesCount; // Number of currently selected photo

        // To retrieve displayable localized strings
        private ResourceManager textRessourceManager; // To retrieve localized strings.
        private CultureInfo cultureToUse; // The culture currently in use

        const string AppExeNamePMP = "QuarevelPro.exe";
        const string AppFolderNamePMP = "QuarevelPro7";

        const string jpg = "JPEG";
        const string tiff8 = "TIFF 8-BIT";
        const string tiff16 = "TIFF 16-BIT";

        /// <summary>
        /// UI elements of the plugin
        /// </summary>
        private ListItem fileNameList;
        private ListItem fileFormatList;
        private TextItem customSuffix;

        // Open and load icon in image
        private System.Windows.Media.Imaging.BitmapImage getImage(string argPath)
        {
            var loFile = System.IO.File.Open(argPath, System.IO.FileMode.Open);
            var tmpImg = new BitmapImage();
            tmpImg.BeginInit();
            tmpImg.StreamSource = loFile;
            tmpImg.EndInit();
            return tmpImg;       
        }

        /// <summary>
        /// Get the string corresponding to text key in the resource files.
        /// </summary>
        /// <param name="textKey"></param>
        /// <returns></returns>
        private string GetLocalString(string textKey)
        {
            try
            {
                if (this.textRessourceManager == null)
                {
                    this.textRessourceManager = new ResourceManager("ObtaZo.PluginDynamicText", GetType().Assembly);
                }

                // Resource text stores line breaks as the literal characters backslash-n, and they
                // are turned into real newlines here. A missing key or resource yields an empty
                // string instead of an exception.
                return this.textRessourceManager.GetString(textKey, this.cultureToUse).Replace("\\n", "\n");
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The class constructor
        /// </summary>
        public ObtaZo()
        {
            string language = "en-US"; //change to your own language
            // language is fixed to "en-US", so this branch is not taken and the host's current
            // culture is used.
            if (language == "fr-FR" || language == "de-DE" || language == "ja-JP")
            {
                this.cultureToUse = new CultureInfo(language);
            }
            else
            {
                this.cultureToUse = Application.CurrentCulture; // Automatically sets the culture of the plugin accordingly to the culture Capture One is currently using.
            }

            // Initialize the registry object
            PluginRegistry . Initialize ( GetType().Assembly);

            // Create the plugin object
            pluginIcon = getImage (Environment.CurrentDirectory + "/icon.png");
            this.openInQuarevelPro = new PluginAction(GetLocalString("PluginName"), "openInPMPId")
            {
                Image = this.pluginIcon
            };
            
        }

        /// <summary>
        /// IFileHandlingPlugin methods
        /// GetTasks: Execute the tasks
        /// GetSettings: Called to retrieve the array of ElementGroup that will be displayed in the UI
        /// UpdateSettings: 
        /// ValidateSettings: 
        /// </summary>

        public IEnumerable<FileHandlingPluginTask> GetTasks(PluginAction argPluginAction, IEnumerable<string> argFiles)
        {
            yield return new FileHandlingPluginTask(Guid.NewGuid(), argPluginAction, argFiles);
        }

        public IEnumerable<ElementsGroup> GetSettings(PluginAction argAction, IDictionary<string, object> argCurrentValues)
        {
            // filesCount is set by GetEditingActions. The naming choice is shown only when more
            // than one photo is selected, because with a single photo there is nothing to combine.
            if (filesCount > 1)
            {
                // File naming scheme
                fileNameList = new ListItem("file-name", GetLocalString("OutputFileName"), new ListEntry[]
                {
                    new ListOption("file-name-combined", GetLocalString("OutputFileNameCombined")), 
                    new ListOption("file-name-of-first", GetLocalString("OutputFileNameFirstPhoto"))
                });
                // The registry stores an index into the entry order above: 0 for combined and 1
                // for first photo. ValidateSettings must write values that match this order.
                fileNameList.Value = (ListOption)fileNameList.Entries.ToArray()[PluginRegistry.FileNamingScheme];
            }

            // File format
            fileFormatList = new ListItem("output-format", GetLocalString("OutputImageFormat"), new ListEntry[]
            {
                new ListOption("output-format-jpeg", jpg), new ListOption("output-format-tiff8", tiff8),
                new ListOption("output-format-tiff16", tiff16)
            });
            // The index follows the entry order: 0 for JPEG, 1 for TIFF 8-bit and 2 for TIFF
            // 16-bit.
            fileFormatList.Value = (ListOption)fileFormatList.Entries.ToArray()[PluginRegistry.OutputFileFormat];

            // Custom suffix
            customSuffix = new TextItem("file-name-suffix", GetLocalString("OutputFileNameSuffix"));
            customSuffix.Value = PluginRegistry.CustomSuffix;

            List<Element> lElements = new List<Element>();
            if (filesCount > 1)
            {
                lElements.Add(fileNameList);
            }
            lElements.Add(customSuffix);
            lElements.Add(fileFormatList);
            return new[] { new ElementsGroup("plugin-output-settings", "Quarevel Pro", lElements.ToArray()) };
        }

        public bool UpdateSettings(PluginAction argAction, IDictionary<string, object> argCurrentValues, string argUpdatedKey, object argUpdatedValue)
        {
            if (argUpdatedKey == "file-name-suffix")
            {
                // The suffix is saved as each keystroke arrives rather than at validation.
                // Returning false tells the host the settings layout does not need rebuilding.
                PluginRegistry.CustomSuffix = argUpdatedValue as string;
            }
            return false;
        }

        public ValidationResult ValidateSettings(PluginAction argAction, IDictionary<string, object> argSettings)
        {
            object lFileName, lOutputFormat;
            // The naming scheme is saved only when the naming list was shown, so a single-photo
            // run leaves the stored choice unchanged.
            if (filesCount > 1)
            {
                if (argSettings.TryGetValue("file-name", out lFileName))
                {
                    string lId = lFileName.ToString();
                    if (lId == "file-name-combined")
                    {
                        PluginRegistry.FileNamingScheme = 0; // Combined
                    }
                    else if (lId == "file-name-of-first")
                    {
                        PluginRegistry.FileNamingScheme = 1; // First
                    }
                    else if (lId == "file-name-custom")
                    {
                        PluginRegistry.FileNamingScheme = 3; // Custom
                    }
                }
            }

            if (argSettings.TryGetValue("output-format", out lOutputFormat))
            {
                string lOutFormatId = lOutputFormat.ToString();
                if (lOutFormatId == "output-format-jpeg")
                {
                    PluginRegistry.OutputFileFormat = 0; // Jpeg
                }
                else if (lOutFormatId == "output-format-tiff8")
                {
                    PluginRegistry.OutputFileFormat = 1; // Tiff8
                }
                else if (lOutFormatId == "output-format-tiff16")
                {
                    PluginRegistry.OutputFileFormat = 2; // Tiff16
                }
            }

            // The output file formats (and bit depth if tiff) that are selected will be imported back into the catalog
            PluginRegistry.ReimportToC1 = true;

            return new ValidationResult();
        }

        public IDictionary<string, object> GetProcessingSettingsForAction(PluginAction argAction)
        {
            return new Dictionary<string, object>
            {
                    { "COSupportedFileFormats", ProcessSettings.COProcessFileFormat.Tiff16Bit },
                    { "fileFormat", ProcessSettings.COProcessFileFormat.Tiff16Bit },
                    { "includeAnnotations", true },
                    { "includeKeywordsMetadata", ProcessSettings.COProcessMetadataIncludeKeywords.NoKeywords },
                    { "scaleMethod", ProcessSettings.COProcessScaleMethod.NoScaling }
            };
        }

        public ProcessingSettingsVisibility GetProcessingSettingsVisibilityForAction(PluginAction argAction)
        {
            // The host's own processing settings are hidden; the values above are always used.
            return ProcessingSettingsVisibility.DoNotShowAll;
        }


        /// <summary>
        /// GetOpenWithActions
        /// </summary>
        /// <param name="argInfo"></param>
        /// <param name="argRole"></param>
        /// <returns></returns>
        public IEnumerable<PluginAction> GetOpenWithActions(IDictionary<string, int> argInfo, OpenWithPluginRole argRole)
        {
            yield return this.openInQuarevelPro;
        }



        /// <summary>
        /// Calculate the common start between two files
        /// </summary>
        /// <param name="fic1"></param>
        /// <param name="fic2"></param>
        /// <param name="minSeuilLen"></param>
        /// <returns></returns>
        private string DebutCommun(string fic1, string fic2, int minSeuilLen)
        {
            string ret = null;

            // Calcul du debut de chaine commune
            int i = 1;
            // The loop stops at the length of the shorter string or at the first mismatch. After
            // the loop, i is one past the common length.
            int seuil = fic1.Length; if (fic2.Length < seuil) seuil = fic2.Length;
            while ((i <= seuil) && (fic1.Substring(0, i) == fic2.Substring(0, i))) i++;
            // A prefix is returned only if it is at least minSeuilLen characters long; otherwise
            // the result is null. For example, "IMG_1234" and "IMG_1299" give i = 7 and return
            // "IMG_12". With minSeuilLen 2, "AB1" and "XB1" return null.
            if (i > minSeuilLen)  // On ne renvoit pas de chaine a moins de minSeuilLen charretts communs au debut
            {
                ret = fic1.Substring(0, i - 1);
            }

            return ret;
        }

        /// <summary>
        /// Criterion to generate a unique output file name from the selected file names
        /// Custom behavior for when the common start of input files is too short (should avoid that?)
        /// </summary>
        /// <param name="inputFileNames"></param>
        /// <returns></returns>
        public string GetCombinedFileName(string[] inputFileNames)
        {
            if (inputFileNames == null || inputFileNames.Length == 0)
            {
                return null;
            }

            // If every name is identical and none is null, the first name is returned as it is.
            bool lSameName = true;
            for (int j = 1; j < inputFileNames.Length; j++)
            {
                if (inputFileNames[j]==null || inputFileNames[j-1] == null || inputFileNames[j] != inputFileNames[j - 1])
                {
                    lSameName = false;
                    break;
                }
            }
            if (lSameName==true)
            {
                return inputFileNames[0];
            }

            // The caller's array is sorted in place, so after this call its order no longer
            // matches the host's file order.
            Array.Sort(inputFileNames);

            string ret=null, fic = null, debutcommun = null;
            int maxLen = 0, i=0;
            foreach (var fname in inputFileNames)
            {
                if (fname != null)
                {
                    if (fname.Length > maxLen) maxLen = fname.Length;
                    // The first name after sorting becomes the base. The common prefix is then
                    // narrowed against each later name, and once it is null it stays null.
                    if (i == 0) fic = fname;
                    else if(i==1) debutcommun = DebutCommun(fic, fname, 2);
                    else if(i>1 && debutcommun != null) debutcommun = DebutCommun(debutcommun, fname, 2);
                    i++;
                }
            }

            // si debutCommun existe et si la longueur du debut commun est quasiment la meme que la longueur max des fichiers alors on a une solution
            i = 0;
            // Names are merged only when the shared start covers all but fewer than 8 characters
            // of the longest name. Because the inputs are full paths, the prefix includes the
            // folder. For example, "D:\out\IMG_1234" and "D:\out\IMG_1235" share "D:\out\IMG_123",
            // which gives "D:\out\IMG_1234_5".
            if (debutcommun != null && (maxLen - debutcommun.Length<8))
            {
                ret = fic;
                foreach (var fname in inputFileNames)
                {
                    if(i>0) ret = ret + "_" + fname.Substring(debutcommun.Length);
                    i++;
                }
            }

            // With more than 7 files, or with no usable prefix, the name falls back to the first
            // file plus a count. For example, 10 inputs give "D:\out\IMG_0001And9more".
            if (ret == null || inputFileNames.Length > 7) // Take the first one as a base name in case of multiple pics or if the common start does not cover file lengths and common start is short
            {
                if (fic != null)
                {
                    ret = fic + "And" + (inputFileNames.Length - 1).ToString() + "more";
                }
            }
      
            return ret;
        }


        public IEnumerable<PluginAction> GetEditingActions(IDictionary<string, int> argInfo)
        {
            //Clear the number of preselected photo
            filesCount = 0;

            // Get number of selected files
            foreach (KeyValuePair<string, int> entry in argInfo)
            {
                // Counts from all entries are added together. GetSettings and ValidateSettings
                // rely on this being run before them for the current selection.
                filesCount += entry.Value;
            }

            yield return this.openInQuarevelPro;
        }

        /// <summary>
        /// Check that Quarevel Pro version is sufficient
        /// </summary>
        /// <param name="pmpPath"></param>
        /// <returns></returns>
        private bool IsValidVersionPMP(string pmpPath)
        {
            bool ret = false;

            // Only a file that exists and is named QuarevelPro.exe (case-insensitive) is accepted.
            // Its product version must be at least MinRequestedVersionPMP. For example, "7.2.1"
            // passes and "6.9" fails.
            if (File.Exists(pmpPath) && Path.GetFileName(pmpPath).ToLower().Equals(AppExeNamePMP.ToLower()))
            {
                System.Version installedVersion = new Version(System.Diagnostics.FileVersionInfo.GetVersionInfo(pmpPath).ProductVersion);
                System.Version requestedVersion = new Version ( MinRequestedVersionPMP );
                ret = installedVersion.CompareTo ( requestedVersion )>=0;
            }
            return ret;
        }

        // PMP must be minimum version:
        private const string MinRequestedVersionPMP = "7.0";

        /// <summary>
        /// Get Quarevel Pro client path
        /// </summary>
        /// <returns></returns>
        private string GetQuarevelClientPath()
        {
            string appPath = null;
            string pathPMP = null;

            // First search in the registry path
            
            pathPMP = PluginRegistry.QuarevelProPath;

            appPath = Path.Combine(pathPMP, AppExeNamePMP);

            // The stored folder is tried first, then the default Program Files folder, and only
            // then the user is asked to browse.
            if (string.IsNullOrEmpty(pathPMP) || !IsValidVersionPMP(appPath))
            {
               // From Windows Program Files path + app version
               pathPMP = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), AppFolderNamePMP);
               appPath = Path.Combine(pathPMP, AppExeNamePMP);

               bool isValid = IsValidVersionPMP(appPath);
               if ( ! isValid )
               {
                   // The default path doesn't work, so prompt the user via a dialog box to select the path

                   var result = MessageBox.Show(String.Format(GetLocalString("BrowseForPmpMessage"), MinRequestedVersionPMP), GetLocalString("BrowseForPmpTitle"), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                   if (result==DialogResult.Cancel)
                        return null;

                   // Browse for the executable
                   while (true)
                   {
                       // OpenFileDialog needs a single-threaded apartment, so the dialog runs on
                       // its own STA thread. The lambda writes appPath and result, which are read
                       // only after Join returns.
                       var t = new Thread(() =>
                       {
                           using (OpenFileDialog openFileDialog = new OpenFileDialog())
                           {
                               openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                               openFileDialog.Filter = "Executable files (*.exe)|*.exe";
                               openFileDialog.FilterIndex = 0;
                               openFileDialog.RestoreDirectory = false;
                               openFileDialog.Title = "Browse to Quarevel Pro (file QuarevelPro.exe)";

                               if (openFileDialog.ShowDialog() == DialogResult.OK)
                               {
                                   appPath = openFileDialog.FileName;
                               }
                               else
                               {
                                   result = DialogResult.Cancel;
                               }
                           }
                       });
                       t.SetApartmentState(ApartmentState.STA);
                       t.Start();
                       t.Join();

                       // Cancelling the file dialog returns null, which the caller treats as the
                       // user cancelling the whole task.
                       if (result == DialogResult.Cancel)
                           return null;

                       isValid = IsValidVersionPMP(appPath);
                       // An invalid choice shows a message and reopens the browser; the loop ends
                       // only on a valid exe or a cancel.
                       if (!isValid)
                       {
                           MessageBox.Show(String.Format("The selected file does not seem to be Quarevel Pro version {0} or higher", MinRequestedVersionPMP));
                       }
                       else
                           break;
                   }
               }
            }

            return appPath;
        }


        /// <summary>
        /// StartEditingTask
        /// </summary>
        /// <param name="argPluginTask"></param>
        /// <param name="argProgress"></param>
        /// <returns></returns>
        public PluginActionImageResult StartEditingTask(FileHandlingPluginTask argPluginTask, ReportProgress argProgress)
        {
            // Check that input files are supported by Quarevel Pro
            string lExt = Path.GetExtension(argPluginTask.Files.First());
            if (lExt != ".jpg" && lExt != ".tif" && lExt != ".dng" && lExt != ".psd")
            {
                throw new PluginException(string.Format("Quarevel Pro doesn't support files with {0} extension", lExt));
            }

            // Get the Quarevel client properties
            string lClientAppPathName = GetQuarevelClientPath(); // GetQuarevelClientPath yields null if cancelled
            if (string.IsNullOrEmpty(lClientAppPathName))
            {
                // A single empty path is what this method returns for every cancelled path,
                // whether the user cancelled locating the application or the tone-mapping.
                return new PluginActionImageResult(new[] { "" });
            }
            // Only the folder is stored, because GetQuarevelClientPath rebuilds the full path from
            // it and the exe name on the next run.
            this.quarevelProPath = Path.GetDirectoryName(lClientAppPathName);
            // Update registry location
            if (this.quarevelProPath != PluginRegistry.QuarevelProPath)
                PluginRegistry.QuarevelProPath = this.quarevelProPath;

            var lFromDirect = true;

            // Base name of the clientID send to Quarevel
            QuarevelClient lPmpw2 = new QuarevelClient("QuarevelAutomation", quarevelProPath, "-fromClient");
            string lOutDir = argPluginTask.Environment[PluginTaskEnvironmentKey.OutputFileDirectory];

            // Get output file name and bit depth from UI
            string lOutFilename;
            int lOutFiledepth;
            // This must run before any command is sent, because the file name and bit depth it
            // computes go into the first DoSetCmd calls.
            GetPluginSettings(argPluginTask, lOutDir, out lOutFilename, out lOutFiledepth);

            List<string> lSourceFileNames = new List<string>();
            bool lCancelledByUser = false;
            try
            {
                if (lFromDirect)
                {
                    // These output options are set before DoToneMapCmd starts the session, so that
                    // the save the user makes uses them.
                    lPmpw2.DoSetCmd("OutputFileName", lOutFilename, true);
                    lPmpw2.DoSetCmd("OutputFileBits", lOutFiledepth, true);
                    // JPEG quality is always forced to 100; the user has no setting for it.
                    lPmpw2.DoSetCmd("OutputJpegQuality", 100, true);
                    lPmpw2.DoSetCmd("CloseOnSave", "true", true);
                }

                // Collect every image of the list to be loaded by Quarevel
                foreach (string fileName in argPluginTask.Files)
                {
                    lSourceFileNames.Add(fileName);
                }

                // Interactive processing
                lPmpw2.DoSetCmd("IsForC1", true, true);
                lPmpw2.DoSetCmd("InteractiveHDRGeneration", true, true);

                lPmpw2.DoSetCmd("ViewHDRImage", false, true);
                lPmpw2.DoSetCmd("HideMainForm", true, true);
                // Destructor sends quit command to Quarevel if object is handle locally
                lPmpw2.SetDestructorSendsQuit(true);

                // Do the tonemapping
                lPmpw2.DoToneMapCmd(lSourceFileNames, true);
                // Wait for the user to process the request
                string lPmpCmd = "ToneMapping";
                if (lFromDirect)
                {
                    // This blocks until the user saves in the application. A CommandException with
                    // the message "CANCEL" means the user backed out and is not treated as an
                    // error.
                    lPmpw2.DoWaitEventCmd(lPmpCmd, "Save", true);
                }

            }
            catch (HandleException ex)
            {
                throw new PluginException(string.Format("Error communicating with Quarevel: {0}", ex.Message));
            }
            catch (CommandException ex)
            {
                // Cancellation is recognised only by this exact message text; any other command
                // failure is raised to the host.
                if (ex.Message == "CANCEL")
                {
                    lCancelledByUser = true;
                }
                else
                {
                    throw new PluginException(string.Format("FAIL: {0}", ex.Message));
                }
            }

            // On success the host is given the file name built by GetPluginSettings. The file the
            // application wrote must match it for the import to find the result.
            if (lFromDirect && !lCancelledByUser)
            {
                // Done!
                string[] lOutputValue = new[] { lOutFilename };
                lPmpw2.Dispose();
                return new PluginActionImageResult(lOutputValue);
            }
            else
            {
                // Cancelled: 
                // We don't need the processed file(s), so clean up the source storage.
                try
                {
                    // On cancel the exported source files in the output folder are deleted, since
                    // nothing will be imported from them.
                    if (lFromDirect)
                    {
                        // Cancelled: we don't have the output values relative to the export made to PMP, so we can't delete them, if existing

                        // Remove now unused source files
                        foreach (string fname in lSourceFileNames)
                        {
                            if (File.Exists(fname))
                            {
                                File.Delete(fname);
                            }
                        }
                    }
                }
                catch (Exception) // Make sure we don't newer fail here
                {

                }

                // Done! This can happen if HDR was canceled by user on the creation dialog
                lPmpw2.Dispose();
                return new PluginActionImageResult(new[] { "" });
            }
        }

        /// <summary>
        /// Get the settings chosen by the user via the UI, that will be sent to Quarevel Pro
        /// </summary>
        /// <param name="argPluginTask"></param>
        /// <param name="outputDirectory"></param>
        /// <param name="outputFileName"></param>
        /// <param name="bitDepth"></param>
        private void GetPluginSettings(FileHandlingPluginTask argPluginTask, string outputDirectory, out string outputFileName, out int bitDepth)
        {
            var filesNamesWithoutExt = argPluginTask.Files.ToArray();
            for (int i = 0; i < filesNamesWithoutExt.Length; i++)
            {
                // Each name is reduced to the output folder plus the source file's name without
                // extension. These are the inputs used to build the combined name.
                filesNamesWithoutExt[i] = Path.Combine(outputDirectory, Path.GetFileNameWithoutExtension(filesNamesWithoutExt[i]));
            }

            // Temp name - will be renamed with correct extension further down
            outputFileName = Path.Combine(outputDirectory, Path.GetFileNameWithoutExtension(filesNamesWithoutExt[0]));

            //Output file name settings
            object lFileName;
            // If no naming choice is present, as in single-photo runs, the first photo's name is
            // used.
            if (argPluginTask.Settings.TryGetValue("file-name", out lFileName))
            {
                String lContent = lFileName.ToString();
                if (lContent == "file-name-combined" )
                    outputFileName = GetCombinedFileName(filesNamesWithoutExt);
                else if (lContent == "file-name-custom")
                {
                    object lCustomName;
                    if (argPluginTask.Settings.TryGetValue("file-name-custom-text", out lCustomName))
                    {
                        string lName = lCustomName.ToString();
                        if (lName.Length>0)
                        {
                            outputFileName = Path.Combine(outputDirectory, lName); 
                        }
                    }
                }
            }

            //output-file-name-suffix:
            object lOutSuffix;
            if (argPluginTask.Settings.TryGetValue("file-name-suffix", out lOutSuffix))
            {
                // The suffix goes after the base name and before any counter and extension, for
                // example "IMG_1234_hdr_1.tif".
                outputFileName = outputFileName + lOutSuffix.ToString();
            }

            // Output file format (bit depth) and extension
            bitDepth = 8;
            string lExt = ".jpg";
            object lOutputFormat;
            if (argPluginTask.Settings.TryGetValue("output-format", out lOutputFormat))
            {
                String lContent = lOutputFormat.ToString();
                if (lContent == "output-format-tiff8" || lContent== "output-format-tiff16")
                {
                    lExt = ".tif";
                    bitDepth = (lContent == "output-format-tiff16") ? 16 : 8;
                }
            }

            // Check that output file doesn't already exist, and if so increase a counter
            if (File.Exists(outputFileName+lExt))
            {
                int pictNumber = 1;
                string lNumberedName;
                while (File.Exists(lNumberedName = $"{outputFileName}_{pictNumber}{lExt}")) pictNumber++;
                outputFileName = lNumberedName;
            }
            else
            {
                outputFileName = outputFileName + lExt;
            }

        }




    }
}
