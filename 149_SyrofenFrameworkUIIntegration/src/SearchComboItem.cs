/*
 * Combo box item that shows one ribbon search result as an icon in an auto-width first grid column
 * and its command path in the second. Assigning SearchResultItem picks the icon, sets the text and
 * enables the item only if the command can execute at that moment. MakeTextOnly instead turns the
 * item into a disabled text row with no result. The grid, image and text block are created lazily
 * and laid out once by the constructor; with ribbon debugging on, the image and the text are each
 * wrapped in a red one-pixel border.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Telerik.Windows.Controls;

using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Framework.UI.Integration
{
	class SearchComboItem : RadComboBoxItem
	{
		#region Private Data Members

		private Grid m_grid;
		private Image m_image;
		private TextBlock m_textBlock;
		private RibbonSearchResultItem m_searchResultItem;

		#endregion

		public SearchComboItem(IImageProvider imageProvider, RadComboBox searchCombo)
		{
			ImageProvider = imageProvider;
			SearchCombo = searchCombo;

			InitializeControl();
		}

		public string SearchComboItemDisplayMember
		{
			get { return SearchCombo.Text; }
		}

		#region Internal Properties

		internal RibbonSearchResultItem SearchResultItem
		{
			get { return m_searchResultItem; }
			set
			{
				m_searchResultItem = value;
				// A null value throws inside UpdateControl, which reads its members.
				UpdateControl();
			}
		}

		#endregion

		#region Internal Helper Functions

		internal void MakeTextOnly(string text)
		{
			// Sets the field directly so UpdateControl does not run for the null value.
			m_searchResultItem = null;
			Image.Source = null;
			TextBlock.Text = text;
			IsEnabled = false;
		}

		#endregion

		#region Private Helper Functions

		private void UpdateControl()
		{
			string resourceKey = string.Empty;

			// Icon choice: dialog launchers use a fixed key. Checkable menu commands use the
			// checked or unchecked key from the first linked checked menu's state, or the
			// command's own graphic when no menu is linked. Everything else uses the command's
			// graphic.
			if (SearchResultItem.RibbonLocation == RibbonLocation.DialogLauncher)
			{
				resourceKey = "DialogLauncher";
			}
			else if (SearchResultItem.AssociatedCommand is CheckedMenuRibbonUICommand)	// Is checkable menu item
			{
				IRibbonLinkedUICommand linkedCommand = SearchResultItem.AssociatedCommand as IRibbonLinkedUICommand;

				IList<FrameworkElement> linkedCheckableMenus = linkedCommand.GetLinkedElements(RibbonUICommandLinkedElementTypes.CheckedMenus);

				if (linkedCheckableMenus.Count == 0)
				{
					resourceKey = SearchResultItem.AssociatedCommand.GraphicResourceKey;
				}
				else
				{
					RadMenuItem linkedCheckableMenu = linkedCheckableMenus[0] as RadMenuItem;

					if (linkedCheckableMenu.IsChecked)
					{
						resourceKey = "TelerikChecked";
					}
					else
					{
						resourceKey = "TelerikUnchecked";
					}
				}
			}
			else														// Is regular button
			{
				resourceKey = SearchResultItem.AssociatedCommand.GraphicResourceKey;
			}

			// A blank key clears the image instead of asking the provider.
			if (StringLibrary.IsBlank(resourceKey))
			{
				Image.Source = null;
			}
			else
			{
				Image.Source = ImageProvider.GetImage(false, resourceKey);
			}

			// With search debugging on, path P, name N and rank 3 show as "P [Name: N, Rank: 3]".
			if (RibbonExternalConfiguration.Instance.RibbonSearchDebuggingEnabled)
			{
				TextBlock.Text = SearchResultItem.CommandPath + 
								" [Name: " + SearchResultItem.AssociatedCommand.Name + 
								", Rank: " + SearchResultItem.CommandRank + "]";
			}
			else
			{
				TextBlock.Text = SearchResultItem.CommandPath;
			}

			IsEnabled = SearchResultItem.AssociatedCommand.CanExecute(null);
		}

		private void InitializeControl()
		{
			InitializeGridColumns();
			AddImageToGrid();
			AddTextToGrid();
			AddChild(Grid);
		}

		private void InitializeGridColumns()
		{
			ColumnDefinition rowDef1 = new ColumnDefinition(); // for the image
			rowDef1.Width = System.Windows.GridLength.Auto;
			Grid.ColumnDefinitions.Add(rowDef1);

			ColumnDefinition rowDef2 = new ColumnDefinition(); // for the text
			Grid.ColumnDefinitions.Add(rowDef2);
		}

		private void AddImageToGrid()
		{
			Image.Margin = new Thickness(0, 0, 8, 0);
			Image.HorizontalAlignment = HorizontalAlignment.Left;
			Image.VerticalAlignment = VerticalAlignment.Center;

			// In debug mode the border, not the image, is the grid child; it stays in column 0 by
			// Grid's default.
			if (RibbonExternalConfiguration.Instance.RibbonDebuggingEnabled)
			{
				// Dynamically add second border to help with layout
				Border border = new Border();
				border.BorderThickness = new Thickness(1);
				border.Child = Image;
				border.BorderBrush = Brushes.Red;
				Grid.Children.Add(border);
			}
			else
			{
				Grid.Children.Add(Image);
			}
		}

		private void AddTextToGrid()
		{
			TextBlock.HorizontalAlignment = HorizontalAlignment.Left;

			if (RibbonExternalConfiguration.Instance.RibbonDebuggingEnabled)
			{
				// Dynamically add second border to help with layout
				Border border = new Border();
				border.BorderThickness = new Thickness(1);
				border.Child = TextBlock;
				border.BorderBrush = Brushes.Red;
				Grid.Children.Add(border);
				// The column is set on whichever element is the direct grid child, the border in
				// debug mode, because Grid.Column only affects the grid's own children.
				Grid.SetColumn(border, 1);
			}
			else
			{
				Grid.Children.Add(TextBlock);
				Grid.SetColumn(TextBlock, 1);
			}
		}

		#endregion

		#region Private Properties

		private Grid Grid
		{
			get
			{
				if (m_grid == null)
				{
					m_grid = new Grid();
				}

				return m_grid;
			}
		}

		private Image Image
		{
			get
			{
				if (m_image == null)
				{
					m_image = new Image();
				}

				return m_image;
			}
		}

		private TextBlock TextBlock
		{
			get
			{
				if (m_textBlock == null)
				{
					m_textBlock = new TextBlock();
				}

				return m_textBlock;
			}
		}

		private RadComboBox SearchCombo { get; set; }

		private IImageProvider ImageProvider { get; set; }

		#endregion
	}
}
