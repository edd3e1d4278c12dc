using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using ChoiceValidaterFactory = Syrofen.Framework.Support.ChoiceValidaterFactory;
using ObjectAttributeModel = Syrofen.Framework.Manager.ObjectAttributeModel;
using FieldDefinition = Syrofen.Framework.Adapting.FieldDefinition;
using Syrofen.Domain;

namespace Syrofen.Drawing.Control.EditorModel.Support.Tools
{
   /// <summary>
   /// Editor for merging nodes near a chosen node. Offers the nodes within Tolerance of
   /// NodeIdToPreserve as choices, and keeps a view of the other nearby nodes, each flagged for
   /// merging.
   /// </summary>
   public class MergeNodesInCloseProximityEditorModel : SingleElementEditorModelBase
   {
      public MergeNodesInCloseProximityEditorModel(NumericPresentationManager numericPresentationManager, MergeNodesInCloseProximityDomain element, ElementIdentifierFormat elementIdFormat, IDomainDataSet domainDataSet)
      : base("MergeNodesInCloseProximityEditorModel", numericPresentationManager, element)
      {
         m_elementIdFormat = elementIdFormat;
         m_domainDataSet = domainDataSet;
         // Re-filtering on each change keeps the preserved node out of the merge list without a
         // new proximity search.
         element.NodeIdToPreserveChanged += new EventHandler(NodeIdToPreserveChanged);
         InitializeNodesToMergeView();
      }

      #region IEditorModel Members   

      public IList NodesToMergeList { get { return m_nodesToMergeView; } }

      /// <summary>
      /// Call this to clear the internal "in proximity" results cache.  This will 
      /// force a recalculation of the nodes in the defined proximity.  This method
      /// should be called before the consumer gets any data from dependent editor
      /// models. 
      /// </summary>
      public void Refresh()
      {
         // Only the proximity results are cleared. The spatial locator and geometry field stay
         // cached, so later node moves or additions are not seen by this editor.
         m_lastNodesInProximityResults = null;
      }

      protected override void InitializeFieldDefinitions()
      {
         // Tolerance
         IField toleranceField = new ObjectAttributeModel(
            NewToleranceAttributeDefinition(), Element, "Tolerance");
         FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, toleranceField, toleranceField.Name));

