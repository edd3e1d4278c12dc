/*
 * One row of the column picker, pointing by position into the manager's AllAvailableFields; its
 * label is always read from that column definition.
 */
using System.Diagnostics;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
  {
  public class FlexTableColumnPickerElement: ElementListManagerElementBase
    {
    public FlexTableColumnPickerElement(FlexTableColumnPickerElementManager amgr) : 
      base( 2, amgr )
      {
      // The position is taken from the manager's CurrentElementPos at construction, so the manager
      // must set it before adding the element.
      m_elementPosition = amgr.CurrentElementPos;
      }
    public int ElementPosition
      {
      get
        {
        return m_elementPosition;
        }
      set
        {
        m_elementPosition = value;
        }
      }
    public override string Label
      {
      get
        {
        return ((FlexTableColumnPickerElementManager) Manager).AllAvailableFields[ElementPosition].Label;
        }

      set
        {
        Debug.Assert(false);
        }
      }

    private int m_elementPosition;
    }
  }
