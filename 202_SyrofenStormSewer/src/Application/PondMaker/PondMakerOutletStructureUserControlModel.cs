/*
 * Connects the outlet structure step to the pond maker worksheet form model. It keeps no editor
 * state of its own: both properties and Commit go through the worksheet form model passed to the
 * constructor.
 */
using Syrofen.StormSewer.Application.Components.Hydraulics;
using Syrofen.StormSewer.EditorModel.PondMaker;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.Application.PondMaker
{
	public class PondMakerOutletStructureUserControlModel : SyrofenUserControlModel, IPondMakerUserControlModel
	{
		#region fields
        PondMakerWorksheetFormModel m_pondMakerWorksheetFormModel;
		#endregion

		#region constructors
        public PondMakerOutletStructureUserControlModel(IApplicationModel applicationModel, PondMakerWorksheetFormModel pondMakerWorksheetFormModel)
			:base("PondMakerOutletStructureUserControlModel", applicationModel)
		{
			m_pondMakerWorksheetFormModel = pondMakerWorksheetFormModel;
		}
		#endregion
		#region public methods

		/// <summary>
		/// This function commits changes made to the display
		/// </summary>
		public void Commit()
		{
            // Commit writes changes through the composite outlet structure model held by the
            // worksheet form model, not through an editor model owned by this class.
            CompositeOutletStructureUserControlModel.Commit();
		}
		#endregion
		#region public properties
		/// <summary>
		/// This function returns the Worksheet editor model
		/// </summary>
		public PondMakerWorksheetEditorModel PondMakerWorksheetEditorModel
        {
            get
            {
                // Each read goes back to the worksheet form model, so this always returns the
                // instance that form model currently holds.
                return m_pondMakerWorksheetFormModel.PondMakerWorksheetEditorModel;
            }
        }

        public CompositeOutletStructureUserControlModelBase CompositeOutletStructureUserControlModel
        {
            get
            {
                return m_pondMakerWorksheetFormModel.CompositeOutletStructureUserControlModel;
            }
        }
		#endregion
	}
}
