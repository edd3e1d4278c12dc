using Syrofen.Support.Support;
namespace Syrofen.StormSewerProduct.Application.EditorModel.Tools.Analysis
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Framework.Application;
    using Support.Actions;
    using Support.Tools.Analysis;

    public class CriticalStormSummaryGraphFormModel : SyrofenFormModel
    {
        #region Constructors

        /// <summary>
        /// Holds the graph models for one node; the window title depends on whether the analysis is
        /// RENDATIA or flow.
        /// </summary>
        public CriticalStormSummaryGraphFormModel(IApplicationModel applicationModel, List<ICriticalStormGraphModel> graphModels, string nodeLabel, CriticalStormSummaryOptionsElement options)
            : base("CriticalStormGraphFormModel", applicationModel)
        {
            GraphModels = graphModels;
            NodeLabel = nodeLabel;
            Options = options;
        }
        #endregion

        public List<ICriticalStormGraphModel> GraphModels { get; private set; }

        public override string Label
        {
            get
            {
                // Any analysis type other than RENDATIA gets the flow title.
                if (Options.CSAAnalysisType == CSAAnalysisType.RENDATIA)
                {
                    return TextManager.Current["CriticalStormGraphTitle", NodeLabel];
                }
                else
                {
                    return TextManager.Current["CriticalStormFlowGraphTitle", NodeLabel];
                }
            }
        }

        private string NodeLabel { get; set; }
        private CriticalStormSummaryOptionsElement Options { get; set; }

    }
}
