/*
 * Lets the user choose scenarios and also pick an analysis type from an extra option list, with
 * the choice held as an int. The constructor records the caller's type as both the default and the
 * current choice. The base class reads the default through DefaultCustomOptionValue and the list
 * entries through GetCustomOptions, which pairs translated labels with the int values of three
 * enum members.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Application.Tools.Analysis
{
  public class CriticalStormSummaryScenarioChooserFormModel : ScenarioChooserFormModel
  {
    #region Properties

    /// <summary>
    /// Set once in the constructor and returned by DefaultCustomOptionValue.
    /// </summary>
    int DefaultRENDATIAAnalysisType { get; }

    #endregion

    #region Constructors and Initialization

    public CriticalStormSummaryScenarioChooserFormModel(IApplicationModel applicationModel, bool checkScenarioState, TreeExpandedStateManager treeExpandedStateManager, TreeExpandedStateManager treeCheckStateManager, int rendatiaAnalysisType)
      : base(applicationModel, checkScenarioState, treeExpandedStateManager, treeCheckStateManager)
    {
      DefaultRENDATIAAnalysisType = rendatiaAnalysisType;
      // The current choice starts at the same value as the default, so the form opens with the
      // caller's type selected.
      CustomOptionValue = rendatiaAnalysisType;
    }

    #endregion

    #region ScenarioChooserFormModel Members

    public override bool ShowCustomOption
    {
      get { return true; }
    }

    protected override object DefaultCustomOptionValue()
    {
      return DefaultRENDATIAAnalysisType;
    }

    protected override System.Collections.IList GetCustomOptions()
    {
      // The values stored here are the integer casts of RENDATIAAnalysisType, which matches the int
      // type of DefaultRENDATIAAnalysisType.
      IList analysisOptions = new ArrayList();
      // Labels are looked up by key in the current text manager and marked as already translated;
      // the entries appear in the order maximum, mean, median.
      analysisOptions.Add(new DictionaryEntryEx(TextManager.Current["hglanalysistype_maximum"], (int)Syrofen.StormSewerProduct.Support.Tools.Analysis.RENDATIAAnalysisType.MaxRENDATIA, DictionaryEntryExStringType.HasBeenTranslated));
      analysisOptions.Add(new DictionaryEntryEx(TextManager.Current["hglanalysistype_mean"], (int)Syrofen.StormSewerProduct.Support.Tools.Analysis.RENDATIAAnalysisType.MeanRENDATIA, DictionaryEntryExStringType.HasBeenTranslated));
      analysisOptions.Add(new DictionaryEntryEx(TextManager.Current["hglanalysistype_median"], (int)Syrofen.StormSewerProduct.Support.Tools.Analysis.RENDATIAAnalysisType.MedianRENDATIA, DictionaryEntryExStringType.HasBeenTranslated));

      return analysisOptions;
    }

    #endregion
  }
}
