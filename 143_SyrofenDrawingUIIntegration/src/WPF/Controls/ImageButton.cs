using System.Windows.Controls;

namespace Syrofen.Drawing.UI.Integration.WPF.Controls
{
  /// <summary>
  /// The backstage pages' button (the XAML's wpfControls:ImageButton): a button whose Text is its
  /// caption, shown beside its image when one is set.
  /// </summary>
  public class ImageButton : Button
  {
    private readonly TextBlock m_text = new TextBlock();
    private readonly Image m_image = new Image();

    public ImageButton()
    {
      StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
      panel.Children.Add(m_image);
      panel.Children.Add(m_text);
      Content = panel;
      HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
    }

    public string Text
    {
      get { return m_text.Text; }
      set { m_text.Text = value; }
    }

    public System.Windows.Media.ImageSource ImageSource
    {
      get { return m_image.Source; }
      set { m_image.Source = value; }
    }
  }
}
