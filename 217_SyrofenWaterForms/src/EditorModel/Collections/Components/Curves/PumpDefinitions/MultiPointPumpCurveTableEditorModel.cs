/*
 * Backs the editable discharge–head table of a multi-point pump curve. Field definitions for
 * discharge (flow formatter) and head (characteristic head formatter) are built first, then
 * columns are bound to them by name. GraphModel builds a pump definition graph for a given id and
 * returns it only when its computation succeeds. ApplySort rebuilds the collection from the
 * element ids it is handed, and GetFieldToSort names discharge as the field to sort by.
 */
#region

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions;

#endregion

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.Curves.PumpDefinitions
{
    public class MultiPointPumpCurveTableEditorModel : SelectableCollectionElementTableEditorModelBase
    {
        public MultiPointPumpCurveTableEditorModel
            (ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        /// <summary>
        /// Returns null when Compute reports failure, so callers must check the result before
        /// drawing it.
        /// </summary>
        public IGraphModel GraphModel(int id, Syrofen.Domain.ISupportElementManager manager, NumericPresentationManager npm, bool supportsEfficiency)
        {
            PumpDefinitionGraphModel pdgm = new PumpDefinitionGraphModel(manager, NumericPresentationManager, supportsEfficiency);

            if (pdgm.Compute(id, CollectionFieldListManager))
            {
                return pdgm;
            }

            return null;
        }

        #region EditorModelBase

        public override bool AllowNew => true;
        public override bool AllowEdit => true;
        public override bool AllowRemove => true;
        #endregion

        #region TableEditorModel
        public override bool SupportsSorting => false;
        public override bool SupportsColumnLabelEditing => false;
        #endregion

        #region EditorModelBase

        protected override void InitializeFieldDefinitions()
        {
            IEditField iedit = null;

            iedit = (IEditField)CollectionFieldListManager.Field("PumpCurve_Discharge");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, iedit, iedit.Name, iedit.DefaultValue,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]));

            iedit = (IEditField)CollectionFieldListManager.Field("PumpCurve_Head");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, iedit, iedit.Name, iedit.DefaultValue,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CharacteristicHead)]));
        }

        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PumpCurve_Discharge"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PumpCurve_Head"), 15));
        }
        /// <summary>
        /// Captures every discharge and head value before Clear, because clearing the manager
        /// discards the rows they are read from.
        /// </summary>
        protected override ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager, HmIDCollection ahmidcollection)
        {
            System.Collections.IList sortedvalues = new System.Collections.ArrayList(ahmidcollection.Count);
            System.Collections.IList heads = new System.Collections.ArrayList(ahmidcollection.Count);
            IEditField ieditFlow = (IEditField)acollectionmanager.Field("PumpCurve_Discharge");
            IEditField ieditHead = (IEditField)acollectionmanager.Field("PumpCurve_Head");

            // Values are read in the order of ahmidcollection; with ids [7, 3, 5], index 0 holds
            // element 7's discharge and head, index 1 element 3's and index 2 element 5's.
            for (int i = 0; i < ahmidcollection.Count; ++i)
            {
                sortedvalues.Add(ieditFlow.GetValue(ahmidcollection[i]));
                heads.Add(ieditHead.GetValue(ahmidcollection[i]));
            }

            acollectionmanager.Clear();

            // One row is added per captured pair and SetValue is called with i, so the rebuilt
            // collection follows the id order it was handed and ends with ahmidcollection.Count
            // rows.
            for (int i = 0; i < ahmidcollection.Count; ++i)
            {
                acollectionmanager.Add();
                ieditFlow.SetValue(i, sortedvalues[i]);
                ieditHead.SetValue(i, heads[i]);
            }

            return acollectionmanager;
        }

        /// <summary>
        /// Reports discharge as the field the sort is keyed on.
        /// </summary>
        protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
        {
            return acollectionmanager.Field("PumpCurve_Discharge");
        }
        #endregion
    }
}
