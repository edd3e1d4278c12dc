/*
 * Builds the window by hand: an outer grid holds content_grid, with input and output device combo
 * boxes in rows 0 and 1, then loading_grid in the same cell, so loading_grid is drawn over
 * content_grid.
 */
using System.Windows;

namespace Bentley.Collaboration.UI.Windows
{
    /// <summary>
    /// The element tree that AudioDevicesWindow.xaml describes, built by hand (the .xaml is not compiled here):
    /// its elements, their plain values, bindings and handlers; styles, templates and animations
    /// of the markup are not built.
    /// </summary>
    public partial class AudioDevicesWindow : global::System.Windows.Window
    {
        internal global::System.Windows.Controls.Grid content_grid;
        internal global::System.Windows.Controls.ComboBox AudioInputDevices_ComboBox;
        internal global::System.Windows.Controls.ComboBox AudioOutputDevices_ComboBox;
        internal global::System.Windows.Controls.Grid loading_grid;

        private void InitializeComponent()
        {
            this.Loaded += Window_Loaded;
            this.Closing += Window_Closing;
            var element1 = new global::System.Windows.Controls.Grid();
            content_grid = new global::System.Windows.Controls.Grid();
            var element2 = new global::System.Windows.Controls.RowDefinition();
            MarkupValues.Set(element2, "Height", "Auto");
            content_grid.RowDefinitions.Add(element2);
            var element3 = new global::System.Windows.Controls.RowDefinition();
            MarkupValues.Set(element3, "Height", "Auto");
            content_grid.RowDefinitions.Add(element3);
            AudioInputDevices_ComboBox = new global::System.Windows.Controls.ComboBox();
            global::System.Windows.Controls.Grid.SetRow(AudioInputDevices_ComboBox, 0);
            AudioInputDevices_ComboBox.SelectionChanged += AudioInputDevices_SelectionChanged;
            MarkupValues.AddChild(content_grid, AudioInputDevices_ComboBox);
            AudioOutputDevices_ComboBox = new global::System.Windows.Controls.ComboBox();
            global::System.Windows.Controls.Grid.SetRow(AudioOutputDevices_ComboBox, 1);
            AudioOutputDevices_ComboBox.SelectionChanged += AudioOutputDevices_SelectionChanged;
            MarkupValues.AddChild(content_grid, AudioOutputDevices_ComboBox);
            MarkupValues.AddChild(element1, content_grid);
            loading_grid = new global::System.Windows.Controls.Grid();
            MarkupValues.AddChild(element1, loading_grid);
            MarkupValues.AddChild(this, element1);
        }
    }
}

