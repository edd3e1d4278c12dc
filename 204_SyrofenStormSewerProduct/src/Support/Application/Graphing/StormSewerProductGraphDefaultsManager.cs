/*
 * Provides the storm sewer product's default graph fields per element type ID, varying with the
 * product and with whether favorites are requested. PopulateMap fills the inherited
 * m_ElementTypeToFieldNamesMap through AddFields; each value is a two-item list of field names and
 * matching table names at the same positions. PostRead runs after the base read: with favorites it
 * strips chosen fields through RemoveDefaultField, and without them it drops the map and rebuilds
 * it. Several type IDs get the same list object, so a change through one type shows under every
 * type sharing it.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Application.Graphing
{
    public class StormSewerProductGraphDefaultsManager : GraphDefaultsManager
    {
        /// <summary>
        /// Both values are stored for later. PostRead and PopulateMap branch on them to choose
        /// which fields to remove or register, so the flag and product fixed here decide the map's
        /// contents.
        /// </summary>
        public StormSewerProductGraphDefaultsManager(bool favorites, HmiProductBeta product) : base()
        {
            FavoriteFields = favorites;
            Product = product;
        }

        public override void PostRead()
        {
            // The base read runs first, so the removals or the rebuild below act on whatever map
            // is in place after it.
            base.PostRead();
            
            // Each RemoveDefaultField call removes at most the first match of one field name under
            // one type ID. It has no effect when that type or field is missing.
            if (FavoriteFields)
            {
                int typeID = 5;
                string fieldName = "BoundingHydraulicGradeResults_HydraulicGradeLineIn";
                RemoveDefaultField(typeID, fieldName);

                typeID = 9;
                RemoveDefaultField(typeID, fieldName);

                typeID = 5;
                fieldName = "BoundingHydraulicGradeResults_HydraulicGradeLineOut";
                RemoveDefaultField(typeID, fieldName);

                typeID = 9;
                RemoveDefaultField(typeID, fieldName);

                typeID = 10;

                fieldName = "BasicFlowResults_Flow";
                RemoveDefaultField(typeID, fieldName);

                typeID = 12;
                fieldName = "BoundingHydraulicGradeResults_HydraulicGradeLineIn";
                RemoveDefaultField(typeID, fieldName);
                fieldName = "BoundingHydraulicGradeResults_HydraulicGradeLineOut";
                RemoveDefaultField(typeID, fieldName);

                typeID = 13;
                fieldName = "PressureJunctionResults_PressureHead";
                RemoveDefaultField(typeID, fieldName);
                fieldName = String.Empty;
                typeID = 301;
                RemoveDefaultField(typeID, fieldName);

                typeID = 14;
                fieldName = "StandardLinkResults_StandardLinkHydraulicGrade";
                RemoveDefaultField(typeID, fieldName);

                // These removals apply only to the reviewer product and come on top of the ones
                // above. Types 3 and 4 lose the Froude number and depth-rise fields, four node
                // types lose storage freeboard height, and type 10 loses gutter start flow and
                // stop top width.
                if (Product == HmiProductBeta.StormSewerReviewer)
                {
                    typeID = 3;

                    fieldName = "FroudeNumberResults_FroudeNumber";
                    RemoveDefaultField(typeID, fieldName);

                    fieldName = "StandardLinkDepthResults_StandardLinkDepthRiseRatio";
                    RemoveDefaultField(typeID, fieldName);

                    typeID = 4;

                    fieldName = "FroudeNumberResults_FroudeNumber";
                    RemoveDefaultField(typeID, fieldName);

                    fieldName = "StandardLinkDepthResults_StandardLinkDepthRiseRatio";
                    RemoveDefaultField(typeID, fieldName);
                
                    int[] typeIDs = new int[] { 15, 7, 2, 1 };
                    for (int i = 0; i < typeIDs.Length; i++)
                    {
                        fieldName = "StorageNodeResults_StorageNodeFreeboardHeight";
                        RemoveDefaultField(typeIDs[i], fieldName);
                    }

                    typeID = 10;
                    fieldName = "GutterFlowResults_StartFlow";
                    RemoveDefaultField(typeID, fieldName);

                    fieldName = "BoundingTopWidthResults_StopTopWidth";
                    RemoveDefaultField(typeID, fieldName);
                }
            }
            else
            {
                // Clearing the reference makes PopulateMap allocate a fresh Hashtable. Every entry
                // is then rebuilt from the code below, and anything the base read left in the map
                // is discarded.
                m_ElementTypeToFieldNamesMap = null;
                PopulateMap();
            }
        }

        /// <summary>
        /// Registers the default fields for each supported type ID. Field and table lists are
        /// wrapped in a two-item list and passed to AddFields, which overwrites an existing key, so
        /// running this again on the same map replaces entries instead of throwing.
        /// </summary>
        protected override void PopulateMap()
        {
            // PostRead sets the map to null before calling this method. A null map would make the
            // Contains call in AddFields throw, so a new table is created here when needed.
            if (m_ElementTypeToFieldNamesMap == null)
            {
                m_ElementTypeToFieldNamesMap = new Hashtable();
            }

            IList pipes = new System.Collections.ArrayList();
            IList pipeFields = new System.Collections.ArrayList();
            IList pipeTables = new System.Collections.ArrayList();

            IList junctions = new System.Collections.ArrayList();
            IList junctionFields = new System.Collections.ArrayList();
            IList junctionTables = new System.Collections.ArrayList();

            IList gutters = new System.Collections.ArrayList();
            IList gutterFields = new System.Collections.ArrayList();
            IList gutterTables = new System.Collections.ArrayList();

            IList flowConduits = new System.Collections.ArrayList();
            IList conduitFields = new System.Collections.ArrayList();
            IList conduitTables = new System.Collections.ArrayList();

            pipeFields.Add("BasicFlowResults_Flow");
            pipeTables.Add("BasicFlowResults");
            
            junctionFields.Add("BoundingDepthResults_DepthOut");
            junctionTables.Add("BoundingDepthResults");

            // Gutters plot start flow for every product except the reviewer, which plots depth out
            // from the bounding depth table instead.
            if (Product != HmiProductBeta.StormSewerReviewer)
            {
                gutterFields.Add("GutterFlowResults_StartFlow");
                gutterTables.Add("GutterFlowResults");
            }
            else if (Product == HmiProductBeta.StormSewerReviewer)
            {
                gutterFields.Add("BoundingDepthResults_DepthOut");
                gutterTables.Add("BoundingDepthResults");
            }

            conduitFields.Add("BasicFlowResults_Flow");
            conduitTables.Add("BasicFlowResults");

            pipes.Add(pipeFields);
            pipes.Add(pipeTables);
            junctions.Add(junctionFields);
            junctions.Add(junctionTables);
            gutters.Add(gutterFields);
            gutters.Add(gutterTables);
            flowConduits.Add(conduitFields);
            flowConduits.Add(conduitTables);

            // Types 24 and 14 receive the same flowConduits object, not copies, so a later change
            // to its inner lists through either type is seen by both.
            AddFields(24, flowConduits);
            AddFields(10, gutters);
            AddFields(14, flowConduits);//Force main

            if (Product == HmiProductBeta.StormSewerReviewer)
            {
                // Clear empties only the outer list; pipeFields and pipeTables keep their first
                // entries. For the reviewer, the fields become BasicFlowResults_Flow,
                // GVFConduitResults_FroudeNumber and GVFConduitResults_NormalDepthOverRise, with
                // tables BasicFlowResults, GVFConduitResults and GVFConduitResults. The two inner
                // lists are then added back in order.
                pipes.Clear();
                pipeFields.Add("GVFConduitResults_FroudeNumber");
                pipeTables.Add("GVFConduitResults");
                pipeFields.Add("GVFConduitResults_NormalDepthOverRise");
                pipeTables.Add("GVFConduitResults");

                pipes.Add(pipeFields);
                pipes.Add(pipeTables);
            }
            // Types 4 and 3 share the pipes list. They are registered after the product check, so
            // both get the reviewer fields when that product is active.
            AddFields(4, pipes);
            AddFields(3, pipes); // pipes
            
            IList catchpointResults = new System.Collections.ArrayList();
            IList catchpointFields = new System.Collections.ArrayList();
            IList catchpointTables = new System.Collections.ArrayList();
            IList grateResults = new System.Collections.ArrayList();
            IList grateFields = new System.Collections.ArrayList();
            IList grateTables = new System.Collections.ArrayList();
            IList outfallResults = new System.Collections.ArrayList();
            IList outfallFields = new System.Collections.ArrayList();
            IList outfallTables = new System.Collections.ArrayList();

            catchpointFields.Add("BasicHydraulicGradeResults_HydraulicGrade");
            catchpointTables.Add("BasicHydraulicGradeResults");
            
            catchpointResults.Add(catchpointFields);
            catchpointResults.Add(catchpointTables);

            grateFields.Add("BoundingHydraulicGradeResults_HydraulicGradeLineOut");
            grateTables.Add("BoundingHydraulicGradeResults");
            grateResults.Add(grateFields);
            grateResults.Add(grateTables);

            outfallFields.Add("FlowOutResults_TotalFlowOut");
            outfallTables.Add("FlowOutResults");
            outfallResults.Add(outfallFields);
            outfallResults.Add(outfallTables);

            // Types 7, 12 and 9 share one list holding only the basic hydraulic grade field.
            AddFields(7, catchpointResults);//Catchpoints
            AddFields(12, catchpointResults); // wetwells
            AddFields(9, catchpointResults);
            AddFields(5, outfallResults);//Outfalls

            IList junctionResults2 = new System.Collections.ArrayList();
            IList junctionFields2 = new System.Collections.ArrayList();
            IList junctionTables2 = new System.Collections.ArrayList();

            junctionFields2.Add("BoundingHydraulicGradeResults_HydraulicGradeLineIn");
            junctionFields2.Add("BoundingHydraulicGradeResults_HydraulicGradeLineOut");

            // The table name is added once per field so that positions in the two lists stay
            // paired. RemoveDefaultField relies on the same index in both lists.
            junctionTables2.Add("BoundingHydraulicGradeResults");
            junctionTables2.Add("BoundingHydraulicGradeResults");
            
            junctionResults2.Add(junctionFields2);
            junctionResults2.Add(junctionTables2);

            // Types 2, 15, 1 and 800 share this list, so each plots both the grade line in and
            // grade line out fields.
            AddFields(2, junctionResults2); // Inlets
            AddFields(15, junctionResults2);//"Junction Chamber"
            AddFields(1, junctionResults2);
            AddFields(800, junctionResults2);

            IList flowOutResults1810 = new System.Collections.ArrayList();
            IList flowOutFields1810 = new System.Collections.ArrayList();
            IList flowOutTables1810 = new System.Collections.ArrayList();

            flowOutFields1810.Add("FlowOutResults_TotalFlowOut");
            flowOutTables1810.Add("FlowOutResults");

            flowOutResults1810.Add(flowOutFields1810);
            flowOutResults1810.Add(flowOutTables1810);

            AddFields(810, flowOutResults1810);

            IList pressurejunctionResults = new System.Collections.ArrayList();
            IList pressureJunctionFields = new System.Collections.ArrayList();
            IList pressureJunctionTables = new System.Collections.ArrayList();

            pressureJunctionFields.Add("PressureJunctionResults_Pressure");
            pressureJunctionTables.Add("PressureJunctionResults");

            pressurejunctionResults.Add(pressureJunctionFields);
            pressurejunctionResults.Add(pressureJunctionTables);

            AddFields(13, pressurejunctionResults);//PressureJunction

            IList pump = new System.Collections.ArrayList();

            IList pumpFields = new System.Collections.ArrayList();
            IList pumpTables = new System.Collections.ArrayList();

            pumpFields.Add("PumpResults_PumpDischarge");
            pumpTables.Add("PumpResults");

            pump.Add(pumpFields);
            pump.Add(pumpTables);

            AddFields(68, pump);//Pump
            AddFields(72, pump);//Pump Station

            // Type 301 reuses the list object given to type 13, so both show
            // PressureJunctionResults_Pressure.
            AddFields(301, pressurejunctionResults);//PressureJunction

            //flowout results
            IList flowOutResults = new System.Collections.ArrayList();
            IList flowOutFields = new System.Collections.ArrayList();
            IList flowOutTables = new System.Collections.ArrayList();

            flowOutFields.Add("FlowOutResults_TotalFlowOut");
            flowOutTables.Add("FlowOutResults");

            flowOutResults.Add(flowOutFields);
            flowOutResults.Add(flowOutTables);
            AddFields(6, flowOutResults);

            //LID results
            IList lidResults = new System.Collections.ArrayList();
            IList lidResultsFields = new System.Collections.ArrayList();
            IList lidResultsTables = new System.Collections.ArrayList();

            lidResultsFields.Add("LIDResults_SurfaceRunoff");
            lidResultsTables.Add("LIDResults");

            lidResults.Add(lidResultsFields);
            lidResults.Add(lidResultsTables);
            AddFields(701, lidResults);//LIDs

            //Scada results
            IList scadaResults = new System.Collections.ArrayList();
            IList scadaResultFields = new System.Collections.ArrayList();
            IList scadaResultTables = new System.Collections.ArrayList();

            scadaResultFields.Add("ScadaElementData_TargetElementValue");
            scadaResultFields.Add("ScadaElementData_SignalValueHistorical");
            scadaResultTables.Add("ScadaElementData");
            // Both Scada fields come from one table, which is listed twice to keep the field and
            // table lists the same length.
            scadaResultTables.Add("ScadaElementData");

            scadaResults.Add(scadaResultFields);
            scadaResults.Add(scadaResultTables);
            AddFields(23, scadaResults);//Scadas
        }
        
        /// <summary>
        /// Checks for the key first because Hashtable.Add throws ArgumentException on a duplicate
        /// key. An existing entry is replaced by the new list, so the last call for a type ID wins.
        /// </summary>
        private void AddFields(int domainElementTypeID, IList fieldSet)
        {
            if (m_ElementTypeToFieldNamesMap.Contains(domainElementTypeID))
            {
                m_ElementTypeToFieldNamesMap[domainElementTypeID] = fieldSet;
            }
            else
            {
                m_ElementTypeToFieldNamesMap.Add(domainElementTypeID, fieldSet);
            }
        }

        /// <summary>
        /// Finds the field's first position in the field-name list and removes that position from
        /// both the field and table lists. For example, fields [A, B] with tables [T1, T2],
        /// removing B, finds index 1 and leaves [A] and [T1]. Nothing changes when the map is null,
        /// the type is missing or no name matches.
        /// </summary>
        private void RemoveDefaultField(int elementTypeID, string fieldnameToRemove)
		{
			if (ElementTypeToFieldNamesMap != null && ElementTypeToFieldNamesMap.Contains(elementTypeID))
			{
				IList fieldSet = (IList)ElementTypeToFieldNamesMap[elementTypeID];
				IList fieldNames = fieldSet[0] as IList;
				IList tableNames = fieldSet[1] as IList;
				int idx = -1;
				// Names are compared with string equality, which is ordinal and case-sensitive.
				// The loop stops at the first match, so a later duplicate of the same name stays.
				for (int i = 0; i < fieldNames.Count; i++)
				{
					string fieldname = (string)fieldNames[i];
					if (fieldname == fieldnameToRemove)
					{
						idx = i;
						break;
					}
				}
				if (idx > -1)
				{
					fieldNames.RemoveAt(idx);
					tableNames.RemoveAt(idx);
				}
			}
		}

        /// <summary>
        /// Set only by the constructor. True selects the trimming branch of PostRead; false selects
        /// the rebuild.
        /// </summary>
        private bool FavoriteFields { get; set; }
        private HmiProductBeta Product { get; set; }
    }

}
