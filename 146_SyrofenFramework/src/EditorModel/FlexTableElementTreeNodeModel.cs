/*
 * Tree node for a single configurable table. The node's label starts as the element's label and is
 * stored once at construction. For a predefined table the node works out a localized report name
 * instead. The node also reports its domain element type and whether any fields are selected.
 */
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Support;


namespace Syrofen.Framework.EditorModel
{
    public class FlexTableElementTreeNodeModel : FlexTableManagerTreeNodeModelBase, IEditLabeled, IDomainElementTypeIdentifiable
    {
        #region Constructors

        public FlexTableElementTreeNodeModel(int atype, object aidentifier, FlexTableManager flexTableManager,
            IElementListManagerElement flexTableManagerElement, ITreeNodeModel parentTreeNodeModel, bool isPipeNodeFlexTable, bool isNodeConnectedPipeFlexTable)
            : base(atype, aidentifier, flexTableManagerElement.Label, 
                  flexTableManager, flexTableManagerElement, parentTreeNodeModel, isPipeNodeFlexTable, isNodeConnectedPipeFlexTable)
		{
		}

		#endregion

		#region Properties

		#region Public Properties

		public string Label
		{
			get
			{
                // The localized name is used only when the manager is predefined and the element's
                // FlexTableID equals its table type. Every other case falls back to the label
                // stored at construction.
                if (this.FlexTableManager.IsPredefined )
                {
                    int reportType = ((FlexTableManagerElement)FlexTableManagerElement).GetTableType();

                    if (((FlexTableManagerElement)FlexTableManagerElement).FlexTableID == reportType)
                    {
                        string domainName = StandardDomainElementTypeName.GetStandardDomainElementTypeName(reportType);

                        string newLabel = TextManager.Current[
                            "PredefinedFlexTableReport", TextManager.Current[domainName]];

                        // The getter has a side effect: it writes the localized name into an
                        // element whose label is null or empty. A label that is already set on the
                        // element is kept, but the localized name is still what gets returned.
                        if (FlexTableManagerElement.Label == null || (FlexTableManagerElement.Label != null && FlexTableManagerElement.Label.Length == 0))
                        {
                            FlexTableManagerElement.Label = newLabel;
                        }

                        return newLabel;
                    }
                }

				return base.Label;
			}
			set
			{
				// This changes only the node's stored label, not the element's. The predefined
				// branch of the getter ignores it.
				SetLabel(value);
			}
		}

		#endregion

		public bool IsConfigured
		{
			get
			{
                // A table counts as configured once at least one field is selected; with zero
                // selected fields this is false.
                return ((FlexTableManagerElement)FlexTableManagerElement).GetSelectedFields().Count > 0;
			}
		}

		#endregion
	}
}
