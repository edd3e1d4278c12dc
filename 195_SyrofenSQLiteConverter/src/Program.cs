/*
 * Command-line entry point. It parses "/x:value" switches into a ConversionParameters map, asks
 * for sources through a dialog when none were given, and then runs ConversionDriver.Execute with
 * either a progress window or a no-op indicator. Exceptions from the conversion are shown in a
 * message box unless silent mode is on, and the progress indicator is finished and disposed in
 * every case.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.SQLiteConverter.Core;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.User;
using System.Globalization;
using System.Threading;
using Syrofen.Domain;

namespace Syrofen.SQLiteConverter
{
   /// <summary>
   /// Every member except Debug is set by a one-letter switch in ParseParameters. Source can also
   /// come from a bare argument or the folder dialog, and SourceFileList comes only from the file
   /// dialog.
   /// </summary>
   public enum ConversionParameters { Debug, Product, Source, SourceFileList, TargetFileName, LogFileName, LogTextResourceDllsFileName, ParentWindowHandle, OverrideExistingFiles, SilentMode, ProcessResultFiles, CopyResultFiles, GUIProgressEnabled, SearchRecursively, Culture, TSGPromptOnAnyError };
   static class Program
   {
      [STAThread]
      static void Main(string[] args)
      {
         IDictionary<ConversionParameters, object> paramMap = ParseParameters(args);

         if (paramMap.ContainsKey(ConversionParameters.Debug) && !System.Diagnostics.Debugger.IsAttached)
            System.Diagnostics.Debugger.Launch();

         // Product is required. Without it, the usage text is shown and nothing is converted.
         if (!paramMap.ContainsKey(ConversionParameters.Product))
         {
            DisplayHelpMessage(TextManager.Current["hsc_error_noappspecified"]);
            return;
         }
         // The culture is applied before the dialogs and the conversion run.
         if (paramMap.ContainsKey(ConversionParameters.Culture))
            InitializeCulture((string)paramMap[ConversionParameters.Culture]);
         // Engineering-library runs (-1) never prompt for a source.
         if (!paramMap.ContainsKey(ConversionParameters.Source) && -1 != (int)paramMap[ConversionParameters.Product])
         {
            // With recursive search, the user picks a folder that becomes Source. Otherwise the
            // user multi-selects files that become SourceFileList.
            if (paramMap.ContainsKey(ConversionParameters.SearchRecursively) && (bool)paramMap[ConversionParameters.SearchRecursively])
            {
               FolderBrowserDialog dlg = new FolderBrowserDialog();
               dlg.Description = TextManager.Current["hsc_info_MultiselectMDBsTitle"];
               if (dlg.ShowDialog() != DialogResult.OK)
               {
                  DisplayHelpMessage(TextManager.Current["hsc_error_nosourcespecified"]);
                  return;
               }
               paramMap.Add(ConversionParameters.Source, dlg.SelectedPath);
            }
            else
            {
               OpenFileDialog dlg = new OpenFileDialog();
               string extension = DomainApplicationModel.GetDatabaseFileExtension(ConnectionType.Jet4pt0);
               dlg.DefaultExt = extension;
               dlg.Filter = TextManager.Current["hsc_info_MDBFilterText", extension] + "|*." + extension;
               dlg.Multiselect = true;
               dlg.Title = TextManager.Current["hsc_info_MultiselectMDBsTitle"];
               dlg.CheckFileExists = dlg.CheckPathExists = true;
               if (dlg.ShowDialog() != DialogResult.OK)
               {
                  DisplayHelpMessage(TextManager.Current["hsc_error_nosourcespecified"]);
                  return;
               }
               paramMap.Add(ConversionParameters.SourceFileList, dlg.FileNames);
            }
         }

         System.Windows.Forms.IWin32Window parentWindow = null;
         IProgressIndicator progressIndicator;
         // The progress window is on by default. Only /g:false switches to the no-op indicator.
         if (!paramMap.ContainsKey(ConversionParameters.GUIProgressEnabled) || (bool)paramMap[ConversionParameters.GUIProgressEnabled])
         {
            ConverterProgressForm form = new ConverterProgressForm(false);
            progressIndicator = form;
            object handle;
            IntPtr parentHandle = IntPtr.Zero;
            // An unparsable handle leaves parentHandle as IntPtr.Zero.
            if (paramMap.TryGetValue(ConversionParameters.ParentWindowHandle, out handle))
               TryParseHandle((string)handle, out parentHandle);
            parentWindow = SetFormOwner(form, parentHandle);
         }
         else
            progressIndicator = new NullProgressIndicator();

         try
         {
            ConversionDriver.Execute(paramMap, progressIndicator, parentWindow);
         }
         catch (EngineeringLibraryMDBException ex)
         {
            // This exception type is shown as its plain message, without the usage text.
            if (!paramMap.ContainsKey(ConversionParameters.SilentMode) || !(bool)paramMap[ConversionParameters.SilentMode])
               DisplayMessage(ex.Message);
         }
         catch (Exception ex)
         {
            // In silent mode, a message appears only when the TSG flag is set.
            if (!paramMap.ContainsKey(ConversionParameters.SilentMode) || !(bool)paramMap[ConversionParameters.SilentMode])
               DisplayHelpMessage(ex.Message);
            else if(paramMap.ContainsKey(ConversionParameters.TSGPromptOnAnyError) && (bool)paramMap[ConversionParameters.TSGPromptOnAnyError])
               DisplayTSGMessage(ex.Message);
         }
         finally
         {
            if (parentWindow != null)
               WindowLibrary.Release(parentWindow);
            // Done runs even after a failure so that the progress indicator always finishes.
            progressIndicator.Done();
            if (progressIndicator is ConverterProgressForm)
               ((ConverterProgressForm)progressIndicator).Dispose();
         }
      }

      /// <summary>
      /// Each switch has the form "/" + letter + ":" + value. For example, "/p:WaterCAD" gives key
      /// "/p:" and value "WaterCAD". Dictionary.Add throws ArgumentException when a switch repeats
      /// or more than one bare argument is given.
      /// </summary>
      public static IDictionary<ConversionParameters, object> ParseParameters(string[] args)
      {
         Dictionary<ConversionParameters, object> retVal = new Dictionary<ConversionParameters, object>();

         if (null == args || args.Length == 0)
            return retVal;

         foreach (string arg in args)
         {
            // "/debug" is checked first, because its third character is not ':' and it would
            // otherwise be taken as a Source.
            if (arg == "/debug")
            {
               retVal.Add(ConversionParameters.Debug, true);
               continue;
            }
            // Short arguments and arguments that are not switches are treated as the source path.
            if (arg.Length < 3)
            {
               retVal.Add(ConversionParameters.Source, arg);
               continue;
            }

            if (arg[0] != '/' || arg[2] != ':')
            {
               retVal.Add(ConversionParameters.Source, arg);
               continue;
            }

            string key = arg.Substring(0, 3);
            string value = arg.Substring(3);
            // Unknown letters are ignored without any error.
            switch (key[1])
            {
               case 'p':
                  // Enum.Parse is case-sensitive and throws on an unknown product name.
                  if (value == "EngineeringLibraries")
                     retVal.Add(ConversionParameters.Product, -1);
                  else
                     retVal.Add(ConversionParameters.Product, (HmiProductBeta)Enum.Parse(typeof(HmiProductBeta), value));
                  break;
               case 't':
                  retVal.Add(ConversionParameters.TargetFileName, value);
                  break;
               case 'l':
                  retVal.Add(ConversionParameters.LogFileName, value);
                  break;
               case 'x':
                  retVal.Add(ConversionParameters.LogTextResourceDllsFileName, value);
                  break;
               case 'w':
                  retVal.Add(ConversionParameters.ParentWindowHandle, value);
                  break;
               case 'o':
                  // bool.Parse accepts only "true" or "false", in any case, and throws
                  // FormatException on anything else.
                  retVal.Add(ConversionParameters.OverrideExistingFiles, bool.Parse(value));
                  break;
               case 's':
                  retVal.Add(ConversionParameters.SilentMode, bool.Parse(value));
                  break;
               case 'f':
                  retVal.Add(ConversionParameters.ProcessResultFiles, bool.Parse(value));
                  break;
               case 'r':
                  retVal.Add(ConversionParameters.CopyResultFiles, bool.Parse(value));
                  break;
               case 'g':
                  retVal.Add(ConversionParameters.GUIProgressEnabled, bool.Parse(value));
                  break;
               case 'd':
                  retVal.Add(ConversionParameters.SearchRecursively, bool.Parse(value));
                  break;
               case 'c':
                  retVal.Add(ConversionParameters.Culture, value);
                  break;
               case 'e':
                  retVal.Add(ConversionParameters.TSGPromptOnAnyError, bool.Parse(value));
                  break;
            }
         }

         return retVal;
      }

      /// <summary>
      /// Parses a decimal handle value. Returns false with IntPtr.Zero when the text is not a
      /// number.
      /// </summary>
      static bool TryParseHandle(string strHandle, out IntPtr retVal)
      {
         long long1;
         if (Int64.TryParse(strHandle, out long1))
         {
            long maxIntPtr = Int32.MaxValue;
            if (long1 <= maxIntPtr) // 32-bit process
               retVal = new IntPtr((int)long1);
            else // 64-bit process
               retVal = new IntPtr(long1);

            return true;
         }
         else
         {
            retVal = IntPtr.Zero;
            return false;
         }
      }

      static void DisplayMessage(string errorMessage)
      {
         MessageBox.Show(errorMessage, TextManager.Current["hsc_info_apptitle"], 
            MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      static void DisplayHelpMessage(string errorMessage)
      {
         MessageBox.Show(TextManager.Current["hsc_info_usageWithError", errorMessage, TextManager.Current["hsc_info_usage"]], TextManager.Current["hsc_info_apptitle"], 
            MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      static void DisplayTSGMessage(string errorMessage)
      {
         MessageBox.Show(errorMessage, TextManager.Current["hsc_info_apptitle"], 
            MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      /// <summary>
      /// An empty, invalid or neutral culture name leaves the thread's cultures unchanged.
      /// </summary>
      static void InitializeCulture(string strCulture)
      {
         if (String.IsNullOrEmpty(strCulture))
            return;
         CultureInfo cultureInfo = null;
         try
         {
            // Invalid names throw here; the exception is swallowed and leaves cultureInfo null.
            cultureInfo = new CultureInfo(strCulture);
         }
         catch (Exception)
         { }
         if (null == cultureInfo)
            return;
         // A neutral culture such as "de" is skipped. Only a specific culture such as "de-DE" is
         // applied, to both the UI and the formatting culture.
         if (cultureInfo.IsNeutralCulture)
            return;
         Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture = cultureInfo;
      }

      static IWin32Window SetFormOwner(Form childForm, IntPtr parentHandle)
      {
         return null;
      }
   }
}
