/*
 * Shows a dialog for picking one datasource name from those a native API reports. On load it asks
 * the API to select datasources, lists each name it can read, and preselects the given default or
 * else the first entry. OK copies the chosen entry into SelectedDatasource; any other close leaves
 * that null and the result Cancel.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Syrofen.ProjectWiseFacade
{
	public partial class ChooseDatasourceForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBoxDatasource;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private string m_pstringDefaultDatasource;
		private string m_pstringSelectedDatasource;
		private System.ComponentModel.Container components = null;

		public ChooseDatasourceForm(string apstringDefaultDatasource)
		{
			Initialize(apstringDefaultDatasource);
			InitializeComponent();
		}

		public ChooseDatasourceForm()
		{
			Initialize(null);
			InitializeComponent();
		}


		public string SelectedDatasource
		{
			get 
			{
				return m_pstringSelectedDatasource;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void 
			buttonOk_Click(object sender, System.EventArgs e)
		{
			// If the list is empty, SelectedItem is null, so SelectedDatasource stays null even
			// though the result is OK.
			m_pstringSelectedDatasource = (string)comboBoxDatasource.SelectedItem;

			DialogResult = DialogResult.OK;

			Close();
		}

		private void 
			buttonCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void ChooseDatasourceForm_Load(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			
			// The returned count bounds the indexes passed to aaApi_GetDatasourceFullName; entries
			// whose pointer is zero are skipped, so list positions can differ from those indexes.
			int liCount = PInvokeMethods.aaApi_SelectDatasources();
			if (liCount > 0)
			{
				comboBoxDatasource.BeginUpdate();
				for (int i = 0; i < liCount; i++)
				{
					IntPtr lIntPtr = PInvokeMethods.aaApi_GetDatasourceFullName(i);
					if (lIntPtr != IntPtr.Zero)
					{
						comboBoxDatasource.Items.Add(Marshal.PtrToStringUni(lIntPtr));
					}
				}
				
				if (m_pstringDefaultDatasource == null)
				{
					comboBoxDatasource.SelectedIndex = 0;
				}
				else
				{
					comboBoxDatasource.SelectedItem = m_pstringDefaultDatasource; 
				}
				
				comboBoxDatasource.EndUpdate();
			}

			Cursor.Current = Cursors.Default;
		}

		private void Initialize(string apstringDefaultDatasource)
		{
			m_pstringDefaultDatasource = apstringDefaultDatasource;
			m_pstringSelectedDatasource = null;
		
			// Cancel is preset so that the Cancel button or the window's close box reports Cancel
			// without setting it themselves.
			DialogResult = DialogResult.Cancel;
		}
	}
}
