/*
 * Supplies the data behind the gutter catalog editor form: the element id it was opened for, and
 * the list view model built for that id. It also exposes the gutter element editor model that the
 * list view provides, and an irregular channel editor model bound to that element editor model and
 * to the current project's data set.
 */
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Adapting;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewer.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Drawing.Domain;

namespace Syrofen.StormSewer.Application.Support
{
    public class CatalogGutterEditorFormModel : SyrofenFormModel
    {
        private CatalogGutterListViewControlModel m_catalogGutterListViewControlModel;
        private bool m_bOpenForSelection;

        /// <summary>
        /// The form name passed to the base is fixed; elementId is only stored here and is read
        /// when the list view model is first created.
        /// </summary>
        public CatalogGutterEditorFormModel( IApplicationModel aapplicationmodel, int elementId )
            : base( "CatalogGutterEditorFormModel", aapplicationmodel )
        {
            SelectedElementId = elementId;
        }

        public NumericPresentationManager NumericPresentationManager
        {
            get { return AssociatedProject.NumericPresentationManager; }
        }

        public CatalogGutterListViewControlModel CatalogConduitListViewControlModel
        {
            get
            {
                // Created on first access and then reused, so changing SelectedElementId
                // afterwards does not rebuild the list view for the new id.
                if ( m_catalogGutterListViewControlModel == null )
                {
                    m_catalogGutterListViewControlModel = new CatalogGutterListViewControlModel( ApplicationModel, SelectedElementId );
                }
                return m_catalogGutterListViewControlModel;
            }
        }

        public CatalogGutterElementEditorModel CatalogGutterElementEditorModel
        {
            get { return CatalogConduitListViewControlModel.CatalogGutterElementEditorModel; }
        }

        public StormSewer.Application.Editors.IrregularChannelEditorUserControlModel.GutterCatalogIrregularChannelEditorUserControlModel GutterCatalogIrregularChannelEditorUserControlModel
        {
            get
            {
                // A new editor model is built on every read, so a caller that needs a single
                // instance should keep the returned value. The application model must be an
                // IProjectApplicationModel whose current project is an IDomainProject, or the
                // casts throw.
                StormSewer.Application.Editors.IrregularChannelEditorUserControlModel.GutterCatalogIrregularChannelEditorUserControlModel model
                    = new StormSewer.Application.Editors.IrregularChannelEditorUserControlModel.GutterCatalogIrregularChannelEditorUserControlModel( CatalogGutterElementEditorModel, ApplicationModel, ( ( IDomainProject ) ( ( IProjectApplicationModel ) ApplicationModel ).ProjectManager.CurrentProject).DomainDataSet, "GutterCatalogIrregularChannelEditorUserControlModel", "GutterCatalogIrregularChannelEditorUserControlModel" );
                return model;

            }

        }

        public int SelectedElementId { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating whether or not the form is currently open for
        /// the purpose of choosing an element for selection.
        /// 
        /// This allows the attaching of events that should not be attached otherwise, such
        /// as modifying the title bar to display "Select ___".
        /// </summary>
        /// <value>A value indicating whether or not selection is taking place.</value>
        public bool OpenForSelection { get { return m_bOpenForSelection; } set { m_bOpenForSelection = value; } }
    }

}
