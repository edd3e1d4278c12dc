/*
 * Supplies the form model and list-view control model for the zone editor. The form model creates
 * its control model on first access, disposes it along with itself and reports a fixed help ID.
 * The control model gets its list view editor model from the water editor model factory and offers
 * a one-icon synchronization image list. Its library, report and graph overrides return null or do
 * nothing, and it reports itself as never connected to a support element.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Components;
using System.Windows.Forms;
using System.ComponentModel;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Water.Forms.Application;

namespace Syrofen.Water.Forms.Application.Components
{
    public class ZoneEditorFormModel : SyrofenFormModel
    {
        /// <summary>
        /// Null until ZoneListViewControlModel is first read; Dispose disposes it and resets it to
        /// null, so a later read builds a new one.
        /// </summary>
        private ZoneListViewControlModel m_controlModelZone;

        public ZoneEditorFormModel(IApplicationModel aapplicationModel)
            : base("ZoneEditorFormModel", aapplicationModel)
        {
        }

        public ZoneListViewControlModel ZoneListViewControlModel
        {
            get
            {
                if (m_controlModelZone == null)
                {
                    m_controlModelZone = new ZoneListViewControlModel(DomainApplicationModel);
                }

                return m_controlModelZone;
            }
        }

        public override void Dispose()
        {
            if (m_controlModelZone != null)
            {
                m_controlModelZone.Dispose();
            }

            m_controlModelZone = null;

            base.Dispose();
        }
        public override string HelpId
        {
            get
            {
                return "5601";
            }
        }
    }

    /// <summary>
    /// Derives from SupportElementListViewControlModelBase and overrides its library members:
    /// selection returns null, while the synchronize, import, export, browse and connect actions
    /// have empty bodies and leave the zones unchanged.
    /// </summary>
    public class ZoneListViewControlModel : SupportElementListViewControlModelBase
    {
        public ZoneListViewControlModel(IApplicationModel aapplicationModel)
            : base("ZoneListViewControlModel", aapplicationModel)
        {
        }

        public override object[] SelectEngineeringLibrary()
        {
            return null;
        }

        public override IEngineeringReference SelectEngineeringReference()
        {
            return null;
        }

        public override IEngineeringReference SelectEngineeringReference(string[] astringEngineeringLibraryTypes)
        {
            return null;
        }

        /// <summary>
        /// Report and graph requests for a list position are accepted and ignored.
        /// </summary>
        public override void ShowDetailedReport(int aintPosition)
        {}

        public override void ShowGraph(int aintPosition, object[] aobjectData)
        {}

        public override void SynchronizeFromLibrary()
        {
        }

        public override void SynchronizeToLibrary()
        {
        }


        public override void BrowseEngineeringLibrary()
        {
        }



        public override void ExportToLibrary(IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringEngineeringReferenceName)
        {
        }


        /// <summary>
        /// Holds a single zones icon, whereas the minor loss and unit demand controls supply four
        /// entries.
        /// </summary>
        public override ImageList GetSynchronizationImageList(IContainer components)
        {
            ImageList imagelist = new ImageList();

            imagelist.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["zones"]);
            return imagelist;
        }

        public override void ImportFromLibrary(IEngineeringReference alibraryreference)
        {
        }

        public override void ConnectToLibrary(IEngineeringReference alibraryreference)
        {
        }

        public override IEngineeringReference SelectEngineeringReferenceFromCurrentAsTemplate()
        {
            return null;
        }

        /// <summary>
        /// No report form model is produced for zones; both overloads return null.
        /// </summary>
        protected override SyrofenFormModel NewReportFormModel()
        {
            return null;
        }

        protected override SyrofenFormModel NewReportFormModel(int aintElementId)
        {
            return null;
           
        }

        public ZoneListViewEditorModel ZoneListViewEditorModel
        {
            get
            {
                return (ZoneListViewEditorModel)ListViewEditorModel;
            }
        }

        /// <summary>
        /// Always false, whatever zone is selected.
        /// </summary>
        public override bool IsSupportElementConnected
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null rather than an empty array.
        /// </summary>
        public override string[] StandardEngineeringLibraryTypes
        {
            get
            {
                return null;
            }
        }

        protected override IListViewEditorModel GetListViewEditorModel()
        {
            // Casts ApplicationModel to GraphicalApplicationModel and its factory to
            // WaterEditorModelFactory; either cast throws InvalidCastException if the runtime
            // types differ.
            return ((WaterEditorModelFactory)((GraphicalApplicationModel)ApplicationModel).EditorModelFactory).NewZoneListViewEditorModel();
        }

        protected override SyrofenFormModel NewGenericGraphViewerFormModel(string astringLabel, IDomainElementEditorModel aeditormodelDomain)
        {
            return null;
        }
    }
}
