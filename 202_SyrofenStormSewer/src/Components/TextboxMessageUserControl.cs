/*
 * Shows a read-only, bold message taken from a TextboxMessageUserControlModel, and renders it
 * again whenever the control is loaded or refreshed.
 */
using System.Windows.Forms;
using Syrofen.StormSewer.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Domain.ModelingObjects;
using Syrofen.StormSewer.Components.PondMaker;

namespace Syrofen.StormSewer.Components
{
	public partial class TextboxMessageUserControl : SyrofenUserControl, IPondMakerUserControl
	{
		#region private variables
		bool m_IsLoaded = false;
		#endregion

		#region constructors
		public TextboxMessageUserControl()
		{
			InitializeComponent();
		}
		#endregion

		#region method overrides
		public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
		{
			base.LoadUserControl(amodelUserControl);
			this.IsLoaded = true;
			UpdateMessage();
		}

		/// <summary>
		/// The text is updated before the base refresh runs.
		/// </summary>
		public override void RefreshUserControl()
		{
			UpdateMessage();
			base.RefreshUserControl();
		}
		#endregion

		#region public properties
		public bool IsLoaded
		{
			get { return m_IsLoaded; }
			private set { m_IsLoaded = value; }
		}
		#endregion

		#region private methods
		/// <summary>
		/// Wraps the raw Message in a minimal RTF document: Arial is the default font, \fs20 gives
		/// 10-point text (RTF sizes are in half points) and \b makes it bold. The message is
		/// inserted as RTF, so any control words in it take effect.
		/// </summary>
		private void UpdateMessage()
		{
			// This is the message text.
			richTextBoxMessage.Rtf = @"{\rtf1\deff0{\fonttbl{\f0\fswiss\fcharset0 Arial;}}\uc1\f0\fs20\b" + TextboxMessageUserControlModel.Message + "}";
		}
		#endregion

		#region private properties
		private TextboxMessageUserControlModel TextboxMessageUserControlModel
		{
			// Throws InvalidCastException if the installed model is not a
			// TextboxMessageUserControlModel.
			get { return (TextboxMessageUserControlModel)this.UserControlModel; }
		}
		#endregion
	}
}
