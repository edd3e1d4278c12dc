/*
 * Backs a form that picks the attribute associated with a time series. One
 * TimeSeriesAssociatedAttributeData instance is shared between this form model and its editor
 * model. When Ok runs, the selected field is resolved from that shared data and is then exposed as
 * AssociatedAttribute.
 */
using Syrofen.Domain;
using Syrofen.Drawing.Control.EditorModel.Support;
using Syrofen.Framework.Application;

namespace Syrofen.Drawing.Control.Application
{

    public class TimeSeriesSelectAssociatedAttributesFormModel : SyrofenFormModel
    {
        #region Constructors

        public TimeSeriesSelectAssociatedAttributesFormModel(IApplicationModel applicationModel,
                                                             IDomainElementManager elementManager,
                                                             ISupportElementManager timeSeriesManager,
                                                             int timeSeriesId)
            : base("TimeSeriesSelectAssociatedAttributesFormModel", applicationModel)
        {
            m_ElementManager = elementManager;
            // Reading the TimeSeriesAssociatedAttributeData property here creates the data object,
            // so the editor model receives the same instance this form model returns later.
            m_EditorModelTimeSeriesAttributes = new TimeSeriesSelectAssociatedAttributesEditorModel(elementManager,
                                                                                                    timeSeriesManager,
                                                                                                    timeSeriesId, TimeSeriesAssociatedAttributeData);
        }

        /// <summary>
        /// Resolves the field before base.Ok, so AssociatedAttribute is already set when base.Ok
        /// runs.
        /// </summary>
        public override void Ok()
        {
            m_AssociatedField = TimeSeriesSelectAssociatedAttributesEditorModel.RetrieveSelectedField(
                TimeSeriesAssociatedAttributeData.AssociatedFieldNameString);

            base.Ok();
        }

        #endregion Constructors

        #region Methods

        public TimeSeriesSelectAssociatedAttributesEditorModel TimeSeriesSelectAssociatedAttributesEditorModel
            => m_EditorModelTimeSeriesAttributes;

        /// <summary>
        /// Lazily created on first read and then reused. Because the constructor reads it, it
        /// already exists once construction finishes.
        /// </summary>
        public TimeSeriesAssociatedAttributeData TimeSeriesAssociatedAttributeData
        {
            get
            {
                if (m_AssociatedData == null)
                    m_AssociatedData = new TimeSeriesAssociatedAttributeData();

                return m_AssociatedData;
            }
        }

        /// <summary>
        /// Stays null until Ok has run.
        /// </summary>
        public IResultField AssociatedAttribute
        {
            get
            {
                return m_AssociatedField;
            }
        }

        #endregion Methods

        public override string HelpId => "40019";

        private TimeSeriesSelectAssociatedAttributesEditorModel m_EditorModelTimeSeriesAttributes;
        private TimeSeriesAssociatedAttributeData m_AssociatedData;

        private IDomainElementManager m_ElementManager;
        private IResultField m_AssociatedField;
    }
}
