using System;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;

namespace Syrofen.ModelBuilder.Forms
{
	/// <summary>
	/// Asks for the new place of a connection's data source whose files are missing: the source is
	/// chosen again through its type's own browse dialog, and OK is given once it can be reached.
	/// </summary>
	public class DatasourcePathFixUpForm : Form
	{
		private readonly IExternalDatabaseLink m_externalDatabaseLink;
		private readonly bool m_hasPolygonElementTypes;
		private readonly Label m_label = new Label();
		private readonly Button m_buttonBrowse = new Button();
		private readonly Button m_buttonCancel = new Button();

		public DatasourcePathFixUpForm(IExternalDatabaseLink aexdblink, bool hasPolygonElementTypes)
		{
			m_externalDatabaseLink = aexdblink;
			m_hasPolygonElementTypes = hasPolygonElementTypes;

			Text = TextManager.Current["MBName"];
			ClientSize = new System.Drawing.Size(420, 96);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			m_label.SetBounds(8, 8, 404, 40);
			m_label.Text = aexdblink.FriendlyExternalDataSourcePath();
			m_buttonBrowse.SetBounds(236, 60, 84, 26);
			m_buttonBrowse.Text = "...";
			m_buttonBrowse.Click += HandleBrowse;
			m_buttonCancel.SetBounds(328, 60, 84, 26);
			m_buttonCancel.Text = TextManager.Current["Cancel"];
			m_buttonCancel.DialogResult = DialogResult.Cancel;
			CancelButton = m_buttonCancel;
			Controls.AddRange(new Control[] { m_label, m_buttonBrowse, m_buttonCancel });
		}

		private void HandleBrowse(object sender, EventArgs e)
		{
			if (m_externalDatabaseLink.ExternalDatabaseType.BrowseForDataSource(m_externalDatabaseLink, m_hasPolygonElementTypes)
				&& m_externalDatabaseLink.TestConnection())
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}
	}
}
