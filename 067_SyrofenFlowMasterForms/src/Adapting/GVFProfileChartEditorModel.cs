using System.Collections;
using Syrofen.FlowMaster.Domain;

namespace Syrofen.FlowMaster.Adapting
{
	/// <summary>
	/// The stations of a worksheet's gradually varied flow profile, as a table: distance, depth,
	/// area, wetted perimeter, friction slope, velocity, energy and invert at each station.
	/// </summary>
	public class GVFProfileChartEditorModel : ObjectListTableEditorModelBase
	{
		private FlowMasterElementEditorModel m_worksheetElementEditorModel;

		public GVFProfileChartEditorModel(FlowMasterElementEditorModel worksheetElementEditorModel)
			: base("GVFProfileChartEditorModel", new GVFStationElementManager(), worksheetElementEditorModel.NumericPresentationManager)
		{
			m_worksheetElementEditorModel = worksheetElementEditorModel;
			AllowEdit = false;
		}

		public FlowMasterElementEditorModel WorksheetElementEditorModel
		{
			get { return m_worksheetElementEditorModel; }
		}

		/// <summary>
		/// Shows the stations the worksheet's last profile calculation gave.
		/// </summary>
		public void PopulateTable(ArrayList stations)
		{
			AssignElements(stations);
		}
	}
}
