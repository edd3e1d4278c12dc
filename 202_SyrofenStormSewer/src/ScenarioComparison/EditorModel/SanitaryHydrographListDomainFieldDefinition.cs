/*
 * Field definition for one scenario's sanitary hydrograph column whose per-row count comes from
 * the load collection rather than the hydrograph collection itself. It keeps the load collection
 * field and the parent element ID. For a row index, it follows that load's hydrograph index to the
 * hydrograph's own count field.
 */
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.ScenarioComparison.EditorModel;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewer.ScenarioComparison.EditorModel
{
    /// <summary>
    /// Field definition used to define how the hydrograph collection propagate through the 
    /// scenario comparison.
    /// </summary>
    public class SanitaryHydrographListDomainFieldDefinition : ScenarioComparisonCollectionDomainFieldDefinition    
    {
        #region Private Fields (2) 

        /// <summary>
        /// Load collection field of the same alternative. It must implement
        /// ISanitaryLoadsCollectionField, because CollectionCountAt casts it to that interface.
        /// </summary>
        private IField inflowListField;
        private int parentElementID;

        #endregion Private Fields 

        #region Properties (2) 

        private IField InflowListField
        {
            get { return inflowListField; }
        }

        private int ParentElementID
        {
            get { return parentElementID; }
        }

        #endregion Properties 

        #region Public Methods (1) 

        /// <summary>
        /// Example: with three loads, index 5 returns 0. If load 1 has hydrograph index 2, the
        /// count is read from the count field for hydrograph 2. A negative hydrograph index means
        /// no hydrograph is attached to that load, so the method returns 0.
        /// </summary>
        public override int CollectionCountAt(int aintIndex)
        {
            ICollectionFieldListManager inflowList = (ICollectionFieldListManager) inflowListField.GetValue(this.ParentElementID);
            if (inflowList.Count > aintIndex)
            {
                IField rainfallEventIndexField = inflowList.Field("SanitaryHydrographType_HydrographIndex");
                int sanitaryHydrographIndex = (int)rainfallEventIndexField.GetValue(aintIndex);
                if (sanitaryHydrographIndex < 0)
                    return 0;

                // The count field is resolved per element and per hydrograph index, then read for
                // the parent element.
                IField sanFieldCountField = ((ISanitaryLoadsCollectionField)this.inflowListField).GetHydrographCountFieldFor(this.ParentElementID, sanitaryHydrographIndex);
                return (int)sanFieldCountField.GetValue(this.ParentElementID);

            }
            return 0;
        }

        #endregion Public Methods 

        #region Constructors (1) 

        public SanitaryHydrographListDomainFieldDefinition(IElementEditorModel editorModel, IField collectionField, IField countField, NumericPresentationManager npm, IField inflowListField, int parentElementID)
			: base(editorModel, collectionField, countField, npm)
        {
            this.inflowListField = inflowListField;
            this.parentElementID = parentElementID;
        }

        #endregion Constructors 
    }
}
