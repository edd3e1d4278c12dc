// The base of the plug-in's commands whose toolbar item is a control of their own (namespace
// Syrofen.ArcGIS.UI), with only the members its command (the sign-in button) uses: an ArcMap ICommand
// that is a user control, whose Controls the command fills when the host creates it.
using System.Windows.Forms;
using ESRI.ArcGIS.SystemUI;

namespace Syrofen.ArcGIS.UI
{
	public abstract class UserToolControlCommandBase : UserControl, ICommand
	{
		private string m_bitmapName;

		/// <summary>The host application that created the command (its hook); null outside ArcMap.</summary>
		protected ESRI.ArcGIS.ArcMapUI.IMxApplication m_pMxApplication;

		protected UserToolControlCommandBase()
		{
		}

		protected void SetBitmap(string name)
		{
			m_bitmapName = name;
		}

		#region ICommand

		// The bitmaps are not shipped, so the host draws a blank button (as for ParentCommandBase).
		int ICommand.Bitmap { get { return 0; } }

		public virtual string Caption { get { return string.Empty; } }

		public virtual string Category { get { return "Syrofen"; } }

		public virtual bool Checked { get { return false; } }

		public virtual bool Enabled { get { return true; } }

		public virtual int HelpContextID { get { return 0; } }

		public virtual string HelpFile { get { return null; } }

		public virtual string Message { get { return Caption; } }

		/// <summary>The command's name for the host (the control keeps its own Name).</summary>
		public new virtual string Name { get { return GetType().FullName; } }

		public virtual string Tooltip { get { return Caption; } }

		public virtual void OnClick()
		{
		}

		public virtual void OnCreate(object hook)
		{
			m_pMxApplication = hook as ESRI.ArcGIS.ArcMapUI.IMxApplication;
		}

		#endregion ICommand
	}
}
