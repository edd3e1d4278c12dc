/*
 * Holds the selected outfall ID for the export form, starting at -1 until a value is set.
 */
namespace Syrofen.StormSewerProduct.Support.File.Export.FenleLix
{
public class MicroDraiangeExportOutfallSelectionElement
{
  private int m_iOutfallSelected;

  public MicroDraiangeExportOutfallSelectionElement()
  {
    m_iOutfallSelected = -1;
  }
  public int OutfallSelected
  {
    get
    {
      return m_iOutfallSelected;
    }

    set
    {
      m_iOutfallSelected = value;
    }
  }
}
}
