/*
 * Converts a batch of database files by resolving the source list from the parameter map and
 * running each file through a converter from one product-specific factory. Each conversion writes
 * to a fresh temporary path, and the result is moved onto settings.UltimateFileName only when the
 * converter leaves that file in place. Every notification the converter returns is appended to a
 * comma-separated log, and the resource DLL names reported by all files are gathered in one shared
 * map that is written once after the loop. Errors from any file are remembered and raised as a
 * single ApplicationException at the end, unless silent mode suppresses it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Syrofen.SQLiteConverter.Core;
using System.IO;
using Syrofen.Framework.Application;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Support.Support;
using System.Reflection;

namespace Syrofen.SQLiteConverter
{
   public class ConversionDriver
   {
      /// <summary>
      /// The map must hold Product. Any exception other than FileConvertionException leaves this
      /// method and skips the remaining files, but the finally blocks still clean up the current
      /// file's temporary and working copies.
      /// </summary>
      public static void Execute(
         IDictionary<ConversionParameters, object> paramMap, 
         IProgressIndicator progressIndicator, System.Windows.Forms.IWin32Window parentWindow)
      {
         // The factory is chosen once and shared by every file in the batch.
         IFileConverterFactory factory = GetConverterFactory((HmiProductBeta)paramMap[ConversionParameters.Product]);
         int index = 0;
         // Used as a set of DLL names: the value is always true, and a name reported by several
         // files is stored only once.
         Dictionary<string, bool> resourceDllsMap = new Dictionary<string, bool>();
         bool anyError = false;
         // Null when no log switch was given; LogUserNotifications then writes to memory so that
         // it can still detect errors.
         string logFileName = GetLogFileName(paramMap);
         foreach (string sourceFile in GetSourceFileNames(paramMap))
         {
            // An explicit target name applies only to the first source. For example, with three
            // sources and /t:out, the first file goes to "out" and the other two get names from
            // GetTargetFileName.
            string targetFileName = index == 0 && paramMap.ContainsKey(ConversionParameters.TargetFileName) ?
               (string)paramMap[ConversionParameters.TargetFileName] : GetTargetFileName(sourceFile, paramMap);

            FileConversionSettings settings = new FileConversionSettings(sourceFile, targetFileName, progressIndicator, parentWindow);
            // GetTempFileName creates an empty file to reserve a unique path. Deleting it lets the
            // converter find no existing target at that path.
            string tempTargetFile = Path.GetTempFileName();
            File.Delete(tempTargetFile);
            settings.TargetFileName = tempTargetFile;

            // These flags change the settings only when they were passed on the command line.
            if (paramMap.ContainsKey(ConversionParameters.ProcessResultFiles))
               settings.ProcessResultFiles = (bool)paramMap[ConversionParameters.ProcessResultFiles];

            if (paramMap.ContainsKey(ConversionParameters.CopyResultFiles))
               settings.CopyResultFiles = (bool)paramMap[ConversionParameters.CopyResultFiles];

            try
            {
               IFileConverter converter = factory.NewFileConverter(settings);

               IEnumerable<IFileConversionUserNotification> userNotifications;
               IEnumerable<string> resourceDlls;
               bool error;
               try
               {
                  userNotifications = converter.ConvertFile(settings, out resourceDlls);
                  // The move happens only if the converter produced the temporary file. Any
                  // existing final file is deleted first, because File.Move fails when the
                  // destination exists.
                  if (File.Exists(settings.TargetFileName))
                  {
                     if (File.Exists(settings.UltimateFileName))
                        File.Delete(settings.UltimateFileName);
                     File.Move(settings.TargetFileName, settings.UltimateFileName);
                  }
               }
               catch (FileConvertionException exc)
               {
                  // A failed conversion still carries notifications and resource DLLs, so they are
                  // logged in the same way as for a successful one.
                  error = true;
                  userNotifications = exc.ConversionUserNotifications;
                  resourceDlls = exc.ResourceDlls;
               }
               finally
               {
                  // Removes the temporary file when it was not moved, for example after a failure.
                  if (File.Exists(settings.TargetFileName))
                     File.Delete(settings.TargetFileName);
               }
               // The error flag is taken from the notification levels that LogUserNotifications
               // finds.
               LogUserNotifications(userNotifications, settings, logFileName, resourceDllsMap, resourceDlls, out error);
               anyError |= error;
            }
            finally
            {
               // Deletes a working copy of the source when the settings point at a file other than
               // the original. The user's original file is kept.
               if (File.Exists(settings.SourceFileName) && settings.SourceFileName != settings.OriginalFileName)
                  File.Delete(settings.SourceFileName);
            }

            index++;
         }

         // The resource list is written even when errors occurred, before either of the throws
         // below.
         WriteTextResourceList(resourceDllsMap, paramMap);

         // This check comes before the silent-mode check. With both the TSG flag and silent mode
         // set, this message is the one thrown, and Program shows it through DisplayTSGMessage.
         if (anyError && paramMap.ContainsKey(ConversionParameters.TSGPromptOnAnyError) && (bool)paramMap[ConversionParameters.TSGPromptOnAnyError])
            throw new ApplicationException(TextManager.Current["hsc_error_TSGPromptAtLeastOneError"]);
         // A missing SilentMode entry counts as not silent.
         if (anyError && (!paramMap.ContainsKey(ConversionParameters.SilentMode) || !(bool)paramMap[ConversionParameters.SilentMode]))
            throw new ApplicationException(TextManager.Current["hsc_error_atLeastOneErrorDuringConversion"]);
      }

      /// <summary>
      /// Sets anyError to true when at least one notification has level Error. It also merges the
      /// reported DLL names into the shared map.
      /// </summary>
      static void LogUserNotifications(IEnumerable<IFileConversionUserNotification> userNotifications, FileConversionSettings settings, string logFileName, IDictionary<string, bool> resourceDllsMap, IEnumerable<string> resourceDlls, out bool anyError)
      {
         // A MemoryStream stands in when there is no log file, so the same loop still computes
         // anyError.
         Stream stream;
         if (String.IsNullOrEmpty(logFileName))
            stream = new MemoryStream();
         else
            stream = new FileStream(logFileName, FileMode.Append, FileAccess.Write);

         try
         {
            anyError = false;
            using (StreamWriter tw = new StreamWriter(stream, Encoding.UTF8))
            {
               foreach (var item in userNotifications)
               {
                  anyError |= item.Level == NotificationLevel.Error;
                  // Commas inside free-text values are replaced with EncodedComma so that each
                  // line keeps its fixed columns. Enum and id fields are written as they are.
                  string messageKey = item.MessageKey.Replace(",", FileConverterBase.EncodedComma);
                  string label = String.IsNullOrEmpty(item.Label) ? 
                     string.Empty : item.Label.Replace(",", FileConverterBase.EncodedComma);
                  // String parameters are rewritten in place, inside the notification's own array.
                  if (item.Parameters != null)
                  {
                     for (int i = 0; i < item.Parameters.Length; ++i)
                     {
                        if (item.Parameters[i] is string)
                           item.Parameters[i] = ((string)item.Parameters[i]).Replace(",", FileConverterBase.EncodedComma);
                     }
                  }

                  // Eleven fixed columns follow, then the parameters as CSV. The parameters are
                  // preceded by a comma only when the array is not null.
                  tw.WriteLine(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}{11}",
                     settings.OriginalFileName.Replace(",", FileConverterBase.EncodedComma),
                     settings.TargetFileName.Replace(",", FileConverterBase.EncodedComma),
                     item.ElementType,
                     item.Level,
                     messageKey,
                     item.SourceKey,
                     item.ElementId,
                     item.HelpId,
                     item.ScenarioId,
                     item.ReportingLevel,
                     label,
                     item.Parameters == null ? string.Empty : "," + Syrofen.Support.Library.StringLibrary.ToCsv(item.Parameters)));
               }
               tw.Flush();
            }
         }
         finally
         {
            // Disposes the stream even if the StreamWriter constructor failed. Because the file is
            // opened with FileMode.Append, lines from every file and every run accumulate in the
            // same log.
            stream.Dispose();
         }

         // resourceDlls can be null here, for example when a converter exception carries none.
         if (resourceDlls != null)
         {
            foreach (string dllName in resourceDlls)
               resourceDllsMap[dllName] = true;
         }
      }

      static string GetLogFileName(IDictionary<ConversionParameters, object> paramMap)
      {
         if (!paramMap.ContainsKey(ConversionParameters.LogFileName))
            return null;
         else
            return (string)paramMap[ConversionParameters.LogFileName];
      }

      /// <summary>
      /// Resolves the sources in this order. A Source that is a directory gives every Jet-extension
      /// file in it. A Source that is an existing file gives just that file. Any other Source is
      /// treated as a wildcard pattern. Without Source, the list chosen in the file dialog is used.
      /// </summary>
      static IEnumerable<string> GetSourceFileNames(IDictionary<ConversionParameters, object> paramMap)
      {
         string[] result = null;
         string mdbFileNameWithPath;
         string directory = null;
         string fileFilter = null;
         object obj;
         if (paramMap.TryGetValue(ConversionParameters.Source, out obj))
         {
            mdbFileNameWithPath = (string)obj;
            if (Directory.Exists(mdbFileNameWithPath))
            {
               directory = mdbFileNameWithPath;
               fileFilter = "*." + DomainApplicationModel.GetDatabaseFileExtension(ConnectionType.Jet4pt0);
            }
            else if (File.Exists(mdbFileNameWithPath))
               result = new string[] { mdbFileNameWithPath };
            else
            {
               // Splits a pattern at its last backslash or first asterisk, whichever is earlier.
               // Example: "C:\data\a*.mdb" has its slash at 7 and its asterisk at 9, so index =
               // min(8, 9) = 8, the directory is "C:\data\" and the filter is "a*.mdb". For
               // "*.mdb", index = 0, so the current directory is searched.
               int indexOfAstrisk = mdbFileNameWithPath.IndexOf('*');
               int lastIndexOfSlash = mdbFileNameWithPath.LastIndexOf('\\');
               int index = lastIndexOfSlash > -1 ? Math.Min(lastIndexOfSlash + 1, indexOfAstrisk) : indexOfAstrisk;
               directory = index == 0 ? Environment.CurrentDirectory : mdbFileNameWithPath.Substring(0, index);
               fileFilter = mdbFileNameWithPath.Substring(index);
               if (!Directory.Exists(directory))
                  throw new DirectoryNotFoundException(directory);
            }
         }
         else if (paramMap.ContainsKey(ConversionParameters.SourceFileList))
            result = (string[])paramMap[ConversionParameters.SourceFileList];
         else if (-1 == (int)paramMap[ConversionParameters.Product])
            return new string[] { "DummyFileName.mdb" };

         if (result == null)
         {
            object recursive;
            // SearchRecursively defaults to false. It applies to both the directory case and the
            // pattern case.
            if (!paramMap.TryGetValue(ConversionParameters.SearchRecursively, out recursive))
               recursive = false;
            SearchOption searchOption = ((bool)recursive) ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            result = Directory.GetFiles(directory, fileFilter, searchOption);
         }
         return result;
      }

      /// <summary>
      /// Builds the target from the source's folder and base name with the SQLite extension. An
      /// existing file is either deleted or avoided by adding a number to the name.
      /// </summary>
      static string GetTargetFileName(string jetFileName, IDictionary<ConversionParameters, object> paramMap)
      {
         string jetNameNoPath = Path.GetFileNameWithoutExtension(jetFileName);
         string path = Path.GetDirectoryName(jetFileName);
         string returnValue = jetNameNoPath + "." + DomainApplicationModel.GetDatabaseFileExtension(ConnectionType.Sqlite);
         returnValue = Path.Combine(path, returnValue);
         if (!File.Exists(returnValue))
            return returnValue;

         object overrideFiles;
         // When the switch is absent, existing targets are overwritten.
         if (!paramMap.TryGetValue(ConversionParameters.OverrideExistingFiles, out overrideFiles))
            overrideFiles = true;
         if ((bool)overrideFiles)
         {
            // The existing target is deleted here, before the conversion starts.
            if (File.Exists(returnValue))
               File.Delete(returnValue);
            return returnValue;
         }
         // Example: if "model" with the SQLite extension exists, "model1" is tried next, then
         // "model2", and so on until a free name is found.
         int index = 1;
         do
         {
            returnValue = jetNameNoPath + index.ToString() + "." + DomainApplicationModel.GetDatabaseFileExtension(ConnectionType.Sqlite);
            returnValue = Path.Combine(path, returnValue);
            ++index;
         }
         while (File.Exists(returnValue));
         return returnValue;
      }

      /// <summary>
      /// Maps the product to a factory assembly and type name. Products outside the listed cases
      /// use built-in factories and load no assembly.
      /// </summary>
      static IFileConverterFactory GetConverterFactory(HmiProductBeta product)
      {
         string assembly;
         string klass;
         switch (product)
         {
            case HmiProductBeta.Vegas:
               assembly = "FlowMaster.SQLiteConverter";
               klass = "FlowMaster.SQLiteConverter.FlowMasterFileConverterFactory";
               break;
            case HmiProductBeta.Montana:
               assembly = "Syrofen.PondPack.SQLiteConverter";
               klass = "Syrofen.PondPack.SQLiteConverter.PondPackFileConverterFactory";
               break;
            case HmiProductBeta.WaterOpenFlows:
            case HmiProductBeta.WaterCAD:
            case HmiProductBeta.WaterCADWMods:
            case HmiProductBeta.WaterCADSELines:
               assembly = "Syrofen.Water.SQLiteConverter";
               klass = "Syrofen.Water.SQLiteConverter.WaterFileConverterFactory";
               break;
            case HmiProductBeta.Melrevik:
            case HmiProductBeta.CulvertMaster:
            case HmiProductBeta.Zendadex:
            case HmiProductBeta.SewerGEMS:
            case HmiProductBeta.StormCADWMods:
            case HmiProductBeta.StormCADSELines:
               assembly = "Syrofen.StormSewer.SQLiteConverter";
               klass = "Syrofen.StormSewer.SQLiteConverter.StormSewerFileConverterFactory";
               break;
            default:
               // -1 is the value ParseParameters stores for "EngineeringLibraries".
               if ((int)product == -1)
                  return new EngineeringLibraryConverterFactory();
               return new GenericFileConverterFactory();
         }

         // The factory assembly is loaded from the same folder as the running assembly.
         string codeBase = Assembly.GetExecutingAssembly().Location;
         string fileName = Path.Combine(Path.GetDirectoryName(codeBase), assembly) + ".dll";
         Assembly drop = Assembly.LoadFile(fileName);
         // Requires a public parameterless constructor. If the type is not found, GetType returns
         // null and this chained call throws.
         return (IFileConverterFactory)drop.GetType(klass).GetConstructor(Type.EmptyTypes).Invoke(null);
      }

      /// <summary>
      /// Overwrites the list file (append is false) and writes one DLL name per line, in the
      /// dictionary's enumeration order.
      /// </summary>
      static void WriteTextResourceList(IDictionary<string, bool> resourceDllsMap, IDictionary<ConversionParameters, object> paramMap)
      {
         if (paramMap.ContainsKey(ConversionParameters.LogTextResourceDllsFileName))
         {
            using (StreamWriter tw = new StreamWriter((string)paramMap[ConversionParameters.LogTextResourceDllsFileName], false, Encoding.UTF8))
            {
               foreach (var item in resourceDllsMap)
                  tw.WriteLine(item.Key);
               tw.Flush();
            }
         }
      }
   }
}
