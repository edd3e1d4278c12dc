using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Framework.Windows.Forms.Grid.Components
{
	/// <summary>
	/// The element labeling page of the options dialogs: a grid of the label prefix, next number,
	/// increment and suffix of each element type (ElementLabelGeneratorManagerUserControlModel).
	/// A value the grid cannot store is reported by StorageErrorOccurred.
	/// </summary>
	public class ElementLabelGeneratorManagerControl : SyrofenUserControl
	{
		private FlexGridControl m_grid;

		public event StorageErrorHandler StorageErrorOccurred;

		protected override void InitializeBindings()
		{
			if (m_grid != null)
			{
				Controls.Remove(m_grid);
				m_grid.Dispose();
			}
			m_grid = new FlexGridControl(((ElementLabelGeneratorManagerUserControlModel)SyrofenContainerControlModel).ElementLabelGeneratorManagerTableModel);
			m_grid.Dock = DockStyle.Fill;
			Controls.Add(m_grid);
		}

	}
}
