using System.Collections;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.TerrainExtractor.Support;

namespace Syrofen.TerrainExtractor.Application
{
  /// <summary>
  /// Base model for the terrain choice dialog: adds a way to show the XYZ extents of the surface at
  /// a list index, which each subclass computes from its own copy of the choice list.
  /// </summary>
  public abstract class DTMChoiceFormModelBase : SimpleChoiceFormModel
  {
    private IList m_dataSource;

    public DTMChoiceFormModelBase(string formTitle, string message, string comboboxLabel, IList choiceDataSource, string dataSourceDisplayMember, string dataSourceValueMember) 
      : base(formTitle, message, comboboxLabel, choiceDataSource, dataSourceDisplayMember, dataSourceValueMember)
    {
      // Kept so subclasses can index the same list the combo box is bound to.
      this.m_dataSource = choiceDataSource;
    }

    /// <summary>
    /// Will return a formatted string representing the Low or High extents in XYZ 
    /// of the DTM at the given index.
    /// </summary>
    /// <param name="index"></param>
    /// <param name="range"></param>
    /// <returns></returns>
    abstract public string GetRangeForIndex(int index, DtmIndexRange range);
  }
}
