/*
 * Backs the worksheet's input and output controls with an editor model supplied by the caller
 * instead of creating one. It forwards Commit to that editor model, and the undo container and
 * pond maker id are kept by the base class.
 */
using Syrofen.Framework.Application;
using Syrofen.StormSewer.EditorModel.PondMaker;
using Syrofen.Framework.Support;


namespace Syrofen.StormSewer.Application.PondMaker
{
    public class PondMakerWorksheetElementUserControlModel: PondMakerUserControlModelBase
    {
        /// <summary>
        /// This model drives the input and output controls in the Worksheet.
        /// </summary>
        public PondMakerWorksheetElementUserControlModel(int pondMakerId,
            IApplicationModel aapplicationModel, Syrofen.StormSewer.Support.PondMaker.PondMakerUndoContainer undoContainer,
            PondMakerWorksheetEditorModel editorModel)
            : base("PondMakerWorksheetElementUserControlModel", pondMakerId, undoContainer, aapplicationModel)
        {
            m_PondMakerWorksheetEditorModel = editorModel;
        }
        /// <summary>
        /// Pushes the values edited in the worksheet controls into the editor model.
        /// </summary>
        public override void Commit()
        {
            PondMakerWorksheetEditorModel.Commit();
        }
        public PondMakerWorksheetEditorModel PondMakerWorksheetEditorModel
        {
            get { return m_PondMakerWorksheetEditorModel; }
        }
        /// <summary>
        /// Exposes the inherited DomainApplicationModel publicly under a shorter name.
        /// </summary>
        public IDomainApplicationModel AppModel
        {
            get { return DomainApplicationModel; }
        }

        private PondMakerWorksheetEditorModel m_PondMakerWorksheetEditorModel;
    }
}
