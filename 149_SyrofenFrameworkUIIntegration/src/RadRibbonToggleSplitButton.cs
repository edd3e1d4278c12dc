/*
 * Split button whose main click runs a chosen default command, and whose image, tooltip and label
 * come from that command. SetDefaultCommand changes the default; RadToggleMenuItem calls it when
 * an item is picked. It refreshes the visuals, records the choice in a static register when the
 * button has a unique name, and sends a ribbon settings change notification when an event channel
 * exists. Until a default is set, a click falls back to the base split button's behavior.
 */
using System.Collections.Generic;

using Telerik.Windows.Controls;

using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.UI.Integration
{
	public class RadRibbonToggleSplitButton : RadRibbonSplitButtonEx
	{
		#region Data Members

		/// <summary>
		/// Static, so one register is shared by every instance; keys are button names, values are
		/// command names, and setting the same name again overwrites the earlier value.
		/// </summary>
		private static IDictionary<string, string> m_defaultCommandRegister = null;

		private const int DEFAULT_CAPACITY = 16;

		#endregion

		public RadRibbonToggleSplitButton(IImageProvider imageProvider, IRibbonCallbacks ribbonCallbacks, 
			bool uniqueNameSpecified)
			: base()
		{
			ImageProvider = imageProvider;
			RibbonCallbacks = ribbonCallbacks;
			UniqueNameSpecified = uniqueNameSpecified;
		}

		internal bool HasNoDefaultCommand
		{
			get { return DefaultCommand == null; }
		}

		internal IRibbonUICommand DefaultCommand { get; private set; }

		internal static IDictionary<string, string> DefaultCommandRegister
		{
			get
			{
				if (m_defaultCommandRegister == null)
				{
					m_defaultCommandRegister = new Dictionary<string, string>(DEFAULT_CAPACITY);
				}
				return m_defaultCommandRegister;
			}
		}

		internal void SetDefaultCommand(IRibbonUICommand ribbonUICommand)
		{
			// Choosing the same command again by name returns early, so no refresh, register
			// update or notification happens.
			if (DefaultCommand != null && DefaultCommand.Name == ribbonUICommand.Name)
			{
				return;
			}

			// Captured before the overwrite so the notification carries both the old and the new
			// name; it is empty when there was no default before.
			string previousDefaultName = DefaultCommand == null
				? string.Empty
				: DefaultCommand.Name;

			DefaultCommand = ribbonUICommand;

			RefreshButtonImage();
			RefreshButtonToolTip();
			RefreshButtonLabel();

			RadRibbonToggleSplitButton.UpdateDefaultCommandRegister(this);

			if (RibbonCallbacks.ApplicationEventChannel != null)
			{
				RibbonSettingsApplicationChangedData data = 
					new RibbonSettingsApplicationChangedData(Name, previousDefaultName, DefaultCommand.Name);

				RibbonCallbacks.ApplicationEventChannel.NotifyApplicationChanged(
					this,
					ApplicationChangeType.RibbonSettingsChange,
					data);
			}
		}

		protected override void OnClick()
		{
			// There are two cases here:
			// (1) Haven't been initialized -- clicking on DefaultOrSetAppearance RadMenuItem instead
			//     (The original button can do this after we've set correct defaults)
			// (2) Initialized.  Then just carry out the normal DefaultCommand
			 
			if (DefaultCommand == null)
			{
				// Explicitly named retains alternate behavior (like a RadRibbonSplitButtonEx) until user explicitly chooses it
				base.OnClick();
				return;
			}

			DefaultCommand.Execute(null);
		}

		private void RefreshButtonImage()
		{
			// Only the image for the current size is updated; a large button keeps its old small
			// image.
			if (Size == Telerik.Windows.Controls.RibbonView.ButtonSize.Large)
			{
				LargeImage = ImageProvider.GetImage(true, DefaultCommand.LargeGraphicResourceKey);
			}
			else
			{
				SmallImage = ImageProvider.GetImage(false, DefaultCommand.GraphicResourceKey);
			}
		}

		private void RefreshButtonToolTip()
		{
			TelerikLibrary.SetFrameworkElementToolTip(this, 
				DefaultCommand.GetCleanToolTipTitle(),
				DefaultCommand.GetCleanToolTipDescription());
		}

		private void RefreshButtonLabel()
		{
			// The label is replaced only when the command has a non-blank tooltip title, even
			// though the new text comes from GetCleanLabel.
			if (!StringLibrary.IsBlank(DefaultCommand.ToolTipTitle))
			{
				Text = DefaultCommand.GetCleanLabel();
			}
		}

		private static void UpdateDefaultCommandRegister(RadRibbonToggleSplitButton button)
		{
			if (button.UniqueNameSpecified)
			{
				string name = button.Name;
				RadRibbonToggleSplitButton.DefaultCommandRegister[name] = button.DefaultCommand.Name;
			}
		}

		private IImageProvider ImageProvider { get; set; }
		private IRibbonCallbacks RibbonCallbacks { get; set; }
		private bool UniqueNameSpecified { get; set; }
	}
}
