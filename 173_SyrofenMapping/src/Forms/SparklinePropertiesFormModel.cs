/*
 * Carries what the sparkline properties dialog needs beyond the base form state: the field whose
 * limits are edited and the editor model that backs the dialog's bindings. The editor model's Name
 * is passed to the base as the form model's name.
 */
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Forms
{
    public class SparklinePropertiesFormModel : SyrofenFormModel
    {
        #region Fields
        IField m_field;
        IApplicationModel m_applicationModel;
        SparklinePropertiesEditorModel m_editorModel;
        #endregion Fields

        #region Constructors
        public SparklinePropertiesFormModel(IApplicationModel aApplicationModel, SparklinePropertiesEditorModel aEditorModel, IField field)
            : base(aEditorModel.Name, aApplicationModel)
        {
            m_field = field;
            m_applicationModel = aApplicationModel;
            m_editorModel = aEditorModel;
        }
        #endregion Constructors

        /// <summary>
        /// The dialog reads this field's data type to choose which controls to show, and uses the
        /// field to convert entered limits to storage units.
        /// </summary>
        public IField SparklineField
        {
            get { return m_field; }
        }

        public SparklinePropertiesEditorModel SparklinePropertiesEditorModel
        {
            get { return m_editorModel; }
        }
    }
}
