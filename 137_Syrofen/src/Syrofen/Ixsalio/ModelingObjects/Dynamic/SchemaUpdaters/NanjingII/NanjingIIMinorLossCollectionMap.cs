/*
 * Converts a pressure pipe's minor loss collection, where each row holds a label, a headloss
 * coefficient and a quantity, into rows of minor loss coefficient id and quantity. Each distinct
 * label becomes one minor loss coefficient support element, created when first met and reused
 * through _MinorLossLabelToID for later rows and pipes. SetDomainDataSet must be called before
 * SetCollection, which uses the manager and fields it resolves. Pipes with an empty collection get
 * Physical_SpecifyLocalMinorLoss set to true, others false.
 */
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.NanjingII
{
    /// <summary>
    /// I'm pretty sure this will copy into the new ResistanceCoefficient support element type.
    /// </summary>
    public class NanjingIIMinorLossCollectionMap : DynamicAlternatorCollectionFieldMap
    {
        IEditField _SupportElementLabelField;
        IEditField _SupportElementCoeffField;
        IEditField _MinorLossIDField;
        IEditField _QuantityField;
        IAlternativeField _SpecifyLocalMinorLossField;
        /// <summary>
        /// Label to support element id cache, matched by label only: rows ("Bend", 0.3) then
        /// ("Bend", 0.5) both get the id of one element whose coefficient is 0.3.
        /// </summary>
        Dictionary<string, int> _MinorLossLabelToID = new Dictionary<string, int>();
        IDomainDataSet _DataSet;
        ICollectionFieldListManager _SourceCollection;
        ICollectionFieldListManager _ToCollection;
        ISupportElementManager _MinorLossCoefficientManager;

        public NanjingIIMinorLossCollectionMap(string sourceField, string field)
            : base(sourceField, field)
        {
        }
        public void SetDomainDataSet(IDomainDataSet dataSet)
        {
            _DataSet = dataSet;
            _MinorLossCoefficientManager = _DataSet.SupportElementManager((int)SupportElementType.MinorLossCoefficientElementManager);
            _SupportElementLabelField = (IEditField)_MinorLossCoefficientManager.ModelingElementField("Label");
            _SupportElementCoeffField = (IEditField)_MinorLossCoefficientManager.SupportElementField("HmiMinorLossCoefficient");
            _SpecifyLocalMinorLossField = (IAlternativeField)_DataSet.FieldManager.AlternativeField("Physical_SpecifyLocalMinorLoss", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PressurePipeElementManager, 0);
        }
        public override void SetCollection(ICollectionFieldListManager fromCollection, IField collectionField, int toElementID)
        {
            _SourceCollection = fromCollection;
            int count = _SourceCollection.Count;
            // Aligns the specify-local field's active alternative with the collection field's, so
            // both writes below land in the same alternative.
            _SpecifyLocalMinorLossField.ActiveAlternativeID = ((IAlternativeField)collectionField).ActiveAlternativeID;
            if (count > 0)
            {
                // The target collection is read from the element, filled, then written back to
                // that element.
                _ToCollection = (ICollectionFieldListManager)collectionField.GetValue(toElementID);
  
                // The two target field handles come from this element's target collection, so they
                // are resolved again for each element before any row is written.
                InitializeFields();
                SetCollectionData(count);
             
                ((IEditField)collectionField).SetValue(toElementID, _ToCollection);
                ((IEditField)_SpecifyLocalMinorLossField).SetValue(toElementID, false);
            }
            else
            {
                ((IEditField)_SpecifyLocalMinorLossField).SetValue(toElementID, true);
            }
        }
        private void SetCollectionData(int count)
        {
            // The cast to InMemoryCollectionFieldListManagerBase throws InvalidCastException for
            // any other source implementation; the casts on row values throw for DBNull or values
            // of another type.
            System.Data.DataTable sourceTable =((Domain.ModelingObjects.InMemoryCollectionFieldListManagerBase)_SourceCollection).DataTable;

            for (int i = 0; i < count; i++)
            {
                System.Data.DataRow row = sourceTable.Rows[i];
                string loss = (string)row["MinorLossCollection_MinorLoss"];
                double coefficient = (double)row["MinorLossCollection_HeadlossCoefficient"];
                int quantity = (int) row["MinorLossCollection_Quantity"];
                int coefficientId = GetMinorLossID(loss, coefficient);

                // Values are written at index i right after Add, so they line up with the new rows
                // when the target collection starts empty.
                _ToCollection.Add();
                //set the field value directly since the field block is set to count+1 (Negating the need for the field to resize
                _MinorLossIDField.SetValue(i, coefficientId);
                _QuantityField.SetValue(i, quantity);
            }
        }
        private int GetMinorLossID(string label, double coefficient)
        {
            if (_MinorLossLabelToID.ContainsKey(label))
            {
                return _MinorLossLabelToID[label];
            }
            else
            {
                return CreateNewMinorLoss(label, coefficient);
            }
        }
        /// <summary>
        /// Adds a support element, sets its label and coefficient, and caches the new id so later
        /// rows with the same label reuse it.
        /// </summary>
        private int CreateNewMinorLoss(string label, double coefficient)
        {
            int newID = _MinorLossCoefficientManager.Add();
            _SupportElementLabelField.SetValue(newID, label);
            _SupportElementCoeffField.SetValue(newID, coefficient);
            _MinorLossLabelToID.Add(label, newID);
            return newID;
        }

        private void InitializeFields()
        {
            _MinorLossIDField = (IEditField)_ToCollection.Field("MinorLossCoefficientCollection_MinorLossCoefficientID");
            _QuantityField = (IEditField)_ToCollection.Field("MinorLossCoefficientCollection_Quantity");
        }
    }
}
