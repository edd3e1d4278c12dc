using System;
using System.Windows.Forms;

namespace Syrofen.ProjectWiseFacade
{
	public partial class Datasource
	{
		/// <summary>Log in to the datasource. A datasource without a name first lets the user
		/// choose one.</summary>
		/// <returns>Whether the datasource is open.</returns>
		public bool LoginInteractive()
		{
			if (m_pstringName == null)
			{
				using (ChooseDatasourceForm lform = new ChooseDatasourceForm())
				{
					if (lform.ShowDialog() != DialogResult.OK || lform.SelectedDatasource == null)
					{
						return (false);
					}
					m_pstringName = lform.SelectedDatasource;
				}
			}

			UnmanagedString lpcstrDatasource = new UnmanagedString(m_pstringName);
			m_hdsource = PInvoke.aaApi_Login(lpcstrDatasource.ToLPCTSTR());
			lpcstrDatasource.Dispose();

			SetOpen(m_hdsource != IntPtr.Zero);
			return (IsOpen);
		} // LoginInteractive()

		/// <summary>Log out of the datasource, if it is open.</summary>
		internal void Logout()
		{
			if (IsOpen)
			{
				PInvoke.aaApi_Logout(m_hdsource);
				m_hdsource = IntPtr.Zero;
				SetOpen(false);
			}
		} // Logout()

		/// <summary>The client API's handle of the open datasource.</summary>
		internal IntPtr Handle
		{
			get { return (m_hdsource); }
		}
	} // Datasource
} // namespace Syrofen.ProjectWiseFacade
