using System;

using Syrofen.Framework.Manager;

namespace Syrofen.Framework.UI.Integration
{
	/// <summary>
	/// Manager for quick access toolbar buttons, stored under element id 1, version 1.
	/// </summary>
	public class QATButtonManager : RibbonUIButtonElementManagerBase
	{
		public QATButtonManager(IRibbonUICommandFactory ribbonUIcommandFactory)
			: base(1, "QuickAccessToolBar", 1, ribbonUIcommandFactory)
		{
		}

		protected override void InitializeSupportedFields()
		{
			// Nothing to do
		}

		protected override void AfterSynchronize()
		{
			// The QAT buttons get added but without any of their Framework.UI properties,
			// like their appearance properties.  This serves to set the appearance properties synchronized with the Ribbon.

			ElementListManagerElementCollection loadedElements = this.Elements();

			// Assumes the synchronized list has at least as many items as the defaults, in the
			// same order; a name mismatch throws.
			for (int index = 0; index < this.DefaultElements.Count; index++)
			{
				RibbonUIButton defaultButton = this.DefaultElements[index] as RibbonUIButton;
				RibbonUIButton loadedButton = loadedElements[index] as RibbonUIButton;

				if (defaultButton.Name != loadedButton.Name)
				{
					throw new Exception("Expecting commands and command order to match in QATButtonManager::AfterSynchronize()");
				}

				loadedButton.SeparatorAfter = defaultButton.SeparatorAfter;
				loadedButton.ButtonSize = defaultButton.ButtonSize;
				loadedButton.ButtonStyle = defaultButton.ButtonStyle;
			}
		}

		public override Type ElementType
		{
			get { return typeof(RibbonUIButton); }
		}
	}
}
