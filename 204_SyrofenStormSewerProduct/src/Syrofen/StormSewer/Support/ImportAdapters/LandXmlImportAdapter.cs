/*
 * Runs a LandXML import into a project behind a busy animation, with T choosing which
 * StormSewerLandXmlImport subclass does the work. On success, Import returns true and exposes the
 * importer's notifications. Any exception is caught, its message is shown unless a unit test is
 * running, and false is returned. The finally block stops the animation whether the import
 * succeeds or fails.
 */
using System;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Support.LandXml.Import;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System.Windows.Forms;
using Syrofen.Domain;


namespace Syrofen.StormSewer.Support.ImportAdapters
{
    public class LandXmlImportAdapter<T> : ImportAdapterBase where T : StormSewerLandXmlImport, new()
    {
        private IApplicationModel m_applicationModel;

        public LandXmlImportAdapter(IApplicationModel applicationModel)
        {
            m_applicationModel = applicationModel;
        }

        #region IImportAdapter Members

        public override bool Import(string fileName, IDomainProject project)
        {
            bool retval = false;

            try
            {
                AnimationFormManager.Current.StartAnimation(TextManager.Current["ImportingLandXmlFile"], m_applicationModel);

                // The new() constraint lets each call build a fresh importer of type T.
                StormSewerLandXmlImport importer = new T();
                IDomainDataSet dataSet = project.DomainDataSet;

                // A project that is not an IStormSewerProject fails this cast, which lands in the
                // catch and returns false.
                importer.Import(dataSet, (IStormSewerProject)project, fileName);
                // Notifications are replaced only on success; a failed import leaves the earlier
                // ones in place.
                Notifications = importer.Notifications;

                retval = true;
            }
            catch (Exception ex)
            {
                if (!TestUnitPermission.IsTestUnitRunning())
                {
                    MessageBox.Show(ex.Message);
                }

                retval = false;
            }
            finally
            {
                AnimationFormManager.Current.StopAnimation();
            }


            return retval;
        }

        #endregion
    }
}
