/*
 * Abstract base for load-build models that read flow values from a boundary layer. Setting
 * FlowBoundaryLayer calls InitializeFields, which asks LoadBuilderLibrary for the layer's field
 * names and caches two candidate lists: one for flow fields and one for boundary fields.
 * InitializeFields also fills a blank FlowField or BoundaryField with the first candidate.
 * InitializeFieldDefinitionsImpl runs the InitializeDefaultValues hook first and then registers
 * the layer, the flow field choice and the flow unit choice. FlowFieldList and BoundaryFieldList
 * serve the cached lists to choice fields, or a single localized "None" entry when no list is
 * cached.
 */
using System.Collections;
using System.Collections.Generic;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.LoadBuilder.Support;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.LoadBuilder.Adapting
{
    public abstract class AreaWaterUseDataLoadBuilderModelBase : LoadBuildMethodModelBase
    {
        #region Data Members
        /// <summary>
        /// Stored and returned unchanged through FlowBoundaryLayerProxy; nothing in this class
        /// reads it.
        /// </summary>
        private IFileProxy m_flowBoundaryLayerProxy;
        #endregion // Data Members

        #region Properties
        public string BoundaryField
        {
            get
            {
                return m_strBoundaryField;
            }
            set
            {
                m_strBoundaryField = value;
            }
        }
        /// <summary>
        /// The setter rereads the layer's fields on every assignment. Setting a layer name
        /// therefore refreshes both choice lists and may fill FlowField and BoundaryField as a side
        /// effect.
        /// </summary>
        public string FlowBoundaryLayer
        {
            get
            {
                return m_strFlowBoundary;
            }
            set
            {
                m_strFlowBoundary = value;
                InitializeFields();
            }
        }
        public string FlowField
        {
            get
            {
                return m_strFlowField;
            }
            set
            {
                m_strFlowField = value;
            }
        }
        /// <summary>
        /// Starts as GPM from the backing field's initializer.
        /// </summary>
        public Unit FlowUnit
        {
            get
            {
                return m_FlowUnit;
            }
            set
            {
                m_FlowUnit = value;
            }
        }
        public IFileProxy FlowBoundaryLayerProxy
        {
            get
            {
                return m_flowBoundaryLayerProxy;
            }
            set
            {
                m_flowBoundaryLayerProxy = value;
            }
        }
        #endregion // Properties

        #region Constructors
        public AreaWaterUseDataLoadBuilderModelBase(
            LoadBuildMethodBase amethod,
            string astringName,
            IDisconnectedElementManager amanager,
            NumericPresentationManager anpm,
            InputDataContext acontext)
            : base(amethod, astringName, amanager, anpm, acontext)
        {
        }
        #endregion // Constructors

        #region Methods

        protected override void InitializeFieldDefinitionsImpl()
        {
            // Defaults are set before the definitions are built, so the current FlowField value is
            // already in place when it is passed as the flow field's default.
            InitializeDefaultValues();

            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(
                new DisconnectedAttributeDefinition(LoadBuilderFieldNames.FlowBoundaryLayer, typeof(string), "pointLayer", Unit.None, null, "flowboundarylayer", string.Empty, string.Empty, string.Empty),
                this, LoadBuilderFieldNames.FlowBoundaryLayer)));
            IField flayer = new ObjectAttributeModel(
                new DisconnectedAttributeDefinition(LoadBuilderFieldNames.FlowField, typeof(string), "layerFields", Unit.None, null, 
                "FlowField", string.Empty, string.Empty, FlowField),
                this, LoadBuilderFieldNames.FlowField);
            // The choices are not fixed here. The delegate calls FlowFieldList whenever the list
            // is needed, so it reflects the last InitializeFields run.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(flayer.Name, this, flayer, new ChoicesDelegate(this.FlowFieldList), true));
            DisconnectedAttributeDefinition dad = new DisconnectedAttributeDefinition(
                LoadBuilderFieldNames.FlowUnit, typeof(Unit), "flowunit", Unit.None, null, LoadBuilderFieldNames.FlowUnit, string.Empty, string.Empty, Unit.GPM);
            IAttributeDefinition fUnit = new ObjectAttributeModel(dad, this, LoadBuilderFieldNames.FlowUnit);
            // Unit choices are limited to the flow dimension, and the definition above gives GPM
            // as the default.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fUnit.Name, this, fUnit, Dimension.Flow));

        }

        protected void InitializeFields()
        {
            string layerName = FlowBoundaryLayer;
            // For an empty name, or a layer LoadBuilderLibrary does not find, the method returns
            // early. The cached lists and current selections then stay as they were.
            if (layerName == string.Empty)
            {
                return;
            }
            if (!LoadBuilderLibrary.LayerExists(layerName))
            {
                return;
            }
            // Flow candidates are Real and Text fields, while boundary candidates are Text and
            // Integer fields, so a text field can appear in both lists.
            m_listFlowFields = LoadBuilderLibrary.Fields(layerName, new FieldDataType[] { FieldDataType.Real, FieldDataType.Text }, Context.ActiveEnumDataset);
            m_listBoundaryFields = LoadBuilderLibrary.Fields(layerName, new FieldDataType[] { FieldDataType.Text, FieldDataType.Integer }, Context.ActiveEnumDataset);
            // An empty result is stored as null so FlowFieldList falls back to "None". For
            // example, a layer with only integer fields gives a null flow list but a filled
            // boundary list.
            if (m_listFlowFields.Count == 0)
            {
                m_listFlowFields = null;
            }
            else
            {
                // FlowField is filled only when it is blank, so an existing selection survives a
                // layer change and is not checked against the new list.
                if (FlowField == string.Empty || FlowField == null)
                {
                    FlowField = (string) m_listFlowFields[0];
                }
            }

            if (m_listBoundaryFields.Count == 0)
            {
                m_listBoundaryFields = null;
                return;
            }
            else
            {
                // An empty BoundaryField takes the first boundary candidate.
                if (BoundaryField == string.Empty)
                {
                    BoundaryField = (string)m_listBoundaryFields[0];
                }
            }
        }
        /// <summary>
        /// Choice callback whose two arguments are ignored. It returns the cached list object
        /// itself, or a new one-item list holding the localized "None" text.
        /// </summary>
        protected IList FlowFieldList(IFieldDefinition afd, int aintIdOrPosition)
        {
            if (m_listFlowFields == null)
            {
                IList ilist = new ArrayList(1);
                ilist.Add(TextManager.Current["None"]);
                return ilist;
            }
            else
            {
                return m_listFlowFields;
            }
        }
        /// <summary>
        /// Same fallback as FlowFieldList, applied to the boundary field candidates.
        /// </summary>
        protected IList BoundaryFieldList(IFieldDefinition afd, int aintIdOrPosition)
        {
            if (m_listBoundaryFields == null)
            {
                IList ilist = new ArrayList(1);
                ilist.Add(TextManager.Current["None"]);
                return ilist;
            }
            else
            {
                return m_listBoundaryFields;
            }
        }
        #endregion // Methods

        #region Non-Public Members

        #region Non-Public Data Members

        #endregion // Non-Public Data Members

        #region Non-Public Methods

        #endregion // Non-Public Methods
        /// <summary>
        /// Both lists are null until InitializeFields finds a matching layer, and they are set back
        /// to null when that layer yields no fields of the wanted types.
        /// </summary>
        private IList m_listFlowFields;
        private IList m_listBoundaryFields;

        /// <summary>
        /// These start as empty strings, not null, because InitializeFields and its callers compare
        /// them with string.Empty.
        /// </summary>
        string m_strFlowBoundary = string.Empty;
        Unit m_FlowUnit = Unit.GPM;
        string m_strBoundaryField = string.Empty;
        string m_strFlowField = string.Empty;
        #endregion // Non-Public Members
    }
}
