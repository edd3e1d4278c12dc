/*
 * Supplies the time-series tree control with its editor model and the related form models. The
 * tree editor model is created lazily from the current domain project and then reused. Through it
 * the control reads the editor model behind the selected node and builds the associated-attributes
 * form model for the selected time series.
 */
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Drawing.Control.EditorModel;
using Syrofen.Drawing.Control.EditorModel.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Drawing.Control.Application
{
    public class TimeSeriesTreeControlModel : SyrofenContainerControlModel
    {
        #region Constructors
        public TimeSeriesTreeControlModel(IApplicationModel appModel) : base("TimeSeriesControlModel", appModel)
        {
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Requires DomainApplicationModel to be the concrete
        /// Syrofen.Framework.Application.DomainApplicationModel, or the cast throws.
        /// </summary>
        public HmIDCollection GetSupportDomainElementTypes()
        {
            return ((Syrofen.Framework.Application.DomainApplicationModel)DomainApplicationModel).DomainElementTypeIds;
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Defaults to null until a caller sets it.
        /// </summary>
        public string HelpId
        {
            get { return m_helpId; }
            set { m_helpId = value; }
        }

        public TimeSeriesTreeEditorModel TimeSeriesTreeEditorModel
        {
            get
            {
                // Created once, with its own WinForms message handler, and reused after that.
                return m_TreeEditorModel ?? (m_TreeEditorModel = new TimeSeriesTreeEditorModel((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, ApplicationModel, new WinFormMessageHandler()));
            }
        }

        /// <summary>
        /// Needs a selected node that derives from TimeSeriesTreeNodeModelBase. With no selection,
        /// the cast yields null and reading the property throws NullReferenceException.
        /// </summary>
        public IDomainElementEditorModel CurrentEditorModel
        {
            get
            {
                return ((TimeSeriesTreeNodeModelBase)TimeSeriesTreeEditorModel.SelectedNodeModel).TimeSeriesEditorModel;
            }
        }

        public object OwnerWindow => ApplicationModel.UserInterface.OwnerWindow;

        #endregion Properties

        #region Privates

        /// <summary>
        /// The element type's numeric value is used as the key to the domain element manager, and
        /// the selected node's Identifier is used as the time-series id.
        /// </summary>
        public TimeSeriesSelectAssociatedAttributesFormModel NewTimeSeriesSelectAssociatedAttributesFormModel
        (
            DomainElementType elementType)
        {

            // Reading the TimeSeriesTreeEditorModel property first ensures m_TreeEditorModel is
            // created before the field is read directly below.
            IDomainElementManager elementManager =
                TimeSeriesTreeEditorModel.Project.DomainDataSet.DomainElementManager((int)elementType);

            return new TimeSeriesSelectAssociatedAttributesFormModel(ApplicationModel, elementManager,
                                                                     TimeSeriesTreeEditorModel.TimeSeriesManager,
                                                                     (int)m_TreeEditorModel.SelectedNodeModel.Identifier);
        }

        #endregion Privates

        #region Private Fields

        private TimeSeriesTreeEditorModel m_TreeEditorModel;
        private string m_helpId = null;

        #endregion Private Fields

    }
}
