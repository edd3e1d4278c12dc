/*
 * Configures the SWMM summary table for storage nodes: it names the table and its primary element
 * type for the base class, accepts ponds and storage nodes, and adds storage statistics result
 * fields.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;


namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
{
    /// <summary>
	/// Editor model class for storage node summary tables
	/// </summary>
    public class SwmmStorageNodeSummaryTableEditorModel : SwmmElementSummaryTableEditorModelBase
	{
		/// <summary>
		/// Storage node summary table editor model constructor
		/// </summary>
		/// <param name="manager">domain element manager</param>
		/// <param name="npm">numeric presentation manager</param>
        /// <param name="channel">domain element event channel</param>
		/// <param name="aundoManager">the undo manager</param>
		/// <param name="project">domain project</param>
        public SwmmStorageNodeSummaryTableEditorModel(IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel,UndoManager aundoManager, IDomainProject project)
			: base("StorageEditorModel",DomainElementType.PondElementManager,manager,npm, channel,aundoManager, project)
		{

		}

        /// <summary>
        /// A new array is built on each read.
        /// </summary>
        protected override DomainElementType[] SupportedElementTypes
        {
            // Both ponds and storage nodes are accepted, although the constructor passes only
            // PondElementManager to the base class.
            get { return new DomainElementType[] { DomainElementType.PondElementManager, DomainElementType.StorageNode }; }
        }

        /// <summary>
        /// The order of these calls is the order in which the fields are added; each field name is
        /// paired with the result group that forms its prefix.
        /// </summary>
        protected override void AddElementSpecificFieldDefinitions()
        {
            AddUnitizedResultFieldDefinition("StorageUnitStats_AverageVolume", "StorageUnitStats");
            AddUnitizedResultFieldDefinition("StorageUnitStats_AveragePercentFull", "StorageUnitStats");
            AddUnitizedResultFieldDefinition("StorageUnitStats_EvaporationLossFraction", "StorageUnitStats");
            AddUnitizedResultFieldDefinition("StorageUnitStats_ExfiltrationLossFraction", "StorageUnitStats");
            AddUnitizedResultFieldDefinition("StandardStorageNodeStatistics_MaximumStorage", "StandardStorageNodeStatistics");
            AddUnitizedResultFieldDefinition("StorageUnitStats_MaximumPercentFull", "StorageUnitStats");
            AddUnitizedResultFieldDefinition("StandardStorageNodeStatistics_TimeToMaximumStorage", "StandardStorageNodeStatistics");
            // Maximum outflow comes from the general node statistics group, not from a
            // storage-specific group.
            AddUnitizedResultFieldDefinition("StandardNodeStatistics_MaximumOutflow", "StandardNodeStatistics");
        }
	}
}
