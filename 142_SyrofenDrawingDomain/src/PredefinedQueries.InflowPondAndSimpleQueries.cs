/*
 * Gathers sets of element IDs from a domain project for predefined queries. These include a
 * shortest path through a built network, all nodes of chosen manager types, and elements whose
 * inflow or sanitary-load counts are nonzero. Others cover single-field filter queries, elements
 * whose reference field is unset, and ponds or junctions judged against the active time step. Most
 * methods look up element managers and fields by type and name, then either run a filter through
 * SelectElementIDs or read field values element by element. The GetElementIdsFromSimpleQuery
 * overloads all end in the overload taking a type-to-field map, which several other queries also
 * call directly. Methods with an errorMessage out parameter catch exceptions raised inside their
 * try block, store the message and return the IDs gathered before the failure.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.Network;
using Syrofen.Network.Algorithm;
using Syrofen.NetworkBuilder;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Domain
{
	public partial class PredefinedQueries : IPredefinedQueries
	{
        #region IPredefinedQueries Members
        /// <summary>
        /// Builds a network from the builder, runs a directed shortest-path search from
        /// startElementId to stopElementId and returns the path as one node/pipe sequence. The
        /// separate vertex and edge lists come back through nodeIds and pipeIds. When no path
        /// exists, or either list is empty, all three results are new empty collections rather than
        /// null.
        /// </summary>
        public HmIDCollection GetFindShortestPath(NetworkBuilderBase builder, int startElementId, int stopElementId, out HmIDCollection nodeIds, out HmIDCollection pipeIds, bool forProfilePath)
        {
            // forProfilePath selects which network the builder creates, so the same search can run
            // on the profiling network or the ordinary one.
            HmiNetwork network;
            if ( forProfilePath )
                network = builder.CreateNetworkForProfiling();
            else
                network = builder.CreateNetwork();

            HmiZendadexShortestDirectedPathSearch search = new HmiZendadexShortestDirectedPathSearch( network );
            // Source and target must be set before Run, since the search reads them when it
            // executes.
            search.SourceVertex = startElementId;
            search.TargetVertex = stopElementId;

            search.Run();

            // Callers can rely on non-null out collections even when nothing connects the two
            // elements.
            if ( !search.PathFound() )
            {
                nodeIds = new HmIDCollection();
                pipeIds = new HmIDCollection();
                return new HmIDCollection();
            }

            HmIDCollection mNodeIDs = search.GetVertexesInPath();
            HmIDCollection mPipeIDs = search.GetEdgesInPath();

            // A path with vertices but no edges also counts as empty here, so the combined list is
            // never a lone node.
            if ( mNodeIDs.Count == 0 || mPipeIDs.Count == 0 )
            {
                nodeIds = new HmIDCollection();
                pipeIds = new HmIDCollection();
                return new HmIDCollection();
            }

            //copy into new collection
            HmIDCollection combinedIDs = new HmIDCollection(mNodeIDs.Count + mPipeIDs.Count);
            // Interleaves vertices and edges in path order, one edge after each vertex while edges
            // remain. With nodes [10,20,30] and pipes [100,200] the result is [10,100,20,200,30].
            // The loop is bounded by the vertex count, so any edges beyond it are not copied.
            int pipeIdIndex = 0;
            for ( int i = 0; i < mNodeIDs.Count; i++ )
            {
                combinedIDs.Add( mNodeIDs[i] );
                if ( pipeIdIndex < mPipeIDs.Count )
                {
                    combinedIDs.Add( mPipeIDs[pipeIdIndex] );
                    pipeIdIndex++;
                }
            }
            // The out parameters receive the search's own collections, not copies made here.
            nodeIds = mNodeIDs;
            pipeIds = mPipeIDs;
            return combinedIDs;
        }

        /// <summary>
        /// Concatenates every element ID from the BaseNodeElementManager and
        /// BaseDirectedNodeElementManager types, in that order, with no filtering or deduplication.
        /// </summary>
        public HmIDCollection GetAllNodes_Zendadex( IDomainProject project )
        {
            HmIDCollection nodeIDs = new HmIDCollection();

            IDomainElementManager junctionManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.BaseNodeElementManager);
            IDomainElementManager cpnmanager = project.DomainDataSet.DomainElementManager((int)DomainElementType.BaseDirectedNodeElementManager);

            nodeIDs.AddRange(junctionManager.ElementIDs());
            nodeIDs.AddRange(cpnmanager.ElementIDs());
            return nodeIDs;
        }

        /// <summary>
        /// Concatenates all IDs of the PressureSystemNode, BaseDirectedNodeElementManager and
        /// AirValveElementManager types in that order; the local variable names do not match these
        /// types.
        /// </summary>
        public HmIDCollection GetAllPressureNodes_Zendadex( IDomainProject project )
        {
            HmIDCollection nodeIDs = new HmIDCollection();

            IDomainElementManager reservoirManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.PressureSystemNode);
            IDomainElementManager junctionManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.BaseDirectedNodeElementManager);
            IDomainElementManager tankManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.AirValveElementManager);

            nodeIDs.AddRange(reservoirManager.ElementIDs());
            nodeIDs.AddRange(junctionManager.ElementIDs());
            nodeIDs.AddRange(tankManager.ElementIDs());

            return nodeIDs;
        }

        /// <summary>
        /// Returns IDs from the ManholeElementManager, PressureJunctionElementManager and
        /// WetWellElementManager types whose InflowListCount field is not zero, grouped in that
        /// type order.
        /// </summary>
        public HmIDCollection GetAllNodesWithInflow(IDomainProject project)
		{
			IDomainElementManager catchmentManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.ManholeElementManager);
			IDomainElementManager catchmentConnectionPointManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.PressureJunctionElementManager);
			IDomainElementManager junctionManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.WetWellElementManager);
		
			// Each manager gets its own field object, because a filter must use the field
			// belonging to the manager that runs the query.
			IField catchmentInflowCountField
				= catchmentManager.DomainElementField( "InflowListCount", "InfiltrationAndInflow");
			IField catchmentConnectionPointInflowCountField
				= catchmentConnectionPointManager.DomainElementField( "InflowListCount", "InfiltrationAndInflow");
			IField junctionInflowCountField
				= junctionManager.DomainElementField( "InflowListCount", "InfiltrationAndInflow");

			//Catchments
			FilterContextCollection filterContextCollection = new FilterContextCollection();
			// One filter collection is reused for all three queries. It is cleared before each new
			// field is added, so no query carries another manager's condition.
			filterContextCollection.Add(catchmentInflowCountField, ComparisonOperator.NotEqualTo, 0);

			HmIDCollection catchmentIDs = null;
			// A failed query for one type is swallowed and treated as no matches, so the other two
			// types still contribute.
			try
			{
				catchmentIDs = (HmIDCollection) catchmentManager.SelectElementIDs(new SortContextCollection(), filterContextCollection );
			}
			catch
			{
				catchmentIDs = new HmIDCollection();
			}

			//CatchmentConnectionPoints
			filterContextCollection.Clear();
			filterContextCollection.Add(catchmentConnectionPointInflowCountField, ComparisonOperator.NotEqualTo, 0);

			HmIDCollection catchmentConnectionPointIDs = null;
			try
			{
                catchmentConnectionPointIDs = (HmIDCollection)catchmentConnectionPointManager.SelectElementIDs(new SortContextCollection(), filterContextCollection);
			}
			catch
			{
				catchmentConnectionPointIDs = new HmIDCollection();
			}

			//Junctions
			filterContextCollection.Clear();
			filterContextCollection.Add(junctionInflowCountField, ComparisonOperator.NotEqualTo, 0);

            HmIDCollection junctionIDs = null;
            try
            {
                junctionIDs = (HmIDCollection)junctionManager.SelectElementIDs(new SortContextCollection(), filterContextCollection);
            }
            catch
            {
                junctionIDs = new HmIDCollection();
            }

            // Capacity is preset to the sum of the three counts, so copying never has to grow the
            // result.
            HmIDCollection retval = new HmIDCollection(catchmentIDs.Count+catchmentConnectionPointIDs.Count+junctionIDs.Count);
            for( int k = 0; k < catchmentIDs.Count; k++)
            {
                retval.Add(catchmentIDs[k]);
            }
            // Each intermediate collection is disposed once its IDs have been copied into retval.
            catchmentIDs.Dispose();
            for (int k = 0; k < catchmentConnectionPointIDs.Count; k++)
            {
                retval.Add(catchmentConnectionPointIDs[k]);
            }
            catchmentConnectionPointIDs.Dispose();
            for (int k = 0; k < junctionIDs.Count; k++)
            {
                retval.Add(junctionIDs[k]);
            }
            junctionIDs.Dispose();
            return retval;
		}

        /// <summary>
        /// Same three element types and the same query, copy and dispose steps as
        /// GetAllNodesWithInflow, but filtering on SanitaryLoadsCount in the SanitaryLoading group.
        /// </summary>
        internal HmIDCollection GetAllNodesWithSanitaryLoads(IDomainProject project)
        {
            IDomainElementManager catchmentManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.ManholeElementManager);
            IDomainElementManager catchmentConnectionPointManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.PressureJunctionElementManager);
            IDomainElementManager junctionManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.WetWellElementManager);

            IField catchmentInflowCountField
                = catchmentManager.DomainElementField("SanitaryLoadsCount", "SanitaryLoading");
            IField catchmentConnectionPointInflowCountField
                = catchmentConnectionPointManager.DomainElementField("SanitaryLoadsCount", "SanitaryLoading");
            IField junctionInflowCountField
                = junctionManager.DomainElementField("SanitaryLoadsCount", "SanitaryLoading");   

            //Catchments
            FilterContextCollection filterContextCollection = new FilterContextCollection();
            filterContextCollection.Add(catchmentInflowCountField, ComparisonOperator.NotEqualTo, 0);

            HmIDCollection catchmentIDs = null;
            try
            {
                catchmentIDs = (HmIDCollection)catchmentManager.SelectElementIDs(new SortContextCollection(), filterContextCollection);
            }
            catch
            {
                catchmentIDs = new HmIDCollection();
            }

            //CatchmentConnectionPoints
            filterContextCollection.Clear();
            filterContextCollection.Add(catchmentConnectionPointInflowCountField, ComparisonOperator.NotEqualTo, 0);

            HmIDCollection catchmentConnectionPointIDs = null;
            try
            {
                catchmentConnectionPointIDs = (HmIDCollection)catchmentConnectionPointManager.SelectElementIDs(new SortContextCollection(), filterContextCollection);
            }
            catch
            {
                catchmentConnectionPointIDs = new HmIDCollection();
            }

            //Junctions
            filterContextCollection.Clear();
            filterContextCollection.Add(junctionInflowCountField, ComparisonOperator.NotEqualTo, 0);

            HmIDCollection junctionIDs = null;
            try
            {
                junctionIDs = (HmIDCollection)junctionManager.SelectElementIDs(new SortContextCollection(), filterContextCollection);
            }
            catch
            {
                junctionIDs = new HmIDCollection();
            }

            HmIDCollection retval = new HmIDCollection(catchmentIDs.Count + catchmentConnectionPointIDs.Count + junctionIDs.Count);
            for (int k = 0; k < catchmentIDs.Count; k++)
            {
                retval.Add(catchmentIDs[k]);
            }
            catchmentIDs.Dispose();
            for (int k = 0; k < catchmentConnectionPointIDs.Count; k++)
            {
                retval.Add(catchmentConnectionPointIDs[k]);
            }
            catchmentConnectionPointIDs.Dispose();
            for (int k = 0; k < junctionIDs.Count; k++)
            {
                retval.Add(junctionIDs[k]);
            }
            junctionIDs.Dispose();
            return retval;
        }

		/// <summary>
		/// Scans the listed element types value by value and keeps elements whose InflowListCount
		/// is greater than zero. An exception stops the scan, keeps the IDs already found and
		/// reports the message through errorMessage.
		/// </summary>
		internal HmIDCollection GetNodesWithInflow(IDomainProject project, out string errorMessage)
		{
			// Managers are fetched in the same order as this array, so managers[k] always belongs
			// to elementTypes[k].
			int[] elementTypes = new int[] { 1, 2, 9, 12, 13, 5 };
			IDomainElementManager[] managers = new IDomainElementManager[elementTypes.Length];
			for ( int k = 0; k < elementTypes.Length; k++ )
			{
				managers[k] = project.DomainDataSet.DomainElementManager( elementTypes[k] );
			}

			HmIDCollection nodeIds = new HmIDCollection();

			errorMessage = string.Empty;

			try
			{
				// Type 13 is skipped when the data set type does not define it; every other listed
				// type is queried unconditionally.
				for ( int k = 0; k < managers.Length; k++ )
				{
					//this element type is only checked when it exists in the data set
					if ( elementTypes[k] == 13 && !project.DomainDataSet.DomainDataSetType().DomainElementTypeExists( 13 ) )
						continue;

					// Unlike the filter queries above, this reads each element's count directly
					// and casts it to int, so a value that is not a boxed int throws and ends the
					// scan.
					IField inflowCountField = managers[k].DomainElementField( "InflowListCount", "InfiltrationAndInflow" );

					HmIDCollection elementIDs = managers[k].ElementIDs();
					HmIDCollection.IHmIDCollectionEnumerator idEnum = elementIDs.GetEnumerator();
					while ( idEnum.MoveNext() )
					{
						if ( ((int)inflowCountField.GetValue( idEnum.Current )) > 0 )
							nodeIds.Add( idEnum.Current );
					}
				}
			}
			catch (Exception exc)
			{
				errorMessage = exc.Message;
			}

			return nodeIds;
		}

		/// <summary>
		/// Convenience overload that fixes the comparison to EqualTo and forwards everything else.
		/// </summary>
		internal HmIDCollection GetElementIdsFromSimpleQuery(IDomainProject project, string fieldName, string alternativeName, object value, int[] domainElementTypes, out string errorMessage)
		{
			return GetElementIdsFromSimpleQuery(project, fieldName, alternativeName, ComparisonOperator.EqualTo, value, domainElementTypes, out errorMessage);
		}

        /// <summary>
        /// Resolves the named field on every requested element type that exists in the data set,
        /// then queries those types. Types that are absent are dropped from both the map and the
        /// type list. For example, [1,99] where 99 is undefined queries only type 1.
        /// </summary>
        internal HmIDCollection GetElementIdsFromSimpleQuery(IDomainProject project, string fieldName, string alternativeName, ComparisonOperator comparisonOperator, object value, int[] domainElementTypes, out string errorMessage)
        {
            IHmIDToObjectDictionary fieldsByElementType = new HmIDToObjectHashtable(domainElementTypes.Length);
            HmIDCollection elementTypesToUse = new HmIDCollection();
            foreach (int domainElementType in domainElementTypes)
            {
                //if domain element type does not exist, don't add it to the list.
                if ( project.DomainDataSet.DomainDataSetType().DomainElementTypeExists( domainElementType ) )
                {
                    IDomainElementManager manager = project.DomainDataSet.DomainElementManager( domainElementType );
                    IField field = manager.DomainElementField( fieldName, alternativeName );

                    fieldsByElementType.Add( domainElementType, field );
                    elementTypesToUse.Add( domainElementType );
                }
            }

            // The trimmed array keeps the later overload from asking for a manager or field of a
            // type that was dropped.
            int[] domainElementTypesToUse = elementTypesToUse.ToArray();

            return GetElementIdsFromSimpleQuery( project, fieldsByElementType, comparisonOperator, value, domainElementTypesToUse, out errorMessage );
        }

        /// <summary>
        /// Variant for result fields: the same result field, looked up by result name, engine and
        /// record, is mapped to every requested type. This overload does not check whether each
        /// type exists.
        /// </summary>
        internal HmIDCollection GetElementIdsFromSimpleQuery(IDomainProject project, string resultFieldName, string resultRecordName, string numericalEngineName,  ComparisonOperator comparisonOperator, object value, int[] domainElementTypes, out string errorMessage)
        {
            IHmIDToObjectDictionary fieldsByElementType = new HmIDToObjectHashtable(domainElementTypes.Length);
            foreach (int domainElementType in domainElementTypes)
            {
                IDomainElementManager manager = project.DomainDataSet.DomainElementManager(domainElementType);
                IField field = project.DomainDataSet.FieldManager.ResultField(resultFieldName, numericalEngineName, resultRecordName);

                fieldsByElementType.Add(domainElementType, field);
            }

            return GetElementIdsFromSimpleQuery(project, fieldsByElementType, comparisonOperator, value, domainElementTypes, out errorMessage);
        }

		/// <summary>
		/// Core query: for each type in domainElementTypes, runs one filter of its mapped field
		/// against value and appends the matches. The map is expected to hold a field for every
		/// listed type. On an exception, the types already processed stay in the result and
		/// errorMessage holds the message.
		/// </summary>
		internal HmIDCollection GetElementIdsFromSimpleQuery(IDomainProject project, IHmIDToObjectDictionary fieldsByElementType, ComparisonOperator comparisonOperator, object value, int[] domainElementTypes, out string errorMessage)
		{
			HmIDCollection nodeIds = new HmIDCollection();
			
			HmIDCollection elementIDs = null;


			FilterContextCollection filterContextCollection = new FilterContextCollection();

			errorMessage = string.Empty;

			try
			{
				foreach ( int domainElmentType in domainElementTypes )
				{
					IDomainElementManager manager = project.DomainDataSet.DomainElementManager(domainElmentType);
					// The shared filter is cleared per type, so each query carries exactly one
					// condition on that type's own field.
					filterContextCollection.Clear();

					IField field = (IField) fieldsByElementType[domainElmentType];

					filterContextCollection.Add( field, comparisonOperator, value );

					// A null selection is skipped rather than added, so a type with no result set
					// contributes nothing.
					elementIDs = (HmIDCollection) manager.SelectElementIDs( new SortContextCollection() , filterContextCollection );

					if(null != elementIDs)
					{
						nodeIds.AddRange(elementIDs);
					}
				}
			}
			catch (Exception exc)
			{
				errorMessage = exc.Message;
			}
			finally
			{
				elementIDs = null;
			}

			return nodeIds;
		}

		/// <summary>
		/// Collects pond outlets of type 500 with no control structure. Every outlet whose
		/// PondOutletDataType is 1 qualifies. An outlet whose type is 0 qualifies only when its
		/// composite outlet structure ID is null or at most 1.
		/// </summary>
		internal HmIDCollection GetPondOutletsWithoutControlStructure(IDomainProject project, out string errorMessage)
		{
			IDomainElementManager pondOutletManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.PondRouteElementManager);
			
			IField outletTypeField = pondOutletManager.DomainElementField("PondOutletDataType", "Physical");
			IField outletTypeCompositeIDField = pondOutletManager.DomainElementField("PondCompositeOutletType_CompositeOutletStrucuteID", "Physical");

            HmIDCollection noControlStruct = new HmIDCollection();
            errorMessage = string.Empty;

            try
            {
				IHmIDToObjectDictionary fieldsByElementType = new HmIDToObjectHashtable();
				// The same map is used for both queries below, since both filter the outlet type
				// field on type 500.
				fieldsByElementType.Add(500, outletTypeField);

				// First pass takes every outlet with type value 1 as is.
				HmIDCollection IDColl1 = GetElementIdsFromSimpleQuery(project, fieldsByElementType, ComparisonOperator.EqualTo, 1, new int[]{500}, out errorMessage);
				noControlStruct.AddRange(IDColl1);

				// Second pass needs a per-element check of the composite ID, so it only narrows to
				// type 0 here and inspects each ID below.
				HmIDCollection IDColl2 = GetElementIdsFromSimpleQuery(project, fieldsByElementType, ComparisonOperator.EqualTo, 0, new int[]{500}, out errorMessage);
				
				foreach (int id in IDColl2)
				{
					object compositeOutletStructureID = outletTypeCompositeIDField.GetValue(id);
					// For example, a composite ID of 1 counts as no control structure and is
					// added, while 2 is left out.
					if( null == compositeOutletStructureID || (int)compositeOutletStructureID <= 1 )
					{
						noControlStruct.Add(id);
					}
				}
			}
            catch (Exception exc)
            {
                errorMessage = exc.Message;
            }
			return noControlStruct;
		}

		/// <summary>
		/// Returns IDs of elements of the given type whose reference-ID field is null or below 1,
		/// reading all values at once through GetValues. It looks only at the stored number and
		/// does not check that a referenced element exists.
		/// </summary>
		internal HmIDCollection GetElementIDsWithBadElementReferences(IDomainProject project, int domainElementType, string referencedElementIDFieldName, string alternativeName, out string errorMessage)
		{
			IDomainElementManager manager = project.DomainDataSet.DomainElementManager( domainElementType );
			
			IField idField = manager.DomainElementField( referencedElementIDFieldName, alternativeName );

            HmIDCollection badElementIDs = new HmIDCollection();
            errorMessage = string.Empty;

            try
            {

                // Keys of the returned dictionary are element IDs and values are the referenced
                // IDs; both are cast to int, so other value types throw and end the loop.
                IDictionary pumpStationIdsByPumpID = idField.GetValues();
                IDictionaryEnumerator pumpStationIDsByPumpIDValues = pumpStationIdsByPumpID.GetEnumerator();
                while (pumpStationIDsByPumpIDValues.MoveNext())
                {
                    int key = (int)pumpStationIDsByPumpIDValues.Key;
                    object value = pumpStationIDsByPumpIDValues.Value;
                    // For example, a stored reference of 0 or null marks the element as bad, while
                    // 5 does not.
                    if (null == value || (int)value < 1)
                    {
                        badElementIDs.Add( (int)pumpStationIDsByPumpIDValues.Key );
                    }
                }
            }
            catch ( Exception exc )
            {
                errorMessage = exc.Message;
            }
			return badElementIDs;
		}

		/// <summary>
		/// Applies the bad-reference check to type 6 and its Hydrologic_OutflowNode field.
		/// </summary>
		internal HmIDCollection GetCatchmentsWithoutOutflowNode(IDomainProject project, out string errorMessage)
		{
			return this.GetElementIDsWithBadElementReferences ( project, 6, "Hydrologic_OutflowNode", "Hydrologic", out errorMessage);
		}

		/// <summary>
		/// Applies the bad-reference check to type 8 and its Physical_UpstreamPondID field.
		/// </summary>
		internal HmIDCollection GetPondOutletEntrancesWithoutUpstreamPond(IDomainProject project, out string errorMessage)
		{
			return this.GetElementIDsWithBadElementReferences ( project, 8, "Physical_UpstreamPondID", "Physical", out errorMessage);
		}

		/// <summary>
		/// Combines two filters: type 7 elements whose StartingWSElevationType equals 1, then type
		/// 3 elements whose InitialCondition_BaseFlow is not zero. The fields come from the
		/// PondElementManager and ConduitElementManager types.
		/// </summary>
		internal HmIDCollection GetPondPackElementsWithInitialConditions(IDomainProject project, out string errorMessage)
		{
			HmIDCollection returnColl = new HmIDCollection();

			IDomainElementManager pondManger = project.DomainDataSet.DomainElementManager((int)DomainElementType.PondElementManager);
			IField pondIDField = pondManger.DomainElementField( "StartingWSElevationType", "InitialCondition" );

			IDomainElementManager pondOutletMnger = project.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
			IField pondOutletIDField = pondOutletMnger.DomainElementField( "InitialCondition_BaseFlow", "InitialCondition" );

            errorMessage = string.Empty;

            try
            {

                IHmIDToObjectDictionary fieldsByElementType = new HmIDToObjectHashtable();
                fieldsByElementType.Add( 7, pondIDField );
                // The map is cleared and refilled between the two queries, so each query sees only
                // the field for its own type.
                HmIDCollection pondIDColl = GetElementIdsFromSimpleQuery(project, fieldsByElementType, ComparisonOperator.EqualTo, 1, new int[]{7}, out errorMessage);
                returnColl.AddRange(pondIDColl);

                fieldsByElementType.Clear();
                fieldsByElementType.Add( 3, pondOutletIDField );
                // Zero is passed as a double, unlike the int values in the other filters of this
                // method.
                HmIDCollection pondOutletIDColl = GetElementIdsFromSimpleQuery(project, fieldsByElementType, ComparisonOperator.NotEqualTo, (double)0, new int[]{3}, out errorMessage);
                returnColl.AddRange(pondOutletIDColl);
            }
			catch (Exception exc)
			{
			    errorMessage = exc.Message;
			}
			return returnColl;
		}

		/// <summary>
		/// Returns catchments whose Tc data list contains a row with the given TcMethodType. When
		/// tcMethodType is 0, the result also includes type 6 elements whose TcComputeType equals
		/// 0, without adding duplicates.
		/// </summary>
		internal HmIDCollection GetCatchmentsWithTcMethodInCollection(IDomainProject project, int tcMethodType, out string errorMessage)
		{
			IDomainElementManager catchmentManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);

			IField tcListField = catchmentManager.DomainElementField( "TcDataList", "Hydrologic" );

			HmIDCollection returnVals = new HmIDCollection();
            errorMessage = string.Empty;

            try
            {
                HmIDCollection elementIDs = catchmentManager.ElementIDs();

                HmIDCollection.IHmIDCollectionEnumerator idEnum = elementIDs.GetEnumerator();
                while ( idEnum.MoveNext() )
                {
                    int id = idEnum.Current;

                    //loop through the list of Tc DataLists checking to see if this Tc method is specified
                    ICollectionFieldListManager tcList = (ICollectionFieldListManager)tcListField.GetValue( id );
                    // The TcMethodType column field is read by row index i within this catchment's
                    // list, not by element ID.
                    IField tcMethodField = tcList.Field("TcMethodType");
                    for( int i = 0; i < tcList.Count; i++ )
                    {
                        // The first matching row adds the catchment and stops its scan, so a
                        // catchment appears at most once from this loop.
                        if( ((int)tcMethodField.GetValue( i )) == tcMethodType )
                        {
                            returnVals.Add( id );
                            break;  //no sense in looping anymore for this catchment
                        }
                    }

                }
                // The extra pass for method 0 checks Contains before adding, so a catchment found
                // by both rules is listed once.
                if ( tcMethodType == 0 )
                {
                    IHmIDToObjectDictionary fieldsByElementType = new HmIDToObjectHashtable();
                    IField tcComputeMethodField = catchmentManager.DomainElementField("TcComputeType", "Hydrologic" );
                    fieldsByElementType.Add( 6, tcComputeMethodField );
                    HmIDCollection tcElementIDColl = GetElementIdsFromSimpleQuery(project, fieldsByElementType, ComparisonOperator.EqualTo, 0, new int[]{6}, out errorMessage);

                    foreach(int id in tcElementIDColl)
                    {
                        if (!returnVals.Contains( id ))
                        {
                            returnVals.Add( id );
                        }
                    }
                    tcElementIDColl = null;
                }

            }
			catch (Exception exc)
			{
				errorMessage = exc.Message;
			}

			return returnVals;
		}

		/// <summary>
		/// Returns conduits whose dynamic-engine depth result exceeds the virtual flow depth set in
		/// the active scenario's calculation options. The threshold is read before the try block,
		/// so failures while reading it propagate to the caller.
		/// </summary>
		internal HmIDCollection GetVirtualFlowDepthPipes(IDomainProject project, out string errorMessage)
		{
			IScenario activeScenario = (IScenario)project.DomainDataSet.ScenarioManager.Element(project.DomainDataSet.ScenarioManager.ActiveScenarioID);
			// The options record ID comes from the active scenario, so changing the active
			// scenario changes the threshold used.
			int calcOptionsID = activeScenario.CalculationOptionsID("CivilStormDynamicEngine");

			ICalculationOptionsManager calculationOptionsManager = project.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
			IUnitizedField flowDepthField = (IUnitizedField)calculationOptionsManager.CalculationOptionsField("CivilStormDynamicEngine_VirtualFlowDepth");
			double retval = (Double)flowDepthField.GetValue(calcOptionsID);

			IDomainElementManager pipeManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
			HmIDCollection pipeIDs = new HmIDCollection();
			IHmIDDelayedCollection elementIDs = null;
		

			FilterContextCollection filterContextCollection = new FilterContextCollection();

			errorMessage = string.Empty;

			try
			{
				filterContextCollection.Clear();

				IUnitizedField depthField = (IUnitizedField) pipeManager.ResultField("BasicDepthResults_Depth", "CivilStormDynamicEngine", "BasicDepthResults");
				// The depth result is switched to the threshold's working unit, so the GreaterThan
				// comparison uses both numbers in the same unit.
				depthField.WorkingUnitIndex = flowDepthField.WorkingUnitIndex;

				filterContextCollection.Add( depthField, ComparisonOperator.GreaterThan, retval );

				elementIDs = pipeManager.SelectElementIDs( new SortContextCollection() , filterContextCollection );

				if(null != elementIDs)
				{
					pipeIDs.AddRange((HmIDCollection)elementIDs);
				}
			}
			catch (Exception exc)
			{
				errorMessage = exc.Message;
			}
			finally
			{
                // The delayed selection is disposed whether or not the query succeeded; its IDs
                // were already copied into pipeIDs.
                DisposeLibrary.SafeDispose(ref elementIDs);
			}
			return pipeIDs;
		}

		/// <summary>
		/// Returns the domain element IDs linked from each time series support element, keeping
		/// only links that read as an int and name an element that exists in the data set.
		/// </summary>
		internal HmIDCollection GetElementsWithTimeSeriesData(IDomainProject project, out string errorMessage)
		{
			HmIDCollection returnColl = new HmIDCollection();

			errorMessage = string.Empty;

			try
			{
				ISupportElementManager timeSeriesManager = project.DomainDataSet.SupportElementManager((int)SupportElementType.TimeSeriesElementManager);

				// Capacity is preset to the time series count, since each series can add at most
				// one ID.
				returnColl = new HmIDCollection(timeSeriesManager.Count);

				if ( 0 < timeSeriesManager.Count )
				{

					HmIDCollection elementIDs = timeSeriesManager.ElementIDs();

                    IField domainElementIDField = timeSeriesManager.SupportElementField("TimeSeries_DomainElementID");

					HmIDCollection.IHmIDCollectionEnumerator idEnum = elementIDs.GetEnumerator();
					while ( idEnum.MoveNext() )
					{
						// A read that throws leaves null, which the check below rejects, so one
						// broken link does not end the scan.
						object relatedElementId = 0;

                        //catch for situations where the linked element has been deleted out from under it. (when this happens, some sort of corruption occurs
						try
						{
							relatedElementId = ((int)domainElementIDField.GetValue( idEnum.Current ));
						}
						catch 
						{
							relatedElementId = null;
						}

						// The type test and Exists call together drop links that read as a non-int
						// or point at an element no longer in the data set.
						if ( (null != relatedElementId) && ( relatedElementId is int ) && project.DomainDataSet.Exists( (int)relatedElementId ) )
						{
							returnColl.Add((int)relatedElementId);
						}
					}
				}
			}
			catch (Exception exc)
			{
				errorMessage = exc.Message;
			}
			return returnColl;
		}


		/// <summary>
		/// For ponds, when level-pool peak inflow results exist for the active scenario, passes the
		/// peak inflow times to GetPondFillingEmptyingResults together with the active time step in
		/// hours. ICPM peak times are passed the same way when present, and both passes add into
		/// the same result.
		/// </summary>
		internal HmIDCollection GetPondsCurrentlyFilling( IDomainProject project, out string errorMessage, bool forFilling )
		{
			errorMessage = string.Empty;
			HmIDCollection returnVal = new HmIDCollection();
			try
			{
				IDomainElementManager pondManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.PondElementManager);
				int scenarioId = project.DomainDataSet.ScenarioManager.ActiveScenarioID;
				IResultField timeField = (IResultField) pondManager.ResultField("LevelPoolRoutingResults_PeakInflowTime", "LevelPoolRoutingResults");
				IResultField peakField = (IResultField) pondManager.ResultField("LevelPoolRoutingResults_PeakInflow", "LevelPoolRoutingResults");

                // Without level-pool results nothing is computed, and the ICPM check below is
                // never reached either.
                if ( peakField.HasResults( scenarioId ) )
                {
                    INumericalEngine engine = project.DomainDataSet.NumericalEngine( "PondPackNumericalEngine" );

                    double[] timeStepArray = engine.ResultDataConnection.TimeStepsInSeconds( scenarioId );
                    int index = ((IScenario)project.DomainDataSet.ScenarioManager.Element(scenarioId)).ActiveTimeStep;
                    // The active time step indexes the engine's time step array and is converted
                    // from seconds to hours. For example, 5400 s gives 1.5 h; an index out of
                    // range throws and is reported through errorMessage.
                    double timestepAsHours = timeStepArray[index]/3600;

                    HmIDToDoubleHashtable timeResults = (HmIDToDoubleHashtable)timeField.GetValues();
                    IHmIDToDoubleDictionaryEnumerator enumerator = null;
                    enumerator = timeResults.GetEnumerator();

                    GetPondFillingEmptyingResults(forFilling, returnVal, timestepAsHours, enumerator);

                    // The time and peak fields are replaced with the ICPM versions, so the second
                    // pass compares a different set of peak times against the same time step.
                    timeField = (IResultField)pondManager.ResultField( "ICPMRoutingResults_TimeToForwardInflowPeak", "ICPMRoutingResults");
                    peakField = (IResultField)pondManager.ResultField("ICPMRoutingResults_ForwardInflowPeak", "ICPMRoutingResults");

                    if (peakField.HasResults(scenarioId))
                    {
                        timeResults = (HmIDToDoubleHashtable)timeField.GetValues();
                        enumerator = timeResults.GetEnumerator();

                        GetPondFillingEmptyingResults(forFilling, returnVal, timestepAsHours, enumerator);
                    }
                }
            }
			catch ( Exception exc )
			{
		    	errorMessage = exc.Message;
			}

			return returnVal;
		}

		/// <summary>
		/// Applies the pond time-step comparison to junction time-to-peak results and keeps only
		/// IDs whose element type is JunctionChamberElementManager.
		/// </summary>
		internal HmIDCollection GetJunctionsAfterPeak( IDomainProject project, out string errorMessage, bool afterPeak )
		{
			errorMessage = string.Empty;
			HmIDCollection retVal = new HmIDCollection();
			try
			{
				IDomainElementManager junctionManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.JunctionChamberElementManager);
					
				int scenarioId = project.DomainDataSet.ScenarioManager.ActiveScenarioID;
				IResultField timeField = (IResultField) junctionManager.ResultField( "HydrographResults_TimeToPeak", "HydrographResults");
				IResultField resultField = (IResultField) junctionManager.ResultField("HydrographResults_Flow", "HydrographResults");

				if ( resultField.HasResults( scenarioId ) )
				{
							
					INumericalEngine engine = project.DomainDataSet.NumericalEngine("PondPackNumericalEngine");

					double[] timeStepArray = engine.ResultDataConnection.TimeStepsInSeconds(scenarioId);
					int index = ((IScenario)project.DomainDataSet.ScenarioManager.Element(scenarioId)).ActiveTimeStep;
					// Same seconds-to-hours conversion of the active time step as
					// GetPondsCurrentlyFilling.
					double timestepAsHours = timeStepArray[index]/3600;

					HmIDToDoubleHashtable timeResults = (HmIDToDoubleHashtable)timeField.GetValues();
                    IHmIDToDoubleDictionaryEnumerator hashtableEnumerator = null;
                    hashtableEnumerator = timeResults.GetEnumerator();
                    HmIDCollection junctionIds = new HmIDCollection();
                    // The flag is inverted before the call, so afterPeak true reaches the helper
                    // as false.
                    GetPondFillingEmptyingResults(!afterPeak, junctionIds, timestepAsHours, hashtableEnumerator);


                    foreach(int id in junctionIds)
                    {
                        // The filter on element type ensures only junction chamber elements are
                        // returned, whatever IDs the time results contained.
                        if (project.DomainDataSet.DomainElementTypeID(id) == (int)DomainElementType.JunctionChamberElementManager)
                        {
                            retVal.Add(id);
                        }
                    }
				
				}
			}
			catch (Exception exc )
			{
				errorMessage = exc.Message;
			}
			return retVal;
		}

		#endregion
	}
}
