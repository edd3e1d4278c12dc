/*
 * Imports a FenleLix-family file into the given domain data set, choosing the route by file
 * extension. An .mdx file is converted by a mapper into a data object, and a writer then puts that
 * object into the data set. The other accepted extensions go through a file importer that reports
 * to a cancellable progress form and collects user notifications. The base class supplies Filename
 * and uses the dialog settings overridden here, and GetUserNotifictionsGeneratedDuringImport hands
 * the collected notifications back to it. Failures are shown in message boxes and make
 * PerformFileImport return false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Collections;

using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.StormSewer;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Domain;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.StormSewer.Library;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Support;

using Syrofen.StormSewerProduct.Support.File.FenleLix.Import;

using Syrofen.Melrevik.Importer;
using Syrofen.Melrevik.Importer.FenleLix.Exceptions;
using Syrofen.FenleLix.Maps;
using Syrofen.FenleLix.Maps.MDXToBentley;
using Syrofen.FenleLix.Domain.Bentley;

namespace Syrofen.StormSewerProduct.Support.Actions.File.Import
{
    public class ImportFenleLixAction : ImportActionBase
    {
        /// <summary>
        /// Holds the notifications from the last non-.mdx import and stays null until one happens;
        /// read it through NotificationsGenerated, which never returns null.
        /// </summary>
        private IList<IUserNotification> _NotificationsGenerated;

        public ImportFenleLixAction(IQueryGraphicalApplicationState queryApplicationState, bool createNewProjectIfNonEmpty, bool  forceProjectWiseOnly)
            : base("FenleLixImportAction", queryApplicationState, createNewProjectIfNonEmpty, forceProjectWiseOnly)
        {
        }

        /// <summary>
        /// Defaults to creating a new project when the current one is not empty, without
        /// restricting the file dialog to ProjectWise.
        /// </summary>
        public ImportFenleLixAction(IQueryGraphicalApplicationState queryApplicationState)
            : this(queryApplicationState, true, false)
        {
       }
       
        protected override Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.FileImportFenlelix; }
        }

        protected override string[] FileExtensionsWithoutPeriod
        {
            // Accepted extensions are given without periods; of these, only "mdx" takes the mapper
            // route in PerformFileImport.
            get { return new string[] { "sws", "ews","fws","mdx" }; }
        }

        protected override string OpenFileDialogTitle
        {
            get { return TextManager.Current["FenleLix.Import.DialogTitle"]; } 
        }

        protected override string DefaultFileExtension
        {
            get { return "sws"; }
        }

        protected override string FileFilter
        {
            get { return TextManager.Current["FenleLix.Import.DialogFileFilter"]; }
        }

        protected override bool PerformFileImport(IDomainDataSet dataSet)
        {            
            ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

            // The import context is set for the duration of the import. Every exception is caught
            // below, so ResetContext after the finally block is reached on each path unless
            // cleanup itself throws.
            ContextManager.Context = FeatureTrackingGUIDs.FileImportFenlelix;                          

            // The progress form is created for both routes but is handed only to the file
            // importer; the finally block marks it done, then closes and disposes it.
            ProgressIndicatorForm fileImportProgressIndicator = new ProgressIndicatorForm(true, this.ApplicationModel.UserInterface.OwnerWindow);
            fileImportProgressIndicator.CanCancel = true;      

            bool mdFileImportSucceeded = false;

            try
            {
                // The extension comparison ignores case, so "plan.MDX" also takes the mapper
                // route.
                if (Path.GetExtension(Filename).ToLower() == ".mdx")
                {
                    MDXToBentleyFileMapper mapper = new MDXToBentleyFileMapper();
                    BentleyData bentleyData = mapper.ConvertFile(Filename);

                    BentleyDataWriter bentleyDataWriter = new BentleyDataWriter();
                    bentleyDataWriter.WriteData(bentleyData, dataSet);
                }
                else
                {
                    FenleLixFileImporter mdFileImporter = new FenleLixFileImporter(fileImportProgressIndicator);
                    mdFileImportSucceeded = mdFileImporter.ImportFile(Filename, this.DomainProject);

                    // The importer's notifications are copied into a new list. The .mdx route
                    // leaves any earlier list in place.
                    _NotificationsGenerated = new List<IUserNotification>(mdFileImporter.NotificationsGenerated);
                }
                            
                
                  mdFileImportSucceeded = true;
            }
            catch (FenleLixImportInvalidFileFormat mdiex)
            {
                MessageBox.Show(
                        TextManager.Current["FenleLix.Import.Exception.FenleLixImportFileInvalidFormat.Text"],
                        TextManager.Current["FenleLix.Import.Exception.FenleLixImportFileInvalidFormat.Caption"],
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);

                TraceLibrary.WriteLine(HmTraceLevel.Error, this, "FenleLixImport", mdiex.Message);
                mdFileImportSucceeded = false;
            }
            catch (System.ApplicationException ae)
            {
                // ApplicationException instances are shown with the exception details, through the
                // owner window.
                MessageBoxLibrary.ShowException(this.ApplicationModel.UserInterface.OwnerWindow as IWin32Window, ae, this.ApplicationModel.Description.Label, this); 
                mdFileImportSucceeded = false;
            }
            catch (Exception ex)
            {
                MessageBoxLibrary.ShowInfo(this.ApplicationModel.UserInterface.OwnerWindow as IWin32Window, ex.Message, this.ApplicationModel.Description.LabelShort);
                mdFileImportSucceeded = false;
            }
            finally
            {
                if (fileImportProgressIndicator != null)
                {
                    fileImportProgressIndicator.Done();
                    fileImportProgressIndicator.Close();
                    fileImportProgressIndicator.Dispose();
                }
            }
            ContextManager.ResetContext();

            return mdFileImportSucceeded;
        }

        protected override IList<IUserNotification> GetUserNotifictionsGeneratedDuringImport()
        {
            return NotificationsGenerated;
        }

        /// <summary>
        /// The empty list is created lazily, so the base class never receives null even when no
        /// import has run.
        /// </summary>
        private IList<IUserNotification> NotificationsGenerated
        {
            get
            {
                if (_NotificationsGenerated == null)
                {
                    _NotificationsGenerated = new List<IUserNotification>();
                }

                return _NotificationsGenerated;
            }
        }
    }
}
