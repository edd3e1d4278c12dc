/*
 * Form model that keeps the irregular channel editor user control model handed to its constructor,
 * exposes it through a read-only property, and registers itself with the base under a fixed name.
 */
namespace Syrofen.StormSewer.Application.Editors
{
    public class IrregularChannelEditorFormModel : Syrofen.Framework.Application.SyrofenFormModel
    {
        #region Fields

        IrregularChannelEditorUserControlModelBase m_irregularChannelEditorUserControlModelBase;

        #endregion

        public IrregularChannelEditorFormModel(Syrofen.Framework.Application.IApplicationModel aapplicationModel, IrregularChannelEditorUserControlModelBase airregularChannelEditorUserControlModel)
            : base("IrregularChannelEditorFormModel", aapplicationModel)
        {
            // Stored as given, without a null check.
            m_irregularChannelEditorUserControlModelBase = airregularChannelEditorUserControlModel;
        }

        #region Properties

        public IrregularChannelEditorUserControlModelBase IrregularChannelEditorUserControlModel
        {
            get { return m_irregularChannelEditorUserControlModelBase; }
        }
        #endregion
    }
}
