/*
 * Produces, for each conduit, the display label of its chosen catalog pipe size. If no label can
 * be found, it produces the localized not-applicable text instead: when the conduit is not a
 * catalog conduit, has an undefined or irregular closed shape, has no catalog pipe, or has no
 * matching size. Values always come from the Physical alternative of the scenario being queried.
 * GetValues with no ids gets the conduit element ids from the result data connection and runs the
 * bulk path, which reads the conduit columns once and builds an in-memory lookup of every catalog
 * pipe's class sizes. GetValueImpl answers for a single element, using per-field lookups and a
 * filtered query.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.StormSewer
{
    /////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Provides display of the Catalog Pipe Size
    /// </summary>
    /////////////////////////////////////////////////////////////////////////////
    public class ConduitCatalogPipeSizeDisplayField : ResultNonTimeVariantFieldBase
    {
        /// <summary>
        /// Holds the localized not-applicable text once the NotApplicable property has looked it
        /// up.
        /// </summary>
        private string m_notApplicable;

        public ConduitCatalogPipeSizeDisplayField(IDomainDataSet domainDataSet,
                                                  IFieldType fieldType,
                                                  IScenarioManager scenarioManager,
                                                  INumericalEngineType numericalEngineType,
                                                  IResultRecordType resultRecordType,
                                                  IResultRecordDataBroker resultRecordDataBroker)
        : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker) { }

        /// <summary>
        /// Always true, so the field reports results in every scenario even without a computed run.
        /// Its values are read from physical input fields, not from engine output.
        /// </summary>
        public override bool HasResults(int scenarioId)
        {
            return true;
        }

        public override bool IsActive(int scenarioId)
        {
            return true;
        }

        public override IDictionary GetValues()
        {
            // The active scenario is read at call time, so the values follow whichever scenario is
            // active when they are requested.
            IScenario scenario = DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;

            // All conduits (the sewers) are covered, looked up through the result data
            // connection.
            return GetValuesImpl(new HmIDCollection(new int[] { (int)DomainElementType.ConduitElementManager }), scenario.Id);
        }

        public override IDictionary GetValues(HmIDCollection ids)
        {
            IScenario scenario = DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;

            // Passes the active scenario's ActiveTimeStep, although the bulk path never reads the
            // time step.
            return GetValuesForElementIDsImpl(ids, scenario.Id, scenario.ActiveTimeStep);
        }

        protected override object GetValueImpl(int elementID, int scenarioID)
        {
            // An element id of 0 returns the not-applicable text straight away, with no field
            // lookups.
            if (elementID == 0)
            {
                return NotApplicable;
            }

            IScenario scenario = DomainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
            int alternativeId = scenario.AlternativeID("Physical");
            var conduitType = (ConduitTypeEnum)DomainDataSet.FieldManager.AlternativeField("ConduitType", "Physical", "Conduit", alternativeId).GetValue(elementID);
            // Only catalog conduits carry a catalog pipe size. Any other conduit type stops here.
            if (conduitType != ConduitTypeEnum.CatalogConduit)
            {
                return NotApplicable;
            }

            var shape = (ConduitShapeEnum)DomainDataSet.FieldManager.AlternativeField("ConduitShape", "Physical", "Conduit", alternativeId).GetValue(elementID);
            // Undefined and irregular closed section shapes are excluded, even for catalog
            // conduits.
            if (shape == ConduitShapeEnum.Undefined || shape == ConduitShapeEnum.IrregularClosedSectionType)
            {
                return NotApplicable;
            }

            // The catalog pipe id is read through a ReferenceField wrapper, and a value of 0 is
            // treated as no catalog pipe assigned.
            var catalogPipeReferenceField = new ReferenceField(DomainDataSet.FieldManager.AlternativeField("CatalogPipeType_CatalogPipeID", "Physical", "Conduit", alternativeId));

            int catalogPipeId = (int)catalogPipeReferenceField.GetValue(elementID);
            if (catalogPipeId == 0)
            {
                return NotApplicable;
            }

            var catalogPipeSizeField = DomainDataSet.FieldManager.AlternativeField("CatalogPipeType_CatalogPipeSize", "Physical", "Conduit", alternativeId);
            // The stored size is not the label itself. It is a key compared with
            // ClassSizeCollection_Guid below, and a null or empty value means no size can be
            // resolved.
            string size = (string)catalogPipeSizeField.GetValue(elementID);
            if (String.IsNullOrEmpty(size))
            {
                return NotApplicable;
            }

            // Gets the class size collection that belongs to this catalog pipe. It then filters
            // those rows down to the ones whose guid equals the stored size.
            var catalogPipeClassSizeFieldManager = (ICollectionFieldListManager)DomainDataSet.FieldManager.SupportElementField("ClassSizeCollection", "CatalogConduit").GetValue(catalogPipeId);
            var sizeGuidField = catalogPipeClassSizeFieldManager.Field("ClassSizeCollection_Guid");
            var sizeLabelField = catalogPipeClassSizeFieldManager.Field("ClassSizeCollection_Label");
            FilterContextCollection filters = new FilterContextCollection();
            filters.Add(sizeGuidField, ComparisonOperator.EqualTo, size);

            using (var ids = ((ISelectableManager)catalogPipeClassSizeFieldManager).SelectElementIDs(new SortContextCollection(), filters))
            {
                // A label is returned only when exactly one row matches. Zero matches, or several,
                // fall through to not-applicable. The using block disposes the selected id
                // collection.
                if (ids.Count == 1)
                {
                    return (string)sizeLabelField.GetValue(ids[0]);
                }
            }

            return NotApplicable;
        }

        protected override IDictionary GetValuesImpl(HmIDCollection domainElementTypeIDs, int scenarioID)
        {
            // Expands the domain element type ids into element ids through the result data
            // connection. The time step of 0 passed on is never read by the bulk path.
            HmIDCollection idCollection = ((ResultDataConnectionBase)ResultDataConnection).ElementIDs(domainElementTypeIDs);

            return GetValuesForElementIDsImpl(idCollection, scenarioID, 0);
        }

        protected override IDictionary GetValuesForElementIDsImpl(HmIDCollection ids, int scenarioID, int timeStep)
        {
            // The timer covers the whole bulk call. The finally block logs the id count and
            // elapsed time even when an exception escapes.
            HmCodeTimer timer = new HmCodeTimer();

            timer.Start();

            try
            {
                // It's easier to work with the alternative field classes directly compared to going through the DomainDataSet.FieldManager.AlternativeField classes.
                IScenario scenario = DomainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
                int alternativeId = scenario.AlternativeID("Physical");
                IAlternative alternative = DomainDataSet.AlternativeManager("Physical").Element(alternativeId) as IAlternative;

                // A single data reader supplies the four conduit columns as dictionaries keyed by
                // element id. It is disposed when the using block ends.
                using (var dataReader = alternative.AlternativeRecord(3).GetDataReader("ConduitType",
                                                                                       "ConduitShape",
                                                                                       "CatalogPipeType_CatalogPipeSize",
                                                                                       "CatalogPipeType_CatalogPipeID"))
                {
                    IDictionary conduitTypes = dataReader.GetValues("ConduitType");
                    IDictionary conduitShapes = dataReader.GetValues("ConduitShape");
                    IDictionary catalogPipeIds = dataReader.GetValues("CatalogPipeType_CatalogPipeID");
                    IDictionary catalogPipeSizes = dataReader.GetValues("CatalogPipeType_CatalogPipeSize");

                    ISupportElementManager catalogPipeSupportElementManager = DomainDataSet.SupportElementManager("CatalogConduit");

                    // Loads the class size rows of every catalog pipe into one unsorted,
                    // unfiltered cross-element list. This lets each conduit be resolved from
                    // memory instead of with a query per conduit.
                    ICrossElementFieldListManager catalogPipeClassSizeFieldManager = catalogPipeSupportElementManager.CrossElementFieldListManager("ClassSizeCollection",
                                                                                                                                                    new SortContextCollection(),
                                                                                                                                                    new FilterContextCollection());
                    var sizeGuidField = catalogPipeClassSizeFieldManager.Field("ClassSizeCollection_Guid");
                    var sizeLabelField = catalogPipeClassSizeFieldManager.Field("ClassSizeCollection_Label");
                    var supportElementIdField = catalogPipeClassSizeFieldManager.Field("ElementID");
                    IDictionary<int, IDictionary<string, string>> catalogPipeClassSizes = new Dictionary<int, IDictionary<string, string>>(catalogPipeClassSizeFieldManager.Count);

                    // Rows are read by index until the ElementID value comes back as DBNull, which
                    // ends the loop. Count is used only as the dictionary's starting capacity.
                    for (int idx = 0; supportElementIdField.GetValue(idx) != DBNull.Value; idx++)
                    {
                        int supportElementId = (int)supportElementIdField.GetValue(idx);
                        string sizeGuid = (string)sizeGuidField.GetValue(idx);
                        string sizeLabel = (string)sizeLabelField.GetValue(idx);

                        // Groups the rows as catalog pipe id to (size guid to label). For example,
                        // rows (7, g1, L1) and (7, g2, L2) give an entry for 7 holding two guids.
                        // Dictionary.Add throws if the same guid appears twice for one catalog
                        // pipe.
                        if (!catalogPipeClassSizes.ContainsKey(supportElementId))
                        {
                            catalogPipeClassSizes.Add(supportElementId, new Dictionary<string, string>());
                        }

                        catalogPipeClassSizes[supportElementId].Add(sizeGuid, sizeLabel);
                    }

                    // Each requested id receives an entry, which is either a size label or the
                    // not-applicable text.
                    IHmIDToObjectDictionary retval = new ChunkyHmIDToObjectHashtable(ids.Count);

                    for (int idx = 0; idx < ids.Count; idx++)
                    {
                        // Ids that have no conduit type in the reader get the not-applicable text.
                        if (conduitTypes.Contains(ids[idx]))
                        {
                            ConduitTypeEnum conduitType = (ConduitTypeEnum)conduitTypes[ids[idx]];

                            if (conduitType == ConduitTypeEnum.CatalogConduit &&
                                (ConduitShapeEnum)conduitShapes[ids[idx]] != ConduitShapeEnum.Undefined &&
                                (ConduitShapeEnum)conduitShapes[ids[idx]] != ConduitShapeEnum.IrregularClosedSectionType)
                            {
                                // On this path a missing catalog pipe shows up as a null entry,
                                // while the single-element path tests for 0.
                                if (catalogPipeIds[ids[idx]] != null)
                                {
                                    int suppportElementId = (int)catalogPipeIds[ids[idx]];
                                    string sizeGuid = (string)catalogPipeSizes[ids[idx]];

                                    // Falls back to not-applicable when the size guid is empty,
                                    // when the catalog pipe has no class size rows, or when the
                                    // guid is not among that pipe's sizes. With entry 7 above and
                                    // guid g2, the result is L2.
                                    if (!String.IsNullOrEmpty(sizeGuid) && catalogPipeClassSizes.ContainsKey(suppportElementId) && catalogPipeClassSizes[suppportElementId].ContainsKey(sizeGuid))
                                    {
                                        retval.Add(ids[idx], catalogPipeClassSizes[suppportElementId][sizeGuid]);
                                    }
                                    else
                                    {
                                        retval.Add(ids[idx], NotApplicable);
                                    }
                                }
                                else
                                {
                                    retval.Add(ids[idx], NotApplicable);
                                }
                            }
                            else
                            {
                                retval.Add(ids[idx], NotApplicable);
                            }
                        }
                        else
                        {
                            retval.Add(ids[idx], NotApplicable);
                        }
                    }

                    return retval;
                }
            }
            finally
            {
                double elapsedTimeInMs = timer.ElapsedMilliseconds;

                timer.Dispose();
                timer = null;

                // Written at Debug2 with the number of ids and the elapsed milliseconds.
                TraceLibrary.WriteLine(HmTraceLevel.Debug2,
                                       this,
                                       "GetValuesForElementIDsImpl",
                                       ids.Count.ToString() + " ids:  " + elapsedTimeInMs);
            }
        }

        private string NotApplicable
        {
            get
            {
                // The text is looked up from TextManager.Current once and then reused, so later
                // changes to the current text manager do not affect this instance.
                if (m_notApplicable == null)
                {
                    m_notApplicable = TextManager.Current["notApplicable"];
                }

                return m_notApplicable;
            }
        }
    }
}
