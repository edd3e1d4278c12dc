/*
 * Specializes the storm sewer domain manager for this product. It decides which element types
 * count as links or polygons, which may morph, and which link type carries control structures. It
 * also supplies the product's own undoable add and move actions and its link connectivity manager.
 * When fields are copied between two elements, the base copy runs first and then the inflow list
 * and sanitary loads collections are copied through their own fields. When a link morphs, a
 * post-morph action runs after the base step, and new links receive every breakline of the current
 * project as 3D point arrays.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewer.Drawing;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Support.Drawing;
using Syrofen.StormSewerProduct.Support.Actions.Drawing;

namespace Syrofen.StormSewerProduct.Drawing
{
    public class StormSewerProductDomainManager : StormSewerDomainManager
    {
        public StormSewerProductDomainManager(IDomainApplicationModel aapplicationModel)
            : base(aapplicationModel)
        {
        }

        /// <summary>
        /// The project argument is not used; the manager always comes from CurrentProject's domain
        /// data set, whichever project is passed.
        /// </summary>
        protected override IDomainElementManager GetManager(int elementTypeID, ILabeledElementDomainProject project)
        {
            return CurrentProject.DomainDataSet.DomainElementManager(elementTypeID);
        }

        protected override bool IsLinkElementType( int elementTypeID )
        {
            // Exactly these five types are links; every other type ID, including one with no
            // matching enum member, returns false.
            switch ( (DomainElementType)elementTypeID )
            {
                case DomainElementType.ConduitElementManager:
                case DomainElementType.ControlStructure:
                case DomainElementType.Energy_Elhp_Weir:
                case DomainElementType.PumpElementManager:
                case DomainElementType.StressPipe:
                    return true;
                default:
                    return false;
            }
        }

        protected override bool IsPolygonElementType(int elementTypeID)
        {
            // Exactly these four types are polygons; any other ID returns false.
            if( elementTypeID == (int)Syrofen.Domain.DomainElementType.Subcatchment 
                || elementTypeID == (int)Syrofen.Domain.DomainElementType.Swale 
                || elementTypeID == (int)Syrofen.Domain.DomainElementType.Basin
                || elementTypeID == (int)Syrofen.Domain.DomainElementType.PondElementManager)
            {
                return true;
            }
            return false;
        }

        protected override LinkConnectivityManager NewLinkConnectivityManager()
        {
            return new StormSewerProductLinkConnectivityManager();
        }

        protected override bool DoesLinkTypeSupportControlStructure(int linkElementTypeId)
        {
            // Only the conduit type can carry a control structure; the other four link types from
            // IsLinkElementType return false.
            return linkElementTypeId == (int)DomainElementType.ConduitElementManager;
        }
        
        protected override void PostProcessCommonFieldDescriptors(FieldDescriptor[] commonFieldDescriptors, IDomainElementManager sourceManager, IDomainElementManager targetManager, int sourceID, int targetID)
        {
            // The base handling of the common fields runs first, and the two collection copies
            // below are added on top of it.
            base.PostProcessCommonFieldDescriptors(commonFieldDescriptors, sourceManager, targetManager, sourceID, targetID);

            // FieldDescriptor is a value type here, so null means the field is not among the
            // common descriptors and its copy is skipped.
            FieldDescriptor? inflowListFieldDescriptor = null;
            FieldDescriptor? sanitaryLoadsFieldDescriptor = null;
            
            // One pass finds both collection fields by exact name; if a name appeared twice, the
            // later descriptor would win.
            for (int i = 0; i < commonFieldDescriptors.Length; i++)
            {
                if (commonFieldDescriptors[i].FieldName == "InflowList")
                {
                    inflowListFieldDescriptor = commonFieldDescriptors[i];
                }
                if (commonFieldDescriptors[i].FieldName == "SanitaryLoads")
                {
                    sanitaryLoadsFieldDescriptor = commonFieldDescriptors[i];
                }
            }

            if (inflowListFieldDescriptor != null)
            {
                // Example: with InflowList and SanitaryLoads both present, the inflow list is
                // copied first and then the loads; with neither present, the method does no more
                // than the base.
                CopyInflowListData(inflowListFieldDescriptor.Value, sourceManager, targetManager, sourceID, targetID);
            }
            if (sanitaryLoadsFieldDescriptor != null)
            {
                CopySanitaryLoadsData(sanitaryLoadsFieldDescriptor.Value, sourceManager, targetManager, sourceID, targetID);
            }
        }

        protected override void PostProcessCommonLinkFieldDescriptors(FieldDescriptor[] commonFieldDescriptors, IDomainElementManager previousLinkManager, IDomainElementManager newLinkManager, int previousID, int newLinkID)
        {
            base.PostProcessCommonLinkFieldDescriptors(commonFieldDescriptors, previousLinkManager, newLinkManager, previousID, newLinkID);
            // After the base link step, a post-morph action is built from the same descriptors,
            // managers and IDs and executed right away.
            PostMorphLinkAction morphLinkAction = ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetPostMorphLinkAction(commonFieldDescriptors, previousLinkManager, newLinkManager, previousID, newLinkID);
            morphLinkAction.Execute();
        }

        protected override UndoableDomainElementAddNodeAction GetUndoableDomainElementAddNodeAction(int elementTypeID, IDomainElementManager amanager, DomainElementEventChannel domainElementEventChannel, ILabeledElementDomainProject project, string label, GeometryPoint point)
        {
            // Each of the four factory methods returns the storm sewer subclass of the requested
            // action with the same arguments.
            return new StormSewerUndoableDomainElementAddNodeAction(elementTypeID, amanager, domainElementEventChannel, project, label, point);
        }

        protected override UndoableDomainElementMoveNodeAction GetUndoableDomainElementMoveNodeAction(int elementTypeID, HmIDCollection elementIds, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, GeometryPoint offset)
        {
            return new StormSewerUndoableDomainElementMoveNodeAction(elementTypeID, elementIds, manager, channel, project, offset);
        }

        protected override UndoableDomainElementAddLinkAction GetUndoableDomainElementAddLinkAction(int linkElementTypeID, IDomainElementManager amanager, DomainElementEventChannel domainElementEventChannel, ILabeledElementDomainProject project, string label, GeometryPoint[] points, int startNodeID, int stopNodeID, IDomainElementManager startNodeManager, IDomainElementManager stopNodeManager, int stopNodeAttachedLinkCount)
        {
            // The channel passed on is ApplicationModel.DomainElementEventChannel, not the
            // domainElementEventChannel argument, and the breaklines are read at the moment each
            // add-link action is created.
            return new StormSewerUndoableDomainElementAddLinkAction(
                linkElementTypeID, 
                amanager, 
                ApplicationModel.DomainElementEventChannel, 
                project, 
                label, 
                points, 
                startNodeID, 
                stopNodeID, 
                startNodeManager, 
                stopNodeManager, 
                stopNodeAttachedLinkCount,
                GetBreaklines());
        }

        protected override UndoableDomainElementMoveLinkAction GetUndoableDomainElementMoveLinkAction(int elementTypeID, HmIDCollection elementIds, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, GeometryPoint offset)
        {
            return new StormSewerUndoableDomainElementMoveLinkAction(elementTypeID, elementIds, manager, channel, project, offset);
        }

        protected override AllowMorphResult CanMorphNode(int newNodeElementTypeID, int previousNodeType, int previousNodeId, ILabeledElementDomainProject project)
        {
            // A River on either side returns No before the base rules are consulted; for example,
            // morphing a River into another node type is rejected, as is morphing any node into a
            // River.
            if (!IsElementTypeAllowedToMorph(newNodeElementTypeID) ||
                !IsElementTypeAllowedToMorph(previousNodeType))
            {
                return AllowMorphResult.No;
            }
            return base.CanMorphNode( newNodeElementTypeID, previousNodeType, previousNodeId, project );
        }

        protected IList<GeometryPoint3D[]> GetBreaklines()
        {
            // The cast throws InvalidCastException if the current project is not a
            // StormSewerProductProject; false is passed through to GetAllGeometry3DPoints
            // unchanged.
            return ((StormSewerProductProject)CurrentProject).BreaklinesManager.GetAllGeometry3DPoints(false);
        }

        protected bool IsElementTypeAllowedToMorph(int elementType)
        {
            // River is the only type barred from morphing; every other ID returns true.
            if (elementType == (int)DomainElementType.River)
            {
                return false;
            }
            return true;
        }

        private void CopySanitaryLoadsData(FieldDescriptor fieldDescriptor, IDomainElementManager sourceManager, IDomainElementManager targetManager, int sourceID, int targetID)
        {
            // Both managers are asked for the field by the descriptor's name and Descriptor1. The
            // as cast yields null when a manager lacks the field or it is not a sanitary loads
            // collection, and then nothing is copied and no error is raised.
            ISanitaryLoadsCollectionField sourceSanitaryLoadsCollectionField = sourceManager.DomainElementField(fieldDescriptor.FieldName, fieldDescriptor.Descriptor1) as ISanitaryLoadsCollectionField;
            ISanitaryLoadsCollectionField targetSanitaryLoadsCollectionField = targetManager.DomainElementField(fieldDescriptor.FieldName, fieldDescriptor.Descriptor1) as ISanitaryLoadsCollectionField;

            if (sourceSanitaryLoadsCollectionField != null && targetSanitaryLoadsCollectionField != null)
            {
                targetSanitaryLoadsCollectionField.CopyFrom(sourceSanitaryLoadsCollectionField, sourceID, targetID);
            }
        }

        private void CopyInflowListData(FieldDescriptor fieldDescriptor, IDomainElementManager sourceManager, IDomainElementManager targetManager, int sourceID, int targetID)
        {
            // Same lookup and null guard as CopySanitaryLoadsData, for the inflow list collection.
            IInflowListCollectionField sourceListCollectionField = sourceManager.DomainElementField(fieldDescriptor.FieldName, fieldDescriptor.Descriptor1) as IInflowListCollectionField;
            IInflowListCollectionField targetListCollectionField = targetManager.DomainElementField(fieldDescriptor.FieldName, fieldDescriptor.Descriptor1) as IInflowListCollectionField;

            if (sourceListCollectionField != null && targetListCollectionField != null)
            {
                targetListCollectionField.CopyFrom(sourceListCollectionField, sourceID, targetID);
            }
        }

    }
}
