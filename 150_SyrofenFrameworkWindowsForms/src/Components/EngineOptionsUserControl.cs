using System.Windows.Forms;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// The calculation engines page of the options dialogs: a property grid over the engine
	/// options of EngineOptionsUserControlModel.
	/// </summary>
	public class EngineOptionsUserControl : SyrofenUserControl
	{
		private PropertyGridControl m_propertyGrid;

		protected override void InitializeBindings()
		{
			if (m_propertyGrid == null)
			{
				m_propertyGrid = new PropertyGridControl();
				m_propertyGrid.Dock = DockStyle.Fill;
				Controls.Add(m_propertyGrid);
			}
			m_propertyGrid.ElementEditorModel = ((EngineOptionsUserControlModel)SyrofenContainerControlModel).EngineOptionsEditorModel;
		}
	}
}
