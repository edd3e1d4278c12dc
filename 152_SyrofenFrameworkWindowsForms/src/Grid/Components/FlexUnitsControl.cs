using System;
using System.Windows.Forms;

using Syrofen.Framework.Application;

namespace Syrofen.Framework.Windows.Forms.Grid.Components
{
	/// <summary>
	/// The units page of the options dialogs: a grid of the unit and format of each kind of
	/// value (FlexUnitsOptionsUserControlModel); Commit keeps the edits as one undoable step. A
	/// value the grid cannot store is reported by StorageErrorOccurred.
	/// </summary>
	public class FlexUnitsControl : UserControl
	{
		private FlexUnitsOptionsUserControlModel m_model;
		private FlexGridControl m_grid;

		public event StorageErrorHandler StorageErrorOccurred;

		public void LoadFlexUnitsControl(FlexUnitsOptionsUserControlModel amodel)
		{
			m_model = amodel;
			if (m_grid != null)
			{
				Controls.Remove(m_grid);
				m_grid.Dispose();
			}
			// Through TableModel, which lays the grid out (the model constructor only keeps it).
			m_grid = new FlexGridControl();
			m_grid.TableModel = amodel.FlexUnitsOptionsTableModel;
			m_grid.Dock = DockStyle.Fill;
			Controls.Add(m_grid);
		}

		public void Commit()
		{
			if (m_model == null)
				return;
			try
			{
				m_model.Ok();
			}
			catch (Exception e)
			{
				if (StorageErrorOccurred == null)
					throw;
				StorageErrorOccurred(this, new StorageErrorEventArgs(e.Message));
			}
		}
	}

	public delegate void StorageErrorHandler(object sender, StorageErrorEventArgs e);

	public class StorageErrorEventArgs : EventArgs
	{
		private readonly string m_errorMessage;

		public StorageErrorEventArgs(string aerrorMessage)
		{
			m_errorMessage = aerrorMessage;
		}

		public string ErrorMessage
		{
			get { return m_errorMessage; }
		}
	}
}
