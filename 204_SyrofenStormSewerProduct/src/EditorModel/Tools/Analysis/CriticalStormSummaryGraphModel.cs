/*
 * Gives a graph model a fixed display label. The constructor hands the numeric presentation
 * manager to GraphModelBase and keeps the label, and the ILabeled Label property returns it
 * unchanged.
 */
#region Using Directives


using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Mapping;
using Syrofen.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;

#endregion

namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis
{
	// ==================================================================================================
	/// <summary>
	/// This class is used by the Critical Summary Graph. 
	/// </summary>
	// ==================================================================================================
	public class CriticalStormSummaryGraphModel : GraphModelBase, ICriticalStormGraphModel, IGraphModel, ILabeled

	{
		/// <summary>
		/// Set only in the constructor, so Label returns exactly what the caller passed, including
		/// null or an empty string.
		/// </summary>
		private readonly string m_strLabel;

        public CriticalStormSummaryGraphModel(NumericPresentationManager npm, string label)
        : base(npm)
        {
			m_strLabel = label;
        }

		#region ILabeled Members
		public string Label
		{
			get{return m_strLabel;}
		}
		#endregion ILabeled Members
	}


}
