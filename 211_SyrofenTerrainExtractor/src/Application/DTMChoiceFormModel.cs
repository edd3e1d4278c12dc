/*
 * Supplies the choice form with a text version of a surface's extent. GetRangeForIndex takes the
 * list item at an index, clones its DTM and returns the low or high corner of its 3D range,
 * formatted by FormatRange. The list is the same one passed to the base form model.
 */
using System;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Application;
using Bentley.Civil.DTM;
using Bentley.Geometry;
using Syrofen.TerrainExtractor.Support;

namespace Syrofen.TerrainExtractor.Application
{
  public class DTMChoiceFormModel : DTMChoiceFormModelBase
  {
    private System.Collections.IList m_dataSource;

    public DTMChoiceFormModel(string formTitle, string message, string comboboxLabel, System.Collections.IList choiceDataSource, string dataSourceDisplayMember, string dataSourceValueMember) 
      : base(formTitle, message, comboboxLabel, choiceDataSource, dataSourceDisplayMember, dataSourceValueMember)
    {
      this.m_dataSource = choiceDataSource;
    }

    #region concrete_implementation

    /// <summary>
    /// Returns String.Empty if the list is null, if the item is not a ChoiceFormDtmDecorator, or if
    /// range is neither Low nor High. Otherwise it reads the corner from the cloned DTM's Range3d.
    /// </summary>
    public override string GetRangeForIndex(int index, DtmIndexRange range)
    {
      if ((m_dataSource != null) && (m_dataSource[index] is ChoiceFormDtmDecorator))
      {
        DTM tempDTM = ((ChoiceFormDtmDecorator)m_dataSource[index]).Clone();
        switch (range)
        {
          case DtmIndexRange.Low:
            return FormatRange(tempDTM.Range3d.Low);
          case DtmIndexRange.High:
            return FormatRange(tempDTM.Range3d.High);
        }
      }
      return String.Empty;
    }

    private string FormatRange(DPoint3d range)
    {
      // "#.##" keeps at most two decimals and drops trailing zeros, so (1234.567, 10.0, 0.5)
      // becomes "( 1234.57, 10, .5 )".
      string formattedrange = "( " + range.X.ToString("#.##") + ", " + range.Y.ToString("#.##") + ", " + range.Z.ToString("#.##") + " )";
      return formattedrange;
    }

    #endregion
  }
}
