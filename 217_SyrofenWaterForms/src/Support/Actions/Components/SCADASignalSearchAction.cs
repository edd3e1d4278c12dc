using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Forms.SCADA;

namespace Syrofen.Water.Forms.Support.Actions.Components
{
	/// <summary>
	/// Lets the user pick one SCADA signal of the current project for a SCADA element's historical
	/// or realtime signal (its callers, the SCADA element editor models, pass
	/// the data source flag that the signal's source must have set, e.g.
	/// "ScadaDataSource_SupportsHistoricalData"). Returns the picked signal's id, or -1 when
	/// nothing is picked. The tree has no signal search form (190's SCADA signals dialog edits
	/// signals but does not pick one), so the signals are offered in a plain list.
	/// </summary>
	public class SCADASignalSearchAction : ActionBase<int, IQueryApplicationState>
	{
		public SCADASignalSearchAction(IQueryApplicationState queryApplicationState, string dataSourceTypeFieldName)
			: base("SCADASignalSearchAction", queryApplicationState)
		{
			m_dataSourceTypeFieldName = dataSourceTypeFieldName;
		}

		protected override int ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			IDomainProject project = (IDomainProject)((IProjectApplicationModel)applicationModel).ProjectManager.CurrentProject;
			using (ScadaSignalSearchForm form = new ScadaSignalSearchForm(SignalsOfDataSources(project.DomainDataSet)))
			{
				if (FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, true) == DialogResult.OK)
				{
					return form.SelectedSignalId;
				}
			}
			return -1;
		}

		/// <summary>
		/// The signals whose data source has the action's flag set, by id, labelled
		/// "signal (data source)".
		/// </summary>
		private IList<KeyValuePair<int, string>> SignalsOfDataSources(IDomainDataSet dataSet)
		{
			ISupportElementManager signals = dataSet.SupportElementManager((int)SupportElementType.ScadaSignal);
			ISupportElementManager dataSources = dataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);
			IField signalLabel = signals.SupportElementField("ScadaSignal_SignalLabel");
			IField signalSource = signals.SupportElementField("ScadaSignal_ScadaDatasourceID");
			IField sourceLabel = dataSources.ModelingElementField("Label");
			IField sourceSupports = dataSources.SupportElementField(m_dataSourceTypeFieldName);

			List<KeyValuePair<int, string>> result = new List<KeyValuePair<int, string>>();
			foreach (int id in signals.ElementIDs())
			{
				object sourceValue = signalSource.GetValue(id);
				if (sourceValue == null || !dataSources.Exists((int)sourceValue) || !true.Equals(sourceSupports.GetValue((int)sourceValue)))
					continue;
				result.Add(new KeyValuePair<int, string>(id, signalLabel.GetValue(id) + " (" + sourceLabel.GetValue((int)sourceValue) + ")"));
			}
			return result;
		}

		private readonly string m_dataSourceTypeFieldName;
	}
}
