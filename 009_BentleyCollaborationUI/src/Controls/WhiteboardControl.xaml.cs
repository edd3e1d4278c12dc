/*
 * A WPF user control that hosts an ink canvas and forwards its stroke and mouse events to a view
 * model, which the constructor creates and sets as the DataContext. Callers are expected to await
 * Initialize with the event args, which keeps the root hidden, and then call Start to show it.
 * Toolbar selection handlers pass the first newly selected pen size, highlight size, colour, font
 * or font size to the view model, but only while the matching popup or drop-down is open. Each
 * method logs its exceptions and swallows them.
 */
using Bentley.Collaboration.UI.Models;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Bentley.Collaboration.UI.ViewModels;
using Bentley.Collaboration.Core.EventModels;
using Bentley.Collaboration.Core.Models;

namespace Bentley.Collaboration.UI.Controls
{
	/// <summary>
	/// Interaction logic for WhiteboardControl.xaml
	/// </summary>
	public partial class WhiteboardControl : UserControl, IDisposable
	{
		/// <summary>
		/// Reads and writes go straight to whichever view model ViewModel holds at the time of the
		/// call.
		/// </summary>
		public ContactItem SubjectContact
		{
			get => ViewModel.SubjectContact;
			set => ViewModel.SubjectContact = value;
		}

		/// <summary>
		/// The constructor wires the canvas events to the instance held here during construction.
		/// </summary>
		public WhiteboardVM ViewModel { get; set; }

		public WhiteboardControl()
		{
			InitializeComponent();

			// InkCanvas exists only after InitializeComponent, so the view model must be built
			// after that call.
			ViewModel = new WhiteboardVM(InkCanvas);
			this.DataContext = ViewModel;

			// All canvas input handlers are view model methods, so the control itself keeps no
			// drawing state.
			InkCanvas.StrokeCollected += ViewModel.InkCanvas_StrokeCollected;
			InkCanvas.StrokeErasing += ViewModel.InkCanvas_StrokeErasing;

			InkCanvas.MouseLeave += ViewModel.InkCanvas_MouseLeave;
			InkCanvas.MouseEnter += ViewModel.InkCanvas_MouseEnter;
			InkCanvas.PreviewMouseLeftButtonDown += ViewModel.InkCanvas_PreviewMouseLeftButtonDown;
			InkCanvas.MouseLeftButtonUp += ViewModel.InkCanvas_MouseLeftButtonUp;
			InkCanvas.PreviewMouseMove += ViewModel.InkCanvas_PreviewMouseMove;
		}

		/// <summary>
		/// Removes the seven handlers added in the constructor, in reverse order, and then disposes
		/// the view model. If an exception is thrown part way through, it is logged, the remaining
		/// steps are skipped and the caller sees no failure.
		/// </summary>
		public void Dispose()
		{
			try
			{
				// Unsubscribe from ink canvas events
				InkCanvas.PreviewMouseMove -= ViewModel.InkCanvas_PreviewMouseMove;
				InkCanvas.MouseLeftButtonUp -= ViewModel.InkCanvas_MouseLeftButtonUp;
				InkCanvas.PreviewMouseLeftButtonDown -= ViewModel.InkCanvas_PreviewMouseLeftButtonDown;
				InkCanvas.MouseEnter -= ViewModel.InkCanvas_MouseEnter;
				InkCanvas.MouseLeave -= ViewModel.InkCanvas_MouseLeave;
				InkCanvas.StrokeErasing -= ViewModel.InkCanvas_StrokeErasing;
				InkCanvas.StrokeCollected -= ViewModel.InkCanvas_StrokeCollected;
				ViewModel.Dispose();
			}
			catch (Exception ex)
			{
				Logging.OperationError("execute method Dispose () in WhiteboardControl", ex);
				return;
			}
		}

		/// <summary>
		/// The root stays hidden until Start. Any fault from the awaited view model call is logged,
		/// and the returned task still completes normally.
		/// </summary>
		public async Task Initialize(DiscoItemEventArgs discoInformation)
		{
			try
			{
				root.Visibility = Visibility.Hidden;
				await ViewModel.Initialize(discoInformation);
			}
			catch (Exception ex)
			{
				Logging.OperationError("execute method Initialize () in WhiteboardControl", ex);
				return;
			}
		}

