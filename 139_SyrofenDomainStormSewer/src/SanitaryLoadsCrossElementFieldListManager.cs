/*
 * Manages the rows of a sanitary-load list that spans elements, and ties each row to its
 * hydrograph curve. When a row is deleted, its hydrograph curve points are cleared first if that
 * row's LoadDefinition is the hydrograph type, and only then is the base delete run. The field
 * factory overrides hand out special field objects. These are a collection field for the curve, a
 * count field and an enumerated LoadDefinition field. The curve and count fields are built from
 * the ElementID, ItemID and HydrographIndex fields together with the element type id given at
 * construction.
 */
using System;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
    public class SanitaryLoadsCrossElementFieldListManager
        : GenericAlternativeCrossElementFieldListManager
    {
        public SanitaryLoadsCrossElementFieldListManager(IDomainDataSet domainDataSet, IFieldType collectionFieldType
                                                       , IFieldType hmIDFieldType
                                                       , ICrossElementFieldListManagerDataBroker dataBroker, int elementTypeID)
            : base(domainDataSet, collectionFieldType, hmIDFieldType, dataBroker)
        {
            // Stored only so that the hydrograph collection and count fields built in NewField
            // receive it.
            m_intElementTypeID = elementTypeID;
        }

        public override void Delete(Int32 index)
        {
            // The curve is cleared while the row still exists, because DeleteHydrographFor reads
            // the LoadDefinition and curve at this same index.
            DeleteHydrographFor(index);

            base.Delete(index);
        }

        public override void Delete(HmIDCollection indices)
        {
            // Each listed row is cleared before the single batch delete. An empty collection skips
            // the loop and goes straight to the base call.
            for (int i = 0; i < indices.Count; i++)
            {
                DeleteHydrographFor(indices[i]);
            }

            base.Delete(indices);
        }

        /// <summary>
        /// Does nothing unless the row's LoadDefinition equals SanitaryHydrographType. Other load
        /// definitions keep no curve to clear.
        /// </summary>
        protected void DeleteHydrographFor(int index)
        {
            IField loadDefinitionField = Field("LoadDefinition");

            // delete the curve if the definition is vs+hydrograph
            if ((LoadDefinitionEnum)loadDefinitionField.GetValue(index) == LoadDefinitionEnum.SanitaryHydrographType)
            {
                IEditField shhc = (IEditField)Field("SanitaryInflowHydrographCurve");
                ICollectionFieldListManager hydCurves = (ICollectionFieldListManager)shhc.GetValue(index);

                // Deleting from the last point to the first keeps the remaining indices valid. For
                // example, with a count of 3 it deletes 2, then 1, then 0.
                for (int j = hydCurves.Count - 1; j >= 0; j--)
                {
                    hydCurves.Delete(j);
                }

                // The emptied collection is written back through the edit field so the row stores
                // a curve with no points.
                shhc.SetValue(index, hydCurves);
            }
        }

        protected override IFieldType FieldType(string name)
        {
            // Only these two exact names get hydrograph field types. Every other name is resolved
            // by the base class.
            switch (name)
            {
                case "SanitaryInflowHydrographCurve":
                    return new SanitaryHydrographCrossElementFieldType("SanitaryInflowHydrographCurve", FieldDataType.Collection);

                case "SanitaryInflowHydrographCurveCount":
                    return new SanitaryHydrographCrossElementFieldType("SanitaryInflowHydrographCurveCount", FieldDataType.Integer);

                default:
                    return base.FieldType(name);
            }
        }

        protected override IField NewField(IFieldType fieldType)
        {
            // Any field whose data type is Collection becomes a hydrograph collection field,
            // whatever its name.
            if (fieldType.FieldDataType() == FieldDataType.Collection)
            {
                return new SanitaryHydrographCrossElementCollectionField(DomainDataSet
                                                               , Field("ElementID")
                                                               , Field("ItemID")
                                                               , Field("SanitaryHydrographType_HydrographIndex")
                                                               , ElementTypeID);
            }

            // Integer fields with any other name fall through to the base factory.
            if ((fieldType.FieldDataType() == FieldDataType.Integer) &&
                fieldType.Name == "SanitaryInflowHydrographCurveCount")
            {
                return new SanitaryHydrographCrossElementCountField(DomainDataSet
                                                              , Field("ElementID")
                                                              , Field("ItemID")
                                                              , Field("SanitaryHydrographType_HydrographIndex")
                                                              , ElementTypeID);
            }
            // Every Enumerated field gets the LoadDefinition field type, which is also given this
            // manager and the data broker.
            if (fieldType.FieldDataType() == FieldDataType.Enumerated) // LoadDefinition
            {
                return new LoadDefinitionCrossElementEnumeratedField(DomainDataSet, fieldType
                                                                   , CrossElementFieldListManagerDataBroker, this);
            }
            return base.NewField(fieldType);
        }

        private int ElementTypeID
        { get { return m_intElementTypeID; } }

        private int m_intElementTypeID;
    }
}
