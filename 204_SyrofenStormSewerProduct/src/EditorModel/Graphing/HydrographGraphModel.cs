/*
 * Builds the graph model for hydrographs on top of the storm sewer base model. It wraps the base
 * time field and builds default field collections for each element type. Defaults come from a
 * HydrographDefaultsManager, whose missing entries are filled in first. They are then matched
 * against the element type IDs known to the application model. Each field type string decides
 * whether the element manager supplies a result field or a domain element field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Calculations;
using Syrofen.Framework;
using Syrofen.Domain.DataExchange;
using Syrofen.StormSewerProduct.Support.Application.Graphing;
using Syrofen.Calculations.Zendadex.Domain;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.StormSewerProduct.EditorModel.Graphing
{
    public class HydrographGraphModel : StormSewerProductGraphModel
    {
        public HydrographGraphModel(IDomainApplicationModel domainApplicationModel, IDomainDataSet domainDataSet, GraphElement graphElement, NumericPresentationManager numericPresentationManager)
            : base(domainApplicationModel, domainDataSet, graphElement, numericPresentationManager)
        {}

        /// <summary>
        /// Takes the base class's time field for the active engine and wraps it in a
        /// HydrographTimeUnitizedField bound to this data set.
        /// </summary>
        protected override IResultTimeVariantField NewTimeField(string activeEngineName)
        {
            return new HydrographTimeUnitizedField(DomainDataSet, base.NewTimeField(activeEngineName));
        }

        protected override IDictionary GetDefaultElementTypeIdFieldCollectionMap()
        {
            IDictionary elementTypeIdFieldsMap = new Hashtable();

            GraphDefaultsManager graphDefaultsManager = new HydrographDefaultsManager();
            // Filling in missing defaults comes first, so the map read next holds the completed
            // defaults.
            graphDefaultsManager.FillInAnyMissingDefaults();
            IDictionary defaultsMap = graphDefaultsManager.ElementTypeToFieldNamesMap;
            HmIDCollection elementTypeIDs = DomainApplicationModel.DomainElementTypeIds;
            for(HmIDCollection.IHmIDCollectionEnumerator enizerator = elementTypeIDs.GetEnumerator(); enizerator.MoveNext();)
            {
                int elementTypeID = enizerator.Current;
                // Each entry holds two parallel lists: field names at index 0 and field types at
                // index 1. Element types with no entry are skipped and get no key in the result.
                ArrayList fieldStringsAndTypeArrays = (ArrayList)defaultsMap[elementTypeID];
                if(fieldStringsAndTypeArrays != null)
                {
                    ArrayList fieldStrings = (ArrayList)fieldStringsAndTypeArrays[0];
                    ArrayList fieldTypes = (ArrayList)fieldStringsAndTypeArrays[1];

                    IDomainElementManager elementManager = DomainDataSet.DomainElementManager(elementTypeID);

                    FieldCollection fields = new FieldCollection();
                    for(int i = 0; i < fieldStrings.Count; i++)
                    {
                        string fieldType = (string)fieldTypes[i];
                        // Lower-casing makes the suffix test case-insensitive, so "FlowResults"
                        // counts as a result field. The field itself is still requested with the
                        // original string.
                        fieldType = fieldType.ToLower(System.Globalization.CultureInfo.InvariantCulture);
                        if(fieldType.EndsWith("results") || fieldType.EndsWith("statistics"))
                        {
                            fields.Add(elementManager.ResultField((string)fieldStrings[i], (string)fieldTypes[i]));
                        }
                        else
                        {
                            fields.Add(elementManager.DomainElementField((string)fieldStrings[i], (string)fieldTypes[i]));
                        }
                    }

                    // Hashtable.Add throws if the same element type ID is added twice.
                    elementTypeIdFieldsMap.Add(elementTypeID, fields);
                }
            }
            return elementTypeIdFieldsMap;
        }
    }
}
