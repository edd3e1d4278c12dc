/*
 * Holds the editable settings of a nearest-pipe load-building method, plus a checkbox list for
 * choosing node element types. NearestPipeModel fills its settings in one of two ways. With no
 * stored NearestPipe record, it picks the first matching layers and fields from the active
 * dataset. With a stored record, it copies that record's values. It then registers one field
 * definition per setting, and the choice fields get their options from callbacks that read the
 * current layer properties each time they run. NodeDomainElementTypesListViewModel shows the
 * context's node element type IDs as checkbox rows and writes each check into the unit line's
 * NodeDomainElementTypeIDs collection.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Support;

namespace Syrofen.LoadBuilder.Adapting
{
    /// <summary>
    /// Editor model for the nearest-pipe method. It keeps the pipe layer, the node layer and the
    /// billing-meter layer, each with its ID field, plus the integer codes of the demand assignment
    /// strategy and the polyline distribution method.
    /// </summary>
    public class NearestPipeModel : CustomMeterDataLoadBuilderModelBase
    {
        #region Private Fields

        //--------------------------------------------------------------------------

        private  string m_strPipes = String.Empty;
        /// <summary>
        /// Layer names and ID field names start as empty strings, and the field-list callbacks test
        /// for String.Empty. An empty layer name therefore yields the single "None" choice instead
        /// of a dataset lookup.
        /// </summary>
        private  string m_strNodes = String.Empty;
        /// <summary>
        /// Last choice-list entry picked for demand assignment. Its Key is copied into
        /// m_AssignmentStrategy whenever a non-null entry is set.
        /// </summary>
        private Syrofen.Support.Support.DictionaryEntryEx m_entryDemandAssignment = null;
        /// <summary>
        /// Starts at 1, the same value InitializeDefaultValues and the field definition use when
        /// there is no stored record.
        /// </summary>
        private int m_AssignmentStrategy = 1;
        private string m_strPipeIDField = String.Empty;
        private string m_strNodeIDField = String.Empty;
        private Unit m_UsageUnit = Unit.GPM;

        /// <summary>
        /// Last choice-list entry picked for polyline distribution. It mirrors m_pdmethod the same
        /// way m_entryDemandAssignment mirrors m_AssignmentStrategy.
        /// </summary>
        private Syrofen.Support.Support.DictionaryEntryEx m_entryDistribution = null;
        private int m_pdmethod = 1;
        /// <summary>
        /// Never read back from the stored record. InitializeDefaultValues sets it to false when a
        /// record is loaded.
        /// </summary>
        private bool m_UsePreviousRun = false;
        /// <summary>
        /// Unlike the other name fields this one starts as null. BillingMeterIDFieldList treats
        /// null and empty alike and fills in the first text field.
        /// </summary>
        private string m_strBillingMeterIDField;
        const string m_WATERPRODUCTIONCOLUMN = "LoadID";

        #endregion

        #region Constructors

        //---------------------------------------------------------------------------

        public NearestPipeModel(IDisconnectedElementManager amanager, Syrofen.Framework.Manager.NumericPresentationManager anpm,
            Syrofen.LoadBuilder.Support.InputDataContext acontext) : this(null, amanager, anpm, acontext) 
        { 

        }

        /// <summary>
        /// The three-argument constructor chains here with null for adata. Data then reads null,
        /// and InitializeDefaultValues takes its dataset-default branch.
        /// </summary>
        public NearestPipeModel(Domain.NearestPipe adata, IDisconnectedElementManager amanager, Syrofen.Framework.Manager.NumericPresentationManager anpm,
            Syrofen.LoadBuilder.Support.InputDataContext acontext)
            : base(adata, "NearestPipeModel", amanager, anpm, acontext)
        {
        }
        #endregion

        #region Base Diposer

        public override void Dispose()
        {
            base.Dispose();
        }
        #endregion

        #region Adaptable Type Members
        //------------------------------------------------------------------------

        public override Domain.LoadBuilderMethods LoadBuilderMethodType { get { return Domain.LoadBuilderMethods.NearestPipe; } }

        public override Int32 ElementTypeID
        { get { return 3; } }

        /// <summary>
        /// Has no backing field here: reads go to base Label and writes go through SetLabel.
        /// </summary>
        public String LoadBuildLabel { get { return base.Label; } set { base.SetLabel(value); } }

        public String LoadBuildTypeLabel
        {
            // Looked up in TextManager.Current on every read, so the text follows whatever text
            // set is current.
            get { return TextManager.Current["nearestPipeMethod"]; }
        }

        public String PipesLayer { get { return m_strPipes; } set { m_strPipes = value; } }

        public string PipeIDField
        {
            get { return m_strPipeIDField; }
            set { m_strPipeIDField = value; }
        }

        /// <summary>
        /// Setting null stores the null entry but leaves DemandAssignmentStrategy unchanged. A
        /// non-null entry must carry a boxed int Key, or the cast throws.
        /// </summary>
        public DictionaryEntryEx DemandAssignmentStrategyEx
        {
            get { return m_entryDemandAssignment; }
            set
            {
                m_entryDemandAssignment = value;

                if (m_entryDemandAssignment != null) { DemandAssignmentStrategy = (int)m_entryDemandAssignment.Key; }
            }
        }

        /// <summary>
        /// Setting this integer directly does not touch DemandAssignmentStrategyEx, so the entry
        /// and the integer can differ.
        /// </summary>
        public int DemandAssignmentStrategy
        {
            get { return m_AssignmentStrategy; }
            set { m_AssignmentStrategy = value; }
        }

        public String NodesLayer { get { return m_strNodes; } set { m_strNodes = value; } }

        public string NodeIDField
        {
            get { return m_strNodeIDField; }
            set { m_strNodeIDField = value; }
        }

        public bool UsePreviousRun
        {
            get { return m_UsePreviousRun; }
            set { m_UsePreviousRun = value; }
        }

        public string BillingMeterIDField
        {
            get { return m_strBillingMeterIDField; }
            set { m_strBillingMeterIDField = value; }
        }

        /// <summary>
        /// Same pattern as DemandAssignmentStrategyEx: a null entry keeps the old integer, and a
        /// non-null entry's Key must unbox to int.
        /// </summary>
        public DictionaryEntryEx PolylineDistributionMethodEx
        {
            get { return m_entryDistribution; }
            set
            {
                m_entryDistribution = value;

                if (m_entryDistribution != null)
                { PolylineDistributionMethod = (int)m_entryDistribution.Key; }
            }
        }

        public int PolylineDistributionMethod
        {
            get { return m_pdmethod; }
            set { m_pdmethod = value; }
        }

        //-----------------------------------------------------

        protected override void InitializeDefaultValues()
        {
            // With no stored record, layers and fields are guessed from the active enumerated
            // dataset.
            if (Data == null)
            {
                PipesLayer = LoadBuilderLibrary.FirstLayerByType(Syrofen.Domain.DomainElementShapeType.Polyline, Context.ActiveEnumDataset);
                // Nodes and billing meters both ask for the first point layer, so by default they
                // name the same layer.
                NodesLayer = LoadBuilderLibrary.FirstLayerByType(Syrofen.Domain.DomainElementShapeType.Point, Context.ActiveEnumDataset);
                BillingMeterLayer = LoadBuilderLibrary.FirstLayerByType(Syrofen.Domain.DomainElementShapeType.Point, Context.ActiveEnumDataset);

                // The pipe lookup also passes "ElementId", which the node and billing lookups do
                // not. A field is looked up only when a layer was found, and an empty string means
                // none was.
                if (PipesLayer != String.Empty)
                {
                    PipeIDField = LoadBuilderLibrary.FirstFieldForLayer(PipesLayer, FieldDataType.Text, "ElementId", Context.ActiveEnumDataset);
                }

                if (NodesLayer != String.Empty)
                {
                    NodeIDField = LoadBuilderLibrary.FirstFieldForLayer(NodesLayer, FieldDataType.Text, Context.ActiveEnumDataset);
                }

                if (BillingMeterLayer != String.Empty)
                {
                    // Usage gets the first Real-typed field of the billing-meter layer. The ID
                    // fields ask for Text.
                    UsageField = LoadBuilderLibrary.FirstFieldForLayer(BillingMeterLayer, FieldDataType.Real, Context.ActiveEnumDataset);
                }

                // Both codes reset to 1, matching the default values given to their field
                // definitions.
                DemandAssignmentStrategy = 1;
                PolylineDistributionMethod = 1;

            }
            else
            {
                // With a stored record, each setting is copied from it. The enum-typed strategy
                // and distribution values are stored here as their integer codes.
                SetLabel(Data.Label);

                PipesLayer = Data.PipesLayer;
                PipeIDField = Data.PipeIDField;
                NodesLayer = Data.NodesLayer;
                NodeIDField = Data.NodeIDField;

                DemandAssignmentStrategy = (int)Data.DemandAssignmentStrategy;
                PolylineDistributionMethod = (int)Data.PolylineDistributionMethod;

                UsePreviousRun = false;

                // Empty or null stored field names become the localized "None" text, the same
                // string the choice-list callbacks offer when no field exists.
                LoadTypeField = String.IsNullOrEmpty(Data.LoadTypeField) ? TextManager.Current["None"] : Data.LoadTypeField;
                UsageField = String.IsNullOrEmpty(Data.UsageField) ? TextManager.Current["None"] : Data.UsageField;
                // The stored unit value is resolved through UnitConversionManager.Current.UnitAt.
                UsageFieldFlowUnit = UnitConversionManager.Current.UnitAt(Data.UsageFieldFlowUnit);

                // BillingMeterLayerProxy
                BillingMeterLayerProxy = Data.BillingMeterLayerProxy;

                // When a proxy exists, its local file becomes the billing-meter layer, but only
                // after EnsureFileIsUpToDate returns true.
                if (BillingMeterLayerProxy != null)
                {
                    if (false == BillingMeterLayerProxy.EnsureFileIsUpToDate())
                    {
                        // A false result aborts initialization with DoNotShowException before
                        // BillingMeterLayer is assigned.
                        throw new DoNotShowException();
                    }

                    BillingMeterLayer = BillingMeterLayerProxy.LocalFileName;
                }

                // Null is turned into String.Empty so BillingMeterIDFieldList's empty-string test
                // sends it down the "None" path.
                if (BillingMeterLayer == null) { BillingMeterLayer = String.Empty; }
            }
        }

        /// <summary>
        /// Base definitions come first. Each definition takes as its default the property value
        /// current at the moment it is built. The order of Add calls matters because the casts
        /// below change whatever definition is last in FieldDefinitions.
        /// </summary>
        protected override void InitializeFieldDefinitionsImpl()
        {
            base.InitializeFieldDefinitionsImpl();

            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this,
              new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.LoadBuildLabel, typeof(string), "label"), this, LoadBuilderFieldNames.LoadBuildLabel)));

            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this,
                new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.PipeLayer, typeof(string), "label", Unit.None,
                                                                             null, "polylineLayer", string.Empty, string.Empty, PipesLayer), 
                                                                             this, LoadBuilderFieldNames.PipeLayer)));

            ObjectAttributeModel pipeIDFieldModel =
                new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.PipeIDField, typeof(string), "layerFields", Unit.None,
                                                                             null, LoadBuilderFieldNames.PipeIDField, String.Empty, String.Empty, PipeIDField), 
                                                                             this, LoadBuilderFieldNames.PipeIDField);

            // PipeFieldList is passed in as a callback, so the pipe ID choices are rebuilt from
            // PipesLayer whenever the list is asked for, not fixed here.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(pipeIDFieldModel.Name, this, pipeIDFieldModel,
                                                             PipeFieldList, true));

            ObjectAttributeModel demandAssignmentStrategyModel =
               new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.DemandAssignmentStrategy, typeof(int), "billingmeter", Unit.None,
                                                                            null, LoadBuilderFieldNames.DemandAssignmentStrategy, string.Empty, string.Empty, 1), 
                                                                            this, "DemandAssignmentStrategy");

            // The cast right after this call relies on this choice definition being the last one
            // added. It shows each entry's Key and stores its Value.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(demandAssignmentStrategyModel.Name, this, demandAssignmentStrategyModel,
                                                                  DemandAssignmentStrategyList, true));
            
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";

            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this,
                new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.NodesLayer, typeof(string), 
                                                                             "label", Unit.None, null, "pointLayer", string.Empty, string.Empty, NodesLayer), 
                                                                             this, LoadBuilderFieldNames.NodesLayer)));

            ObjectAttributeModel nodeIDFieldModel =
          new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.NodeIDField, typeof(string), "layerFields", Unit.None,
                                                                       null, LoadBuilderFieldNames.NodeIDField, String.Empty, String.Empty, NodeIDField), 
                                                                       this, LoadBuilderFieldNames.NodeIDField);

            // NodeFieldList fills this list from whatever NodesLayer holds when it is called.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(nodeIDFieldModel.Name, this, nodeIDFieldModel,
                                                             NodeFieldList, true));

            // The default here is false, which agrees with InitializeDefaultValues resetting
            // UsePreviousRun on load.
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this,
                new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.UsePreviousRun, typeof(bool), "bool", 
                                                                             Unit.None, null, LoadBuilderFieldNames.UsePreviousRun, string.Empty, string.Empty, false), 
                                                                             this, LoadBuilderFieldNames.UsePreviousRun)));

            // Unlike the pipe and node layers, the billing-meter layer definition defaults to an
            // empty string, not to the current BillingMeterLayer.
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this,
                new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.BillingMeterLayer, typeof(string), 
                                                                             "label", Unit.None, null, "billingmeter", string.Empty, string.Empty, string.Empty), 
                                                                             this, LoadBuilderFieldNames.BillingMeterLayer)));

            ObjectAttributeModel billingIDFieldModel = new ObjectAttributeModel(
                   new DisconnectedAttributeDefinition(LoadBuilderFieldNames.BillingMeterIDField, typeof(string), "layerFields", Unit.None,
                                                                        null, LoadBuilderFieldNames.BillingMeterIDField, String.Empty, String.Empty, String.Empty), 
                                                                        this, LoadBuilderFieldNames.BillingMeterIDField);

            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(billingIDFieldModel.Name, this, billingIDFieldModel,
                                                             BillingMeterIDFieldList, true));

            ObjectAttributeModel distributionMethodAtt =
           new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.PolylineDistributionMethod, typeof(PolylineDistributionMethod), "billingmeter", Unit.None,
                                                                        null, LoadBuilderFieldNames.PolylineDistributionMethod, string.Empty, string.Empty, 1), 
                                                                        this, "PolylineDistributionMethod");

            // As with the demand strategy, the two lines below change this definition only because
            // it is the last one added.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(distributionMethodAtt.Name, this, distributionMethodAtt,
                                                                  PolylineDistributionMethodList, true));

            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
        }

        /// <summary>
        /// Builds the pipe ID choices. While Initializing it returns null. An empty or nonexistent
        /// PipesLayer gives a one-item list holding the localized "None". Otherwise it returns the
        /// layer's Text fields. When there are none it appends "None". When there are some and
        /// PipeIDField is unset, it also selects the first one. Example: fields ["A","B"] with
        /// PipeIDField empty sets PipeIDField to "A" and returns ["A","B"].
        /// </summary>
        private IList PipeFieldList(IFieldDefinition afd, Int32 aintIdOrPosition)
        {
            if (Initializing) { return null; }

            string layerName = PipesLayer;

            if (layerName == String.Empty || !LoadBuilderLibrary.LayerExists(layerName))
            {
                IList fieldList = new ArrayList(1);

                fieldList.Add(TextManager.Current["None"]);

                return fieldList;
            }

            IList fields = LoadBuilderLibrary.Fields(layerName, new FieldDataType[] { FieldDataType.Text }, Context.ActiveEnumDataset);

            // The else branch means an unset PipeIDField stays unset when the layer has no Text
            // fields.
            if (fields.Count == 0) { fields.Add(TextManager.Current["None"]); }
            else if (PipeIDField == String.Empty || PipeIDField == null) { PipeIDField = (string)fields[0]; }

            return fields;
        }

        /// <summary>
        /// Same logic as PipeFieldList, applied to NodesLayer and NodeIDField. A call can therefore
        /// set NodeIDField as a side effect.
        /// </summary>
        private IList NodeFieldList(IFieldDefinition afd, Int32 aintIndexOrPosition)
        {
            if (Initializing) { return null; }

            string layerName = NodesLayer;

            if (layerName == String.Empty || !LoadBuilderLibrary.LayerExists(layerName))
            {
                IList fieldList = new ArrayList(1);

                fieldList.Add(TextManager.Current["None"]);

                return fieldList;
            }

            IList fields = LoadBuilderLibrary.Fields(layerName, new FieldDataType[] { FieldDataType.Text }, Context.ActiveEnumDataset);

            if (fields.Count == 0) { fields.Add(TextManager.Current["None"]); }
            else if (NodeIDField == String.Empty || NodeIDField == null) { NodeIDField = (string)fields[0]; }

            return fields;
        }

        /// <summary>
        /// Same logic again for BillingMeterLayer. Only Text fields qualify, and
        /// BillingMeterIDField is set to the first one when it is null or empty.
        /// </summary>
        private IList BillingMeterIDFieldList(IFieldDefinition afd, Int32 aintIndexOrPosition)
        {
            if (Initializing) { return null; }

            string layerName = BillingMeterLayer;

            if (layerName == String.Empty || !LoadBuilderLibrary.LayerExists(layerName))
            {
                IList fieldList = new ArrayList(1);

                fieldList.Add(TextManager.Current["None"]);

                return fieldList;
            }

            IList fields = LoadBuilderLibrary.Fields(layerName, new FieldDataType[] { FieldDataType.Text }, Context.ActiveEnumDataset);

            if (fields.Count == 0) { fields.Add(TextManager.Current["None"]); }
            else if (BillingMeterIDField == String.Empty || BillingMeterIDField == null) { BillingMeterIDField = (string)fields[0]; }

            return fields;
        }

        /// <summary>
        /// The options come from the PolylineDistributionMethod type itself, not from any layer, so
        /// they do not depend on the selected layers.
        /// </summary>
        private IList PolylineDistributionMethodList(IFieldDefinition afd, Int32 aintIdOrPosition)
        {
            return ChoiceFieldDefinitionFactory.NewFactoryChoiceList(typeof(PolylineDistributionMethod));
        }

        /// <summary>
        /// The options come from the DemandAssignmentStrategy type and do not depend on the
        /// selected layers.
        /// </summary>
        private IList DemandAssignmentStrategyList(IFieldDefinition afd, Int32 aintIdOrPosition)
        {
            return ChoiceFieldDefinitionFactory.NewFactoryChoiceList(typeof(DemandAssignmentStrategy));
        }

        #endregion Protected Methods

        #region Private Properties

        //---------------------------------------------------

        private Domain.NearestPipe Data
        {
            // Casting null gives null, which is how a model built without a record takes the
            // default branch in InitializeDefaultValues. A non-null method of another type would
            // make the cast throw.
            get { return (Domain.NearestPipe)LoadBuilderMethod; }
        }

        #endregion
    }

    #region IListViewEditorModel Member
    /// <summary>
    /// Checkbox list whose rows are the context's NodeDomainElementTypeIDs. Row positions index
    /// that list. The checked state lives in the unit line's NodeDomainElementTypeIDs, keyed by
    /// element type ID.
    /// </summary>
    public class NodeDomainElementTypesListViewModel : DisconnectedObjectEditorModelBase, IListViewEditorModel
    {
        #region Private Fields
        private Domain.UnitLine m_unitLine = null;
        private Support.InputDataContext m_context = null;
        /// <summary>
        /// Holds the single column added by InitializeColumnDefinitions.
        /// </summary>
        private IList m_listColumnDefinitions = new ArrayList(1);


        #endregion Private Fields

        #region Construction

        //--------------------------------------------------------

        public NodeDomainElementTypesListViewModel(IObjectListManager amanager, Syrofen.Framework.Manager.NumericPresentationManager anpm, Syrofen.LoadBuilder.Support.InputDataContext context, Syrofen.LoadBuilder.Domain.UnitLine unitLine)
            : base("UnaccountedForDemandsTableModel", amanager, anpm)
        {
            m_unitLine = unitLine;
            m_context = context;

            // Uses FieldDefinitionNamed("includetypes"), so the "includetypes" field definition
            // must already exist when this runs.
            InitializeColumnDefinitions();
        }
        #endregion Construction

        #region IListViewEditorModel Members

        //--------------------------------------------------------

        public bool GetCheckedAt(int aposition)
        {
            // Maps the row position to an element type ID through the context list, then checks
            // whether the unit line holds that ID. A position outside the context list fails at
            // the index.
            return this.m_unitLine.NodeDomainElementTypeIDs.Contains(Context.NodeDomainElementTypeIDs[aposition]);
        }
        //--------------------------------------------------------

        public int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }
        //--------------------------------------------------------

        public bool SetRowLabelAt(int aposition, String alabel)
        {
            return false;
        }
        //--------------------------------------------------------

        public bool SupportsRowLabelEditing
        {
            get { return false; }
        }
        //--------------------------------------------------------

        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            if (aboolchecked)
            {
                // Assigning through the indexer stores the ID with the value true, so checking an
                // already-checked row leaves it stored once under that key.
                m_unitLine.NodeDomainElementTypeIDs[Context.NodeDomainElementTypeIDs[aposition]] = true;
            }
            else
            {
                // The Contains test keeps an uncheck of a row that was never checked from calling
                // Remove.
                if (this.m_unitLine.NodeDomainElementTypeIDs.Contains(Context.NodeDomainElementTypeIDs[aposition]))
                {
                    this.m_unitLine.NodeDomainElementTypeIDs.Remove(Context.NodeDomainElementTypeIDs[aposition]);
                }
            }

            // Returns the requested state, not a success flag.
            return aboolchecked;
        }
        //--------------------------------------------------------

        public bool SupportsCheckBoxes
        {
            get { return true; }
        }
        //--------------------------------------------------------

        public bool SupportsRowReordering
        {
            get { return false; }
        }
        //--------------------------------------------------------

        public bool SupportsColumnReordering
        {
            get { return false; }
        }
        //--------------------------------------------------------

        public string GetRowLabelAt(int aindex)
        {

            // Resolves the row's ID to its element type in the active domain dataset's type and
            // shows that type's label.
            return Context.ActiveDomainDataSet.DomainDataSetType().DomainElementType(Context.NodeDomainElementTypeIDs[aindex]).Label;
        }
        //--------------------------------------------------------

        public bool SupportsSorting
        {
            get { return false; }
        }
        //--------------------------------------------------------

        public IList ColumnDefinitions
        {
            get
            {
                return m_listColumnDefinitions;
            }
        }
        //--------------------------------------------------------

        public bool SupportsColumnWidthResizing
        {
            get { return false; }
        }
        //--------------------------------------------------------

        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        //--------------------------------------------------------

        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        //--------------------------------------------------------

        public int OptionsCheckedCount
        {
            // Counts entries in the unit line's collection. IDs stored there that the context list
            // lacks are counted too.
            get { return m_unitLine.NodeDomainElementTypeIDs.Count; }
        }

        #endregion Support.IListViewModel Members

        #region Private Properties
        private Support.InputDataContext Context
        {
            get { return m_context; }
        }


        #endregion Private Properties

        #region Private Construction

        //-----------------------------------------------------------------------
        protected override void InitializeFieldDefinitions()
        {
            // The one field behind the list's only column, named "includetypes" and typed as
            // string.
            FieldDefinitions.Add(new FieldDefinition(new DisconnectedAttributeDefinition("includetypes", typeof(string))));
        }
        //-----------------------------------------------------------------------

        protected void InitializeColumnDefinitions()
        {
            // Builds the column from the field defined in InitializeFieldDefinitions, with 15
            // passed as the second argument.
            ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("includetypes"), 15));
        }

        #endregion Private Construction

    }

    #endregion IListViewEditorModel Member
}