		/// <summary>
		/// Shrinks ScreenCanvas to zero size, shows the root and runs the view model's
		/// parameterless Initialize synchronously.
		/// </summary>
		public void Start()
		{
			try
			{
				ScreenCanvas.Width = 0;
				ScreenCanvas.Height = 0;
				root.Visibility = Visibility.Visible;
				ViewModel.Initialize();
			}
			catch (Exception ex)
			{
				Logging.OperationError("execute method Start () in WhiteboardControl", ex);
				return;
			}
		}

		private void PenSizes_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				// Selections made while the popup is closed never reach the view model.
				if (!penSize_Popup.IsOpen)
				{
					return;
				}

				// The button is unchecked before the empty-selection check, so it resets even when
				// nothing was added.
				penSize_Button.IsChecked = false;

				if (e == null || e.AddedItems == null || e.AddedItems.Count == 0)
				{
					return;
				}

				// If AddedItems is not an object array, addedItems is null and First throws. Each
				// item must also be a boxed int, or the cast throws. Either error is caught and
				// logged.
				var addedItems = e.AddedItems as object[];
				var selectedSizeInt = (int)addedItems.First();
				ViewModel.PenSizeChanged(selectedSizeInt);
			}
			catch (Exception ex)
			{
				Logging.OperationError("execute event PenSizes_SelectionChanged () in WhiteboardControl", ex);
				return;
			}
		}

		private void HighlightSizes_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				// Follows the same open-popup guard and first-item rule as the pen size handler.
				if (!highlightSize_Popup.IsOpen)
				{
					return;
				}

				highlightSize_Button.IsChecked = false;

				if (e == null || e.AddedItems == null || e.AddedItems.Count == 0)
				{
					return;
				}

				var addedItems = e.AddedItems as object[];
				var selectedSizeInt = (int)addedItems.First();
				ViewModel.HightlightSizeChanged(selectedSizeInt);
			}
			catch (Exception ex)
			{
				Logging.OperationError("execute event HighlightSizes_SelectionChanged () in WhiteboardControl", ex);
				return;
			}
		}

		private void SelectColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				if (!selectColor_Popup.IsOpen)
				{
					return;
				}

				selectColor_Button.IsChecked = false;

				if (e == null || e.AddedItems == null || e.AddedItems.Count == 0)
				{
					return;
				}

				var addedItems = e.AddedItems as object[];
				// Each item must be a SolidColorBrush, or the cast throws and the error is logged.
				var selectedColor = (System.Windows.Media.SolidColorBrush)addedItems.First();
				ViewModel.SelectColorChanged(selectedColor);
			}
			catch (Exception ex)
			{
				Logging.OperationError("execute event SelectColor_SelectionChanged () in WhiteboardControl", ex);
				return;
			}
		}

		private void SelectFont_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				// Both the font and font size handlers uncheck the same textOptions_Button.
				if (!selectFont_ComboBox.IsDropDownOpen)
				{
					return;
				}

				textOptions_Button.IsChecked = false;

				if (e == null || e.AddedItems == null || e.AddedItems.Count == 0)
				{
					return;
				}

				var addedItems = e.AddedItems as object[];
				var selectedFont = (System.Windows.Media.FontFamily)addedItems.First();
				ViewModel.SelectFontChanged(selectedFont);
			}
			catch (Exception ex)
			{
				Logging.OperationError("execute event SelectFont_SelectionChanged () in WhiteboardControl", ex);
				return;
			}
		}

		private void SelectFontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				if (!selectFontSize_ComboBox.IsDropDownOpen)
				{
					return;
				}

				textOptions_Button.IsChecked = false;

				if (e == null || e.AddedItems == null || e.AddedItems.Count == 0)
				{
					return;
				}

				var addedItems = e.AddedItems as object[];
				// Unboxing needs an exact double, so a boxed int such as 12 would throw here and
				// be logged.
				var selectedFontSize = (double)addedItems.First();
				ViewModel.SelectFontSizeChanged(selectedFontSize);
			}
			catch (Exception ex)
			{
				Logging.OperationError("execute event SelectFontSize_SelectionChanged () in WhiteboardControl", ex);
				return;
			}
		}

		/// <summary>
		/// This handler only checks the colour button and makes no view model call.
		/// </summary>
		private void SelectedColor_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				selectColor_Button.IsChecked = true;
			}
			catch (Exception ex)
			{
				Logging.OperationError("execute event SelectedColor_Click () in WhiteboardControl", ex);
				return;
			}
		}
	} // class
} // namespace