         FieldDefinitions.Add(NewNodeIdToPreserveFieldDefinition());
      }

      /// <summary>
      /// Returns the bare ID, the label, or a combined text, depending on format. The label field
      /// is read only when the format is not ModelingElementID.
      /// </summary>
      protected string GetElementIdentifierFormattedLabel(IField labelField, int elementID, ElementIdentifierFormat format)
      {
         string id = elementID.ToString(CultureInfo.InvariantCulture);
         if (format == ElementIdentifierFormat.ElementID) return id;
         string label = labelField.GetValue(elementID).ToString();
         if (format == ElementIdentifierFormat.ElementLabel) return label;
         return TextManager.Current["idLabelIdentifier", id, label];
      }

      #endregion

      protected override string[] ElementProperties
      {
         get { return new string[] {"Tolerance"}; }
      }

      private void NodeIdToPreserveChanged(object sender, EventArgs e)
      {
         UpdateViewRowFilter();
      }

      private void InitializeNodesToMergeView()
      {
         // Column order matters: rows are added positionally as {id, label}, so Value takes its
         // default of true, which marks every listed node for merging.
         DataTable nodesToMergeTable = new DataTable(Name);
         nodesToMergeTable.Columns.Add("ElementID", typeof(int));
         nodesToMergeTable.Columns.Add("Label", typeof(string));
         nodesToMergeTable.Columns.Add("Value", typeof(bool)).DefaultValue = true;
         m_nodesToMergeView = new DataView(nodesToMergeTable);
      }

      /// <summary>
      /// Builds the locator over every ID of the preserved node's element type, so candidates are
      /// limited to that manager's nodes.
      /// </summary>
      private SpatialNodeLocator NewSpatialNodeLocator()
      {
         // at the moment all node features are stored in one dictionary so it doesn't matter which node type
         // we grab the field from - we just need the dictionary of HmIDs to GeometryPoints
         int nodeTypeID = DomainDataSet.DomainElementTypeID(NodeIdToPreserve);
         IDomainElementManager nodeManager = DomainDataSet.DomainElementManager(nodeTypeID);
         HmIDCollection nodeIds = nodeManager.ElementIDs();
         IHmIDToObjectDictionary pointsDictionary = (IHmIDToObjectDictionary)GeometryField.GetValues();
         int[] ids = new int[nodeIds.Count];
         nodeIds.CopyTo(ids);
         double[] northings = new double[nodeIds.Count];
         double[] eastings = new double[nodeIds.Count];
         for (int i = 0; i < ids.Length; ++i)
         {
             object o = pointsDictionary[ids[i]];
             // A node with no point geometry gets NaN coordinates so the arrays stay index-aligned
             // with ids.
             if (o is GeometryPoint)
             {
                 GeometryPoint point = (GeometryPoint)o;
                 // X is stored as northing and Y as easting. The query in
                 // GetNodeIdLabelPairsInCloseProximity passes X and Y in the same order, so the
                 // two stay consistent.
                 northings[i] = point.X;
                 eastings[i] = point.Y;
             }
             else
             {
                 northings[i] = eastings[i] = Double.NaN;
             }
         }
         SpatialNodeLocator locator = new SpatialNodeLocator(ids, northings, eastings);
         return locator;
      }

      private IAttributeDefinition NewToleranceAttributeDefinition()
      {
         return new DisconnectedAttributeDefinition(
            "Tolerance", // name
            typeof(double), // base type name
            NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Real6DPrecisionNumericFormatter), // formatter name
            Unit.Feet, // unit
            ChoiceValidaterFactory.Current.None(), // validator
            "Tolerance", // display label key
            "Tolerance", // long display label key
            null, // picker string key
            1.0); // default value
      }

      private IFieldDefinition NewNodeIdToPreserveFieldDefinition()
      {
         // NodeId
         IAttributeDefinition nodeIdAttributeDefinition = new DisconnectedAttributeDefinition(
            "NodeIdToPreserve", // name
            typeof(int), // base type name
            "", // formatter name
            Unit.None, // unit
            ChoiceValidaterFactory.Current.None(), // validator
            "hdwf.nodeToPreserve", // display label key
            "hdwf.nodeToPreserve", // long display label key
            "", // picker string key
            0); // default value

         IField labelField = new ObjectAttributeModel(nodeIdAttributeDefinition, Element, "NodeIdToPreserve");
         return ChoiceFieldDefinitionFactory.New("NodeIdToPreserve",
            this, labelField, NodesInProximityDelegate,
            true, "Value", "Key");
      }

      private IList NodesInProximityDelegate(IFieldDefinition fieldDefinition, int index)
      {
         // Cached until Refresh is called, so the choice list and the table are rebuilt once per
         // Refresh, not on every delegate call.
         if (m_lastNodesInProximityResults == null)
         {   
            m_lastNodesInProximityResults = GetNodeIdLabelPairsInCloseProximity();
         }
         return m_lastNodesInProximityResults;
      }

      private IList GetNodeIdLabelPairsInCloseProximity()
      {
         GeometryPoint point = GeometryField.GetPoint(NodeIdToPreserve);
         // Square search box, not a circle. With tolerance 1.0 around (100, 200) the box spans
         // 99..101 by 199..201, so corner nodes up to about 1.41 away are included. The result
         // includes the preserved node itself.
         HmIDCollection nearNodeIds = SpatialNodeLocator.NodesIn(
            point.X - ToleranceInFeet, point.Y - ToleranceInFeet, 
            point.X + ToleranceInFeet, point.Y + ToleranceInFeet);
         IField labelField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Node, 0);

         DataTable nodesToMergeTable = m_nodesToMergeView.Table;
         // Detaching the table from the view while rows are cleared and reloaded avoids the view
         // reacting to each row change. It is reattached once loading ends.
         m_nodesToMergeView.Table = null;
         nodesToMergeTable.BeginLoadData();
         nodesToMergeTable.Rows.Clear();

         List<Pair> results = new List<Pair>(nearNodeIds.Count);
         foreach (int id in nearNodeIds)
         {
            string label = GetElementIdentifierFormattedLabel(labelField, id, m_elementIdFormat);
            results.Add(new Pair(id, label));
            nodesToMergeTable.Rows.Add(new object[]{id, label});
         } 

         // Accepting changes makes the loaded rows the unmodified baseline. Only the user's later
         // Value toggles count as edits.
         nodesToMergeTable.AcceptChanges();
         nodesToMergeTable.EndLoadData();
         m_nodesToMergeView.Table = nodesToMergeTable;
         // exclude the node to preserve from the nodes to merge
         UpdateViewRowFilter();

         return results;
      }

      private void UpdateViewRowFilter()
      {
         // Filter text is built with the invariant culture so the integer ID formats the same in
         // any locale.
         m_nodesToMergeView.RowFilter = string.Format(CultureInfo.InvariantCulture, "{0} <> {1}", "ElementID", NodeIdToPreserve);
      }

      private SpatialNodeLocator SpatialNodeLocator
      {
         get
         {
            if (m_SpatialNodeLocator == null)
            {
               m_SpatialNodeLocator = NewSpatialNodeLocator();
            }
            return m_SpatialNodeLocator;
         }
      }

      private IGeometryPointField GeometryField
      {
         get
         {
            if (m_geometryField == null)
            {
               // The geometry field is resolved from the preserved node's type on first use only.
               // Changing NodeIdToPreserve to another node type afterwards keeps the first field.
               int nodeTypeID = DomainDataSet.DomainElementTypeID(NodeIdToPreserve);
               m_geometryField = (IGeometryPointField)DomainDataSet.FieldManager.DomainElementField("HMIGeometry", (int)DomainElementShapeType.Point, nodeTypeID);
            }
            return m_geometryField;
         }
      }

      private IDomainDataSet DomainDataSet
      {
         get { return m_domainDataSet; }
      }
      
      /// <summary>
      /// Tolerance is declared in feet, so it is used unconverted as a coordinate offset.
      /// </summary>
      public double ToleranceInFeet
      {
         get { return ((MergeNodesInCloseProximityDomain)Element).Tolerance; }
      }

      public int NodeIdToPreserve
      {
         get { return ((MergeNodesInCloseProximityDomain)Element).NodeIdToPreserve; }
      }

      private ElementIdentifierFormat m_elementIdFormat;
      private IList m_lastNodesInProximityResults = null;
      private SpatialNodeLocator m_SpatialNodeLocator = null;
      private IGeometryPointField m_geometryField = null;
      private IDomainDataSet m_domainDataSet = null;
      private DataView m_nodesToMergeView = null;
   }
}
