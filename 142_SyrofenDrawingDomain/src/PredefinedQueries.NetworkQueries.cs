/*
 * Runs the predefined drawing and network queries, each returning a collection of element ids.
 * Some queries filter element managers on the active-topology flag. Others read start-node,
 * stop-node or reference-link topology fields so that a picked catchment or link becomes a node to
 * search from. They then build a network builder, from ZendadexNetworkBuilder or from the
 * application's network factory, and pass the search to the class's Get-prefixed helpers. Bad or
 * missing parameters give an empty collection. Some methods catch exceptions and return the
 * message through errorMessage, while others let exceptions reach the caller.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.NumericalMethods;
using Syrofen.Network;
using Syrofen.NetworkBuilder;
using INetworkBuilder = Syrofen.NetworkBuilder.NetworkBuilderBase;
using Syrofen.Support.Library;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Support;
using GraphicsSupport=Syrofen.Support.Support;
using Syrofen.Mapping;
using Syrofen.ProjectWiseFacade;
using Syrofen.Framework.Application;

namespace Syrofen.Drawing.Domain
{
  public partial class PredefinedQueries : Syrofen.Mapping.Support.IPredefinedQueries
  {
      #region IPredefinedQueries Members

      /// <summary>
      /// Gathers the ids of every element whose active-topology flag is false, across all element
      /// types that support that flag. For each such type it refills one shared filter, selects ids
      /// through that type's manager and appends them. An exception stops the loop but keeps the
      /// ids found so far, and the message goes into errorMessage.
      /// </summary>
      public HmIDCollection FindAllInactiveElements(IDomainProject project, out string errorMessage)
      {
          errorMessage = string.Empty;
          DomainElementTypeCollection types = project.DomainDataSet.DomainDataSetType().DomainElementTypes(false);
          DomainElementTypeCollection.IDomainElementTypeCollectionEnumerator enu = types.GetEnumerator();

          HmIDCollection allInactiveElements = new HmIDCollection();
          // A single filter collection serves every type, so it must be cleared before each use or
          // filters built for earlier types would pile up.
          GraphicsSupport.FilterContextCollection contexts = new FilterContextCollection();

          IHmIDDelayedCollection delayedIDs = null;

          try
          {
              while (enu.MoveNext())
              {
                  int typeId= enu.Current.Id;
                  IDomainElementManager manager = project.DomainDataSet.DomainElementManager(typeId);
                  // The alternative type and field type are the same on every pass; only the
                  // element type changes.
                  IAlternativeType alternativeType = project.DomainDataSet.DomainDataSetType().AlternativeType(ModelingDateSetConstants.AlternativeType.HMIActiveTopology);
                  IFieldType fieldType = alternativeType.FieldType(ModelingDateSetConstants.FieldType.HMIActiveTopologyIsActive);

                  // Element types without the active flag are skipped entirely and add nothing to
                  // the result.
                  if (manager.DomainElementType().SupportsFieldType(fieldType.Id, true))
                  {
                      contexts.Clear();
                      IField activeTopologyField = project.DomainDataSet.FieldManager
                          .DomainElementField(ModelingDateSetConstants.FieldName.HMIActiveTopologyIsActive, (int)HmAlternativeID.HMIActiveTopology, typeId);
                      // The filter matches the flag equal to false, which selects inactive
                      // elements only.
                      contexts.Add(activeTopologyField, ComparisonOperator.EqualTo, false);

                      // An empty sort collection is passed, so no sort contexts apply to the
                      // selection.
                      delayedIDs = manager.SelectElementIDs(new SortContextCollection(), contexts);
                      
                      if(delayedIDs != null)
                      {
                          // The cast requires the delayed collection to be an HmIDCollection. If
                          // it is not, the InvalidCastException is caught below like any other
                          // failure.
                          allInactiveElements.AddRange((HmIDCollection)delayedIDs);
                      }
                  }
              }
          }
          catch (Exception exc)
          {
              // allInactiveElements is returned as it stands, so a failure on a later type still
              // returns the ids gathered from earlier types.
              errorMessage = exc.Message;
          }
          finally
          {
              // delayedIDs holds the most recent selection, so this disposes whatever the loop
              // selected last.
              if (delayedIDs != null)
              {
                  delayedIDs.Dispose();
              }
          }

          return allInactiveElements;
      }

      /// <summary>
      /// Finds customers associated with the inactive elements of the five element types listed
      /// below. Inactive ids are gathered per type, as in FindAllInactiveElements, and are then
      /// passed in one call to CustomerSupportLibrary.GetAssociatedCustomers. Unlike
      /// FindAllInactiveElements, any failure discards partial work and returns an empty
      /// collection.
      /// </summary>
      public HmIDCollection FindCustomersAssociatedWithInactiveElements(IDomainProject project, out string errorMessage)
      {
          errorMessage = string.Empty;
          HmIDCollection customerIds = null;
          HmIDCollection inactiveIds = new HmIDCollection();

          IHmIDDelayedCollection delayedIDs = null;
          GraphicsSupport.FilterContextCollection contexts = new FilterContextCollection();
          IDomainDataSet dataSet = project.DomainDataSet;

          // Only these five types are searched. Any other element type can never contribute to the
          // customer lookup.
          DomainElementType[] domainElementTypes = new DomainElementType[]{DomainElementType.IdahoPipeElementManager, DomainElementType.PumpElementManager, DomainElementType.BaseValveElementManager, DomainElementType.ConduitElementManager, DomainElementType.PressurePipeElementManager};

          try
          {
              foreach (DomainElementType type in domainElementTypes)
              {
                  // The enum value is used directly as the element type id that selects the
                  // manager.
                  int typeId = (int)type;
                  IDomainElementManager manager = dataSet.DomainElementManager(typeId);
                  IAlternativeType alternativeType = dataSet.DomainDataSetType().AlternativeType(ModelingDateSetConstants.AlternativeType.HMIActiveTopology);
                  IFieldType fieldType = alternativeType.FieldType(ModelingDateSetConstants.FieldType.HMIActiveTopologyIsActive);
                  
                  if (manager.DomainElementType().SupportsFieldType(fieldType.Id, true))
                  {
                      IField activeTopologyField = dataSet.FieldManager.DomainElementField(ModelingDateSetConstants.FieldName.HMIActiveTopologyIsActive, (int)HmAlternativeID.HMIActiveTopology, typeId);
                      
                      contexts.Clear();
                      contexts.Add(activeTopologyField, ComparisonOperator.EqualTo, false);

                      delayedIDs = manager.SelectElementIDs(new SortContextCollection(), contexts);
                      if(delayedIDs != null)
                      {
                          inactiveIds.AddRange((HmIDCollection)delayedIDs);
                          // The ids of each selection are appended to inactiveIds before that
                          // selection is disposed.
                          delayedIDs.Dispose();
                      }
                  }
              }
              
              // The customer lookup runs once, after every type has been scanned. If any type
              // throws, the lookup is never reached.
              customerIds = CustomerSupportLibrary.GetAssociatedCustomers(dataSet, inactiveIds);
          }
          catch (Exception exc)
          {
              errorMessage = exc.Message;
              // The catch assigns an empty collection, so a failure never returns the initial null
              // value.
              customerIds = new HmIDCollection();
          }
          finally
          {
              if (delayedIDs != null)
              {
                  delayedIDs.Dispose();
              }
          }

          return customerIds;
      }

      /// <summary>
      /// Returns the active isolation valves that have no usable reference link. First the ids of
      /// all active valves are selected. Then the active flag of every link is read, keyed by link
      /// id, along with each valve's reference-link id. A valve is kept when its reference link is
      /// absent, not positive, unknown or inactive. No exception handling is present, so
      /// errorMessage is always empty when the method returns.
      /// </summary>
      public HmIDCollection GetOrphanedIsoValves(IDomainProject project, IMessageHandler messageHandler, out string errorMessage)
      {
          HmIDCollection validOrphanedIsoIds = new HmIDCollection();
          errorMessage = string.Empty;
          IField isActiveField = project.DomainDataSet.FieldManager.DomainElementField(ModelingDateSetConstants.FieldName.HMIActiveTopologyIsActive, (int)HmAlternativeID.HMIActiveTopology, (int)DomainElementType.PressureIsolationValveElementManager);

          // The filter collection is sized for its one entry, which matches active valves only.
          FilterContextCollection filterContextCollection = new Syrofen.Support.Support.FilterContextCollection(1);
          filterContextCollection.Add(isActiveField, ComparisonOperator.EqualTo, true);
          // Getting the ids of all the active isolation valves.
          IHmIDDelayedCollection delayedCollection = project.DomainDataSet.DomainElementManager((int)DomainElementType.PressureIsolationValveElementManager).SelectElementIDs(new Syrofen.Support.Support.SortContextCollection(), filterContextCollection);

          // allIsoIds is built from the selection before the delayed collection is disposed on the
          // next line, and the loop below reads allIsoIds.
          HmIDCollection allIsoIds = new HmIDCollection((HmIDCollection)delayedCollection);
          delayedCollection.Dispose();

          HmIDCollection linkTypeIds= QuerySupportLibrary.GetLinkElementTypeIDs(project);
          // Maps each link id of every link element type to its active flag, so each valve's
          // reference link can be checked without another query.
          IHmIDToObjectDictionary linkActiveIsDictionary = QuerySupportLibrary.GetIsActiveForAllLinks(project, linkTypeIds);
          IField referenceLinkIdField = project.DomainDataSet.FieldManager.DomainElementField(ModelingDateSetConstants.FieldName.HMITopologyReferenceNodeLinkID, (int)HmAlternativeID.HMIDataSetTopology, (int)DomainElementType.PressureIsolationValveElementManager);
          // The reference link id comes from the data-set topology alternative, while the active
          // flag comes from the active-topology alternative.
          IHmIDToObjectDictionary referenceLinkIdDictionary= (IHmIDToObjectDictionary)referenceLinkIdField.GetValues();
          for(int i = 0; i < allIsoIds.Count; i++)
          {
              int isoId= allIsoIds[i];
              object referenceLinkIdObj = referenceLinkIdDictionary[isoId];

              // Three cases mark a valve as orphaned: the value is DBNull, the value is null, or
              // the value is an int that fails the link test below.
              if (referenceLinkIdObj != DBNull.Value)
              {
                  if (referenceLinkIdObj != null)
                  {
                      // If the provided value is NOT DBNull then there IS a reference link for the isolation valve.
                      int referenceLinkID = (int)referenceLinkIdObj;

                      // The test is ordered so that the id is checked for presence before the
                      // dictionary is indexed and its value is cast to bool. Example: a valve
                      // whose link 40 maps to false is added, a valve whose link 41 maps to true
                      // is skipped, and a valve whose link is 0 is added without a lookup.
                      if (referenceLinkID <= 0 || !linkActiveIsDictionary.Contains(referenceLinkID) || !(bool)linkActiveIsDictionary[referenceLinkID])
                      {
                          validOrphanedIsoIds.Add(isoId);
                      }
                  }
                  else
                  {
                      // A null entry means no reference link was found for the valve.
                      validOrphanedIsoIds.Add(isoId);
                  }
              }
              else
              {
                  // A DBNull entry means no reference link is stored for the valve.
                  validOrphanedIsoIds.Add(isoId);
              }
          }

          return validOrphanedIsoIds;
      }


      /// <summary>
      /// Returns all element ids in the domain element ids that satisfy the query.  Used for preset query results.
      /// </summary>
      /// <param name="project">The project.</param>
      /// <param name="queryParameters">Implementation specific parameters.  Results are returned in order specified.</param>
      /// <param name="errorMessage">Any error message.</param>
      /// <returns>A collection of ids that match the query</returns>
      public HmIDCollection FindElementsWithDuplicateLabels(IDomainProject project, IQueryParameter[] queryParameters, out string errorMessage)
      {
          // Unlike the methods above, errorMessage is set to null here, and no path in this method
          // changes it.
          errorMessage = null;

          // Exactly two parameters are required: the element shape type id and the same-parent
          // flag.
          if (queryParameters == null || queryParameters.Length != 2)
          {
              return new HmIDCollection();
          }

          int queryParameterElementShapeTypeId= 0;
          // A non-int value leaves the id at 0. Zero falls inside the group range below, so it is
          // expanded by the helper.
          if (queryParameters[0].Value is int)
          {
              queryParameterElementShapeTypeId = (int)queryParameters[0].Value;
          }

          int[] domainElementTypeIds;
          // Values from -3 to 0 name groups of element types, which the helper expands into
          // several type ids. Any other value is used as a single element type id. For example, 0
          // goes to the helper, while 57 becomes the array {57}.
          if (queryParameterElementShapeTypeId >= -3 && queryParameterElementShapeTypeId <= 0)
          {
              domainElementTypeIds = GetDomainElementTypeIdsForQueryParameterElementShapeTypeId(
                  (Syrofen.Mapping.Support.QueryParameterElementShapeTypeId)queryParameterElementShapeTypeId, project.DomainDataSet);

          }
          else
          {
              domainElementTypeIds = new int[] { queryParameterElementShapeTypeId } ;
          }

          bool sameParentType = false;
          // A non-bool value leaves sameParentType false.
          if (queryParameters[1].Value is bool)
          {
              sameParentType = (bool)queryParameters[1].Value;
          }

          IDomainDataSetSearch search = project.DomainDataSet as IDomainDataSetSearch;

          // The duplicate-label search itself is done by the data set through its
          // IDomainDataSetSearch interface.
          return search.GetElementIDsWithDuplicateLabels(ModelingElementType.DomainElement, domainElementTypeIds, sameParentType);
      }


      /// <summary>
      /// The next five queries each build a fresh ZendadexNetworkBuilder from the current data set.
      /// None of them set errorMessage beyond null, so failures surface as exceptions.
      /// </summary>
      public HmIDCollection FindIsolatedGravityElements(IDomainProject project, out string errorMessage)
      {
          errorMessage = null;

          // The builder is created on every call, so the result reflects the data set as it is at
          // the time of the call.
          INetworkBuilder networkBuilder = new ZendadexNetworkBuilder(project.DomainDataSet);

          return GetFindIsolatedGravityElements(networkBuilder);
      }

      public HmIDCollection FindPressureElementsWithoutGravityReceivingNodes(IDomainProject project, out string errorMessage)
      {
          errorMessage = null;

          // Each call builds its own network builder, as the other network queries do.
          INetworkBuilder networkBuilder = new ZendadexNetworkBuilder(project.DomainDataSet);

          return GetFindPressureElementsWithoutGravityReceivingNodes(networkBuilder);
      }

      public HmIDCollection FindLoopsInNetwork(IDomainProject project, out string errorMessage)
      {
          errorMessage = null;

          // Each call builds its own network builder, as the other network queries do.
          INetworkBuilder networkBuilder = new ZendadexNetworkBuilder(project.DomainDataSet);

          return GetFindLoopsInNetwork(networkBuilder);
      }

      public HmIDCollection FindConnectedNetworkWithoutOutfall(IDomainProject project, out string errorMessage)
      {
          errorMessage = null;

          // Each call builds its own network builder, as the other network queries do.
          INetworkBuilder networkBuilder = new ZendadexNetworkBuilder(project.DomainDataSet);

          return GetFindConnectedNetworkWithoutOutfall(networkBuilder);
      }

      /// <summary>
      /// Traces upstream from one element. A catchment is first replaced by the node stored in its
      /// stop-node topology field. The trace then runs through a storm-sewer network builder
      /// obtained from the application's network factory. Failures inside the trace are logged,
      /// returned through errorMessage and produce an empty result.
      /// </summary>
      public HmIDCollection FindTraceUpstream(IDomainProject project, IQueryParameter[] queryParameters, out string errorMessage)
      {
          errorMessage = null;

          int startElementId = ExtractSingleElement(queryParameters);
          // A start id of zero or less means no element was supplied, so the method stops here
          // without building a network.
          if (startElementId <= 0)
          {
              return new HmIDCollection();
          }

          INetworkFactory networkFactory = ((IMappingApplicationModel)project.ProjectManager.ApplicationModel).FactoryModel.NetworkFactory;
          // The factory's builder is cast to StormSewerNetworkBuilderBase. This cast sits outside
          // the try block, so a failure here reaches the caller.
          StormSewerNetworkBuilderBase networkBuilder = (StormSewerNetworkBuilderBase)networkFactory.NewNetworkBuilder(project.DomainDataSet);

          // The check runs against the type of the originally picked element, before any catchment
          // is replaced by its node. A type the builder rejects gives an empty result and leaves
          // errorMessage null.
          if (networkBuilder.CanSearchStartAtNode(project.DomainDataSet.DomainElementTypeID(startElementId)))
          {
              if (project.DomainDataSet.DomainElementTypeID(startElementId) == (int)DomainElementType.Subcatchment
                  || project.DomainDataSet.DomainElementTypeID(startElementId) == (int)DomainElementType.GravityCatchment)
              {
                  // The stop-node field is read through the LinearAssetStructural manager, even
                  // though the element being read is a catchment.
                  IDomainElementManager manager = project.DomainDataSet.DomainElementManager((int)DomainElementType.LinearAssetStructural);
                  IField subcatchmentConnectionNodeField = manager.DomainElementField(
                      ModelingDateSetConstants.FieldName.HMITopologyStopNodeID, 
                      ModelingDateSetConstants.AlternativeType.HMIDataSetTopology);
                  startElementId = (int)subcatchmentConnectionNodeField.GetValue(startElementId);
              }

              // Only the trace call is guarded. Exceptions from the catchment conversion above
              // propagate to the caller.
              try
              {
                  return GetFindTraceUpstream(project.DomainDataSet, networkBuilder, networkFactory, startElementId);
              }
              catch (Exception exc)
              {
                  // The exception is logged at Release level before its message is returned to the
                  // caller.
                  TraceLibrary.WriteLine(HmTraceLevel.Release, this, "FindTraceUpstream", exc);
                  errorMessage = exc.Message;
              }
          }
          
          return new HmIDCollection();
      }

      /// <summary>
      /// Mirrors FindTraceUpstream, except that a catchment is replaced by the node in its
      /// start-node field rather than its stop-node field.
      /// </summary>
      public HmIDCollection FindTraceDownstream(IDomainProject project, IQueryParameter[] queryParameters, out string errorMessage)
      {
          errorMessage = null;

          int startElementId = ExtractSingleElement(queryParameters);
          if (startElementId <= 0)
          {
              return new HmIDCollection();
          }

          INetworkFactory networkFactory = ((IMappingApplicationModel)project.ProjectManager.ApplicationModel).FactoryModel.NetworkFactory;
          StormSewerNetworkBuilderBase networkBuilder = (StormSewerNetworkBuilderBase)networkFactory.NewNetworkBuilder(project.DomainDataSet);

          // As in the upstream trace, this check applies to the picked element's own type.
          if (networkBuilder.CanSearchStartAtNode(project.DomainDataSet.DomainElementTypeID(startElementId)))
          {
              if (project.DomainDataSet.DomainElementTypeID(startElementId) == (int)DomainElementType.Subcatchment
                  || project.DomainDataSet.DomainElementTypeID(startElementId) == (int)DomainElementType.GravityCatchment)
              {
                  IDomainElementManager manager = project.DomainDataSet.DomainElementManager((int)DomainElementType.LinearAssetStructural);
                  IField subcatchmentConnectionNodeField = manager.DomainElementField(
                      ModelingDateSetConstants.FieldName.HMITopologyStartNodeID,
                      ModelingDateSetConstants.AlternativeType.HMIDataSetTopology);
                  // Downstream tracing starts from the catchment's start node, whereas the
                  // upstream trace uses the stop node.
                  startElementId = (int)subcatchmentConnectionNodeField.GetValue(startElementId);
              }

              try
              {
                  return GetFindTraceDownstream(project.DomainDataSet, networkBuilder, networkFactory, startElementId);
              }
              catch (Exception exc)   
              {
                  TraceLibrary.WriteLine(HmTraceLevel.Release, this, "FindTraceDownstream", exc);
                  errorMessage = exc.Message;
              }
          }

          return new HmIDCollection();
      }


      /// <summary>
      /// Finds the elements connected to one element within its subnetwork. For catchments, it
      /// first chooses which end of the catchment connection to search from. The value is cast
      /// straight to int with no DBNull or null check, so it must hold a boxed int.
      /// </summary>
      public HmIDCollection FindConnectedElementsInSubnetwork(IDomainProject project, IQueryParameter[] queryParameters, out string errorMessage)
      {
          errorMessage = null;

          if (queryParameters == null || queryParameters.Length != 1)
          {
              return new HmIDCollection();
          }

          // Just pass-in part of the algorithm...
          int startElementId = (int)queryParameters[0].Value;

          // Catchments are not searched directly. The search starts from the node their connection
          // reaches.
          if(project.DomainDataSet.DomainElementTypeID(startElementId) == (int)DomainElementType.Subcatchment
              || project.DomainDataSet.DomainElementTypeID(startElementId)== (int)DomainElementType.GravityCatchment)
          {
              IDomainElementManager manager = project.DomainDataSet.DomainElementManager((int)DomainElementType.LinearAssetStructural);
              IField subcatchmentConnectionNodeField = manager.DomainElementField(
                  ModelingDateSetConstants.FieldName.HMITopologyStartNodeID, 
                  ModelingDateSetConstants.AlternativeType.HMIDataSetTopology);

              // The picked id is kept here because startElementId is overwritten on the next line
              // and the stop node must still be read for the picked element.
              int selectedId = startElementId;
              startElementId = (int)subcatchmentConnectionNodeField.GetValue(startElementId);

              int connectedNodeTypeId= project.DomainDataSet.DomainElementTypeID(startElementId);

              IField stopNodeFld = manager.DomainElementField(
                  ModelingDateSetConstants.FieldName.HMITopologyStopNodeID,
                  ModelingDateSetConstants.AlternativeType.HMIDataSetTopology);

              // For a gravity catchment, a start node of one of the four listed types is replaced
              // by the catchment's stop node. For example, a gravity catchment whose start node is
              // an OutfallElementManager is searched from its stop node.
              if(project.DomainDataSet.DomainElementTypeID(selectedId) == (int)DomainElementType.GravityCatchment)
              {
                  switch ((DomainElementType)connectedNodeTypeId)
                  {
                      case DomainElementType.Pipehead:
                      case DomainElementType.OutfallElementManager:
                      case DomainElementType.PressureSewerNode:
                      case DomainElementType.IdahoTankElementManager:
                          startElementId = (int)stopNodeFld.GetValue(selectedId);   
                          break;
                      default:
                          break;
                  }    
              }
              else if(project.DomainDataSet.DomainElementTypeID(selectedId) == (int)DomainElementType.Subcatchment)
              {
                  // A subcatchment follows the same rule with a different set of four node types.
                  // Any other node type keeps the start node.
                  switch ((DomainElementType)connectedNodeTypeId)
                  {
                      case DomainElementType.IdahoJunctionElementManager:
                      case DomainElementType.Typical:
                      case DomainElementType.System:
                      case DomainElementType.PipeJunction:
                          startElementId = (int)stopNodeFld.GetValue(selectedId);   
                          break;
                      default:
					   break;
                  } 
              }
          }
     
          // The builder is created only after startElementId is final.
          INetworkBuilder networkBuilder = new ZendadexNetworkBuilder(project.DomainDataSet);

          return GetFindConnectedElementsInSubnetwork(networkBuilder, startElementId);
      }

      public HmIDCollection FindGravitySubnetworkWithMoreThanOneOutfallOrWetWell(IDomainProject project, out string errorMessage)
      {
          errorMessage = null;

          INetworkBuilder networkBuilder = new ZendadexNetworkBuilder(project.DomainDataSet);

          return GetFindGravitySubnetworkWithMoreThanOneOutfallOrWetWell(networkBuilder);
      }

      /// <summary>
      /// Returns all those connected to the ids sent as parameter
      /// </summary>
      /// <param name="drawingQueryType">The type of query.</param>
      /// <param name="project">The project for which queries are run.</param>
      /// <param name="queryParameters">Implementation specific parameters.  Results are returned in order specified.</param>
      /// <param name="errorMessage">Any error message.</param>
      /// <returns>A collection of ids that match the query</returns>
      public HmIDCollection FindConnectedIds(DrawingQueryType drawingQueryType, IDomainProject project, IQueryParameter[] queryParameters, out string errorMessage)
      {
          IDomainDataSet domainDataSet = project.DomainDataSet;
          errorMessage = null;
          if (queryParameters == null || queryParameters.Length != 1)
          {
              return new HmIDCollection();
          }

          // Just pass-in part of the algorithm...
          int originElementId = (int)queryParameters[0].DefaultValue;
          // DBNull.Value is a single shared instance, so a reference comparison is enough to
          // detect it.
          if (queryParameters[0].Value == DBNull.Value)
          {
              return new HmIDCollection();
          }
          if (queryParameters[0].Value == null)
          {
              return new HmIDCollection();
          }
          originElementId = (int)queryParameters[0].Value;
          // An id missing from the data set gives an empty result before any network is built.
          if (!domainDataSet.Exists(originElementId))
          {
              return new HmIDCollection();
          }

          INetworkFactory networkFactory = ((IMappingApplicationModel)project.ProjectManager.ApplicationModel).FactoryModel.NetworkFactory;
          NetworkBuilderBase networkBuilder = networkFactory.NewNetworkBuilder(domainDataSet);

          // searchStartingId holds the element's type id, which is used only to look up its shape
          // type.
          int searchStartingId = domainDataSet.DomainElementTypeID(originElementId);
          // Links are polyline elements. They are replaced by an end node through
          // FindSearchStartIdForLink, which prefers the stop node.
          if (domainDataSet.DomainDataSetType().DomainElementType(searchStartingId).DomainElementShapeType() == DomainElementShapeType.Polyline)
          {
              originElementId = FindSearchStartIdForLink(project, originElementId, false);
          }

          // The active check runs on the node after any link replacement, not on the element that
          // was picked.
          if (!CheckIfNodeIsActive(project.DomainDataSet, originElementId))
          {
              // Need to be able to find nodes that are not active as active nodes.
              return new HmIDCollection();
          }

          // The network is created here and cast to HmiNetwork for the helper, so the factory's
          // network must be of that type.
          INetwork network = networkBuilder.CreateNetwork();

          return GetFindConnectedIds(project, (HmiNetwork)network, originElementId);
      }

      /// <summary>
      /// Returns all those disconnected to the ids sent as parameter
      /// </summary>
      /// <param name="drawingQueryType">The type of query.</param>
      /// <param name="project">The project for which queries are run.</param>
      /// <param name="queryParameters">Implementation specific parameters.  Results are returned in order specified.</param>
      /// <param name="errorMessage">Any error message.</param>
      /// <returns>A collection of ids that match the query</returns>
      public HmIDCollection FindDisconnectedIds(DrawingQueryType drawingQueryType, IDomainProject project, IQueryParameter[] queryParameters, out string errorMessage)
      {
          IDomainDataSet domainDataSet = project.DomainDataSet;
          errorMessage = null;
          if (queryParameters == null || queryParameters.Length != 1)
          {
              return new HmIDCollection();
          }

          // Just pass-in part of the algorithm...
          int originElementId = (int)queryParameters[0].DefaultValue;
          if (queryParameters[0].Value == DBNull.Value)
          {
              return new HmIDCollection();
          }
          if (queryParameters[0].Value == null)
          {
              return new HmIDCollection();
          }
          originElementId = (int)queryParameters[0].Value;
          if (!domainDataSet.Exists(originElementId))
          {
              return new HmIDCollection();
          }

          INetworkFactory networkFactory = ((IMappingApplicationModel)project.ProjectManager.ApplicationModel).FactoryModel.NetworkFactory;
          NetworkBuilderBase networkBuilder = networkFactory.NewNetworkBuilder(domainDataSet);

          int searchStartingId = domainDataSet.DomainElementTypeID(originElementId);
          if (domainDataSet.DomainDataSetType().DomainElementType(searchStartingId).DomainElementShapeType() == DomainElementShapeType.Polyline)
          {
              originElementId = FindSearchStartIdForLink(project, originElementId, false);
          }

          if (!CheckIfNodeIsActive(project.DomainDataSet, originElementId))
          {
              // Need to be able to find nodes that are not active as active nodes.
              return new HmIDCollection();
          }

          return GetFindDisconnectedIds(project, networkBuilder, originElementId);
      }

      /// <summary>
      /// Picks one end node of a link to start a search from. The preferred end is the start node
      /// when startNodeFirst is true and the stop node otherwise. If the preferred end is a
      /// LinearAssetNode, the other end is used instead. Every call in this class passes false, so
      /// the stop node is preferred.
      /// </summary>
      private int FindSearchStartIdForLink(IDomainProject project, int originElementId, bool startNodeFirst)
      {
          int startElementId;
          IField startNodeField;
          // The topology fields are read through the LinearAssetStructural manager, whatever the
          // link's own type is.
          IDomainElementManager manager = project.DomainDataSet.DomainElementManager((int)DomainElementType.LinearAssetStructural);
          if (startNodeFirst)
          {
              startNodeField = manager.DomainElementField(Syrofen.Domain.ModelingObjects.ModelingDateSetConstants.FieldName.HMITopologyStartNodeID,
              Syrofen.Domain.ModelingObjects.ModelingDateSetConstants.AlternativeType.HMIDataSetTopology);
          }
          else
          {
              startNodeField = manager.DomainElementField(Syrofen.Domain.ModelingObjects.ModelingDateSetConstants.FieldName.HMITopologyStopNodeID,
              Syrofen.Domain.ModelingObjects.ModelingDateSetConstants.AlternativeType.HMIDataSetTopology);
          }

          // Example: with startNodeFirst false, if link 30 has stop node 8 and node 8 is not a
          // LinearAssetNode, the result is 8.
          int tmpId = (int)startNodeField.GetValue(originElementId);
          // If node 8 is a LinearAssetNode, the start node of link 30 is returned. That other end
          // is not checked for type.
          if (project.DomainDataSet.DomainElementTypeID(tmpId) != (int)DomainElementType.LinearAssetNode)
          {
              startElementId = tmpId;
          }
          else
          {
              IField endNodeField;
              if (startNodeFirst)
              {
                  endNodeField = manager.DomainElementField(Syrofen.Domain.ModelingObjects.ModelingDateSetConstants.FieldName.HMITopologyStopNodeID,
                  Syrofen.Domain.ModelingObjects.ModelingDateSetConstants.AlternativeType.HMIDataSetTopology);
              }
              else
              {
                  endNodeField = manager.DomainElementField(Syrofen.Domain.ModelingObjects.ModelingDateSetConstants.FieldName.HMITopologyStartNodeID,
                  Syrofen.Domain.ModelingObjects.ModelingDateSetConstants.AlternativeType.HMIDataSetTopology);
              }
              startElementId = (int)endNodeField.GetValue(originElementId);
          }
          return startElementId;
      }

      /// <summary>
      /// Returns all those on shortest path between to ids sent as parameter
      /// </summary>
      /// <param name="drawingQueryType">The type of query.</param>
      /// <param name="project">The project for which queries are run.</param>
      /// <param name="queryParameters">Implementation specific parameters.  Results are returned in order specified.</param>
      /// <param name="errorMessage">Any error message.</param>
      /// <returns>A collection of ids that match the query</returns>
      public HmIDCollection FindShortestPathIds(DrawingQueryType drawingQueryType, IDomainProject project, IQueryParameter[] queryParameters, bool forProfilePath, out string errorMessage)
      {
          errorMessage = null;
          if (queryParameters == null || queryParameters.Length != 2)
          {
              return new HmIDCollection();
          }

          // Just pass-in part of the algorithm...
          int startId = (int)queryParameters[0].DefaultValue;
          int stopId = (int)queryParameters[1].DefaultValue;
          if (queryParameters[0].Value == DBNull.Value)
          {
              return new HmIDCollection();
          }
          if (queryParameters[0].Value == null)
          {
              return new HmIDCollection();
          }
          if (queryParameters[1].Value == DBNull.Value)
          {
              return new HmIDCollection();
          }
          if (queryParameters[1].Value == null)
          {
              return new HmIDCollection();
          }
          startId = (int)queryParameters[0].Value;
          stopId = (int)queryParameters[1].Value;
          if (!project.DomainDataSet.Exists(startId))
          {
              return new HmIDCollection();
          }
          if (!project.DomainDataSet.Exists(stopId))
          {
              return new HmIDCollection();
          }

          INetworkFactory networkFactory;
          NetworkBuilderBase networkBuilder;
          // This branch and the final else branch do the same thing.
          if (drawingQueryType == DrawingQueryType.FindShortestWaterGraphicalPath)
          {
              networkFactory = ((IMappingApplicationModel)project.ProjectManager.ApplicationModel).FactoryModel.NetworkFactory;
              networkBuilder = networkFactory.NewNetworkBuilder(project.DomainDataSet);
              return GetFindShortestPathIds(networkBuilder, startId, stopId, project, forProfilePath);
          }
          else if (drawingQueryType == DrawingQueryType.FindShortestGraphicalPath)
          {
              // The array passed on holds exactly two parameters, so FindShortestPath keeps
              // ignoreFlow true on this route. Unlike the other branches, it also rejects equal
              // ids and converts links to nodes.
              return FindShortestPath(project, queryParameters, forProfilePath, out errorMessage);
          }
          else
          {
              networkFactory = ((IMappingApplicationModel)project.ProjectManager.ApplicationModel).FactoryModel.NetworkFactory;
              networkBuilder = networkFactory.NewNetworkBuilder(project.DomainDataSet);
              return GetFindShortestPathIds(networkBuilder, startId, stopId, project, forProfilePath);
          }
      }

      /// <summary>
      /// Returns all those on shortest path between to ids sent as parameter
      /// </summary>
      /// <param name="project">The project for which queries are run.</param>
      /// <param name="queryParameters">Implementation specific parameters.  Results are returned in order specified.</param>
      /// <param name="errorMessage">Any error message.</param>
      /// <returns>A collection of ids that match the query</returns>
      public HmIDCollection FindShortestPath(IDomainProject project, IQueryParameter[] queryParameters, bool forProfilePath, out string errorMessage)
      {
          IDomainDataSet domainDataSet = project.DomainDataSet;

          errorMessage = null;
          // Two or more parameters are accepted. A third, if present, is read as the ignoreFlow
          // flag.
          if (queryParameters == null || queryParameters.Length < 2)
          {
              return new HmIDCollection();
          }

          // Just pass-in part of the algorithm...
          int startId = (int)queryParameters[0].DefaultValue;
          int stopId = (int)queryParameters[1].DefaultValue;
          if (queryParameters[0].Value == DBNull.Value)
          {
              return new HmIDCollection();
          }
          if (queryParameters[0].Value == null)
          {
              return new HmIDCollection();
          }
          if (queryParameters[1].Value == DBNull.Value)
          {
              return new HmIDCollection();
          }
          if (queryParameters[1].Value == null)
          {
              return new HmIDCollection();
          }
          startId = (int)queryParameters[0].Value;
          stopId = (int)queryParameters[1].Value;
          if (!domainDataSet.Exists(startId))
          {
              return new HmIDCollection();
          }
          if (!domainDataSet.Exists(stopId))
          {
              return new HmIDCollection();
          }
          // Equality is tested on the picked ids, before any link conversion. For example, links
          // 30 and 31 that both end at node 8 pass this test and then both become node 8.
          if (startId == stopId)
          {
              return new HmIDCollection();
          }

          int searchStartingId = domainDataSet.DomainElementTypeID(startId);
          if (domainDataSet.DomainDataSetType().DomainElementType(searchStartingId).DomainElementShapeType() == DomainElementShapeType.Polyline)
          {
              startId = FindSearchStartIdForLink(project, startId, false);
          }
          
          int stopSearchingId = domainDataSet.DomainElementTypeID(stopId);
          if (domainDataSet.DomainDataSetType().DomainElementType(stopSearchingId).DomainElementShapeType() == DomainElementShapeType.Polyline)
          {
              stopId = FindSearchStartIdForLink(project, stopId, false);
          }

          bool ignoreFlow = true;
          // The third parameter's Value is cast straight to bool, so it must hold one.
          if (queryParameters.Length > 2)
          {
              ignoreFlow = (bool)queryParameters[2].Value;
          }
          
          INetworkFactory networkFactory = ((IMappingApplicationModel)project.ProjectManager.ApplicationModel).FactoryModel.NetworkFactory;
          NetworkBuilderBase networkBuilder = networkFactory.NewNetworkBuilder(domainDataSet);
          
          // Both ends are checked after conversion, and either inactive node gives an empty
          // result.
          if (!CheckIfNodeIsActive(project.DomainDataSet, startId)
            || !CheckIfNodeIsActive(project.DomainDataSet, stopId))
          {
              // Need to be able to find nodes that are not active as active nodes.
              return new HmIDCollection();
          }

          return GetFindShortestPath(domainDataSet, networkBuilder, networkFactory, startId, stopId, ignoreFlow, forProfilePath);
      }

      /// <summary>
      /// Runs the shortest path query between two ids and passes the results to the delegate.
      /// </summary>
      /// <param name="drawingQueryType">The type of query.</param>
      /// <param name="project">The project for which queries are run.</param>
      public void FindShortestPathIds(DrawingQueryType drawingQueryType, IDomainProject project, IFeatureManager featureManager, IMessageHandler messageHandler, int optionalStartId, int optionalStopId, QueryResultsDelegate queryResultsDelegate, bool tryReverseOrderIfNoPath, bool forProfilePath)
      {
          // Without a delegate there is nowhere to send results, so nothing runs.
          if (queryResultsDelegate == null)
          {
              return;
          }

          // A missing or non-positive id is stored as -1 in the parameter.
          IQueryParameter startElementParameter = new QueryParameter(
              "findShortestPathStartParameter", 
              "findShortestPathStartParameter", 
              typeof(int), Unit.None, string.Empty, 
              "findShortestPathStartParameterDescription",
              optionalStartId > 0 ? optionalStartId : -1);
          IQueryParameter stopElementParameter = new QueryParameter(
                "findShortestPathStopParameter",
                "findShortestPathStopParameter",
                typeof(int), Unit.None, string.Empty,
                "findShortestPathStartParameterDescription",
                optionalStopId > 0 ? optionalStopId : -1);
 
          // The direct path runs only when both ids are positive. If either is missing, the query
          // element handles the request.
          if (optionalStartId > 0 && optionalStopId > 0)
          {
              string errorMessage;
              HmIDCollection ids= FindShortestPathIds(
                  drawingQueryType, project,
                  new IQueryParameter[] { startElementParameter, stopElementParameter },
                  forProfilePath,
                  out errorMessage);

              // The retry swaps the parameter order, so the stop id becomes the start. Its
              // errorMessage replaces the one from the first run.
              if (tryReverseOrderIfNoPath)
              {
                  // A null or empty first result both trigger the reverse attempt.
                  if (ids== null || ids.Count <= 0)
                  {
                      ids = FindShortestPathIds(
                          drawingQueryType, project,
                          new IQueryParameter[] { stopElementParameter, startElementParameter },
                          forProfilePath,
                          out errorMessage);
                  }
              }

              queryResultsDelegate(ids, errorMessage);
          }
          else
          {
              // The query element receives both parameters and the delegate, and its Execute call
              // is responsible for producing and returning the results.
              DrawingQueryElement queryElement = new DrawingQueryElement(featureManager, 
                  1, 
                  drawingQueryType, 
                  false, 
                  string.Empty, -1, string.Empty);
              queryElement.AddParameter(startElementParameter);
              queryElement.AddParameter(stopElementParameter);
              queryElement.Execute(project, project.NumericPresentationManager, messageHandler, queryResultsDelegate);
          }
      }

      /// <summary>
      /// Traces upstream from one existing element. For JunctionRoutingTraceUpstream, a gravity
      /// catchment or lateral link is replaced by its start node, and the trace runs with a factory
      /// builder. For every other query type, a subcatchment or channel is replaced by its start
      /// node, and a helper that takes no builder runs the trace.
      /// </summary>
      public HmIDCollection FindTraceUpstreamIds(DrawingQueryType drawingQueryType, IDomainProject project, IQueryParameter[] queryParameters, out string errorMessage)
      {
          errorMessage = null;
          if (queryParameters == null || queryParameters.Length != 1)
          {
              return new HmIDCollection();
          }

          int originElementId = (int)queryParameters[0].DefaultValue;
          if (queryParameters[0].Value == DBNull.Value)
          {
              return new HmIDCollection();
          }
          if (queryParameters[0].Value == null)
          {
              return new HmIDCollection();
          }
          originElementId = (int)queryParameters[0].Value;
          // Existence is checked on the picked element, not on the node it may be replaced with.
          if (!project.DomainDataSet.Exists(originElementId))
          {
              return new HmIDCollection();
          }

          if (drawingQueryType == DrawingQueryType.JunctionRoutingTraceUpstream)
          {
              // This branch returns directly, so the subcatchment and channel replacement below
              // never applies to this query type.
              if (project.DomainDataSet.DomainElementTypeID(originElementId) == (int)DomainElementType.GravityCatchment
                  || project.DomainDataSet.DomainElementTypeID(originElementId) == (int)DomainElementType.LateralLinkElementManager)
              {
                  IDomainElementManager manager = project.DomainDataSet.DomainElementManager((int)DomainElementType.LinearAssetStructural);
                  IField subcatchmentConnectionNodeField = manager.DomainElementField(
                      ModelingDateSetConstants.FieldName.HMITopologyStartNodeID,
                      ModelingDateSetConstants.AlternativeType.HMIDataSetTopology);
                  originElementId = (int)subcatchmentConnectionNodeField.GetValue(originElementId);
              }
              INetworkFactory networkFactory = ((IMappingApplicationModel)project.ProjectManager.ApplicationModel).FactoryModel.NetworkFactory;
              NetworkBuilderBase networkBuilder = networkFactory.NewNetworkBuilder(project.DomainDataSet);
              return GetTraceUpstreamIds(project, networkBuilder, originElementId, project.DomainDataSet);
          }
          // Only reached for query types other than JunctionRoutingTraceUpstream.
          if (project.DomainDataSet.DomainElementTypeID(originElementId) == (int)DomainElementType.Subcatchment
              || project.DomainDataSet.DomainElementTypeID(originElementId) == (int)DomainElementType.ChannelElementManager)
          {
              IDomainElementManager manager = project.DomainDataSet.DomainElementManager((int)DomainElementType.LinearAssetStructural);
              IField subcatchmentConnectionNodeField = manager.DomainElementField(
                  ModelingDateSetConstants.FieldName.HMITopologyStartNodeID,
                  ModelingDateSetConstants.AlternativeType.HMIDataSetTopology);
              originElementId = (int)subcatchmentConnectionNodeField.GetValue(originElementId);
          }

          return GetTraceUpstreamIdsWithoutResults(project, originElementId);
      }
      #endregion
  }
}
