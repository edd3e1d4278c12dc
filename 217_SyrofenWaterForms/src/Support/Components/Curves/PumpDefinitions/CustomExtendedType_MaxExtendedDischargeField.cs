/*
 * Presents a pump definition's maximum extended discharge as an editable, unitized field layered
 * over a stored flow field. Each single read checks the pump definition type field for that id.
 * For the custom extended type, a design-point extended calculator computes the value from the
 * first three design points; otherwise the stored value is returned. Bulk reads, writes and all
 * metadata pass straight to the stored field, so edits land there and this class does not write
 * the computed value back.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions
{
    public class CustomExtendedType_MaxExtendedDischargeField : IUnitizedField, IEditField
    {
        /// <summary>
        /// Stored field that supplies the value whenever the calculated branch is not taken, and
        /// always supplies the unit, name, label and notes.
        /// </summary>
        private IUnitizedField m_fieldCustomMaxExtendedFlowField;
        private IField m_fieldPumpDefintiionTypeField;
        /// <summary>
        /// Source of the design points; GetDoubleValue reads its first three elements by position.
        /// </summary>
        private PumpDesignPointElementManager m_managerPumpDesignPoints;
        /// <summary>
        /// Handed to each new calculator; this class does not read it itself.
        /// </summary>
        private ISupportElementManager m_managerPumpDefinition;

        public CustomExtendedType_MaxExtendedDischargeField(IUnitizedField customMaxExtendedFlowField,
                                                                          IField pumpDefinitionTypeField,
                                                                          ISupportElementManager pumpDefinitionManager,
                                                                          PumpDesignPointElementManager pumpDesignPointManager)
        {
            m_fieldCustomMaxExtendedFlowField = customMaxExtendedFlowField;
            m_fieldPumpDefintiionTypeField = pumpDefinitionTypeField;
            m_managerPumpDesignPoints = pumpDesignPointManager;
            m_managerPumpDefinition = pumpDefinitionManager;
        }

        /// <summary>
        /// The definition type is read per id, so different pump definitions can take different
        /// branches. On the custom extended branch, a new calculator is built on every call and
        /// given design points 0, 1 and 2 in the manager's order, cast to PumpDesignPointElement.
        /// The manager must hold at least three such elements.
        /// </summary>
        public double GetDoubleValue(int id)
        {
            if(!ComputeValue(id))
            {
                return ExtMaxOperatingFlow.GetDoubleValue(id);
            }
            else
            {
                IPumpDefinitionDesignPointExtendedCalculator calculator = NewDesignPointExtendedCalculator(id);
                return calculator.ComputeMaxExtendedFlow((PumpDesignPointElement)PumpDesignPoints.Elements()[0],
                                                         (PumpDesignPointElement)PumpDesignPoints.Elements()[1],
                                                         (PumpDesignPointElement)PumpDesignPoints.Elements()[2]);
            }
        }

        /// <summary>
        /// Boxes the same double, so GetValue and GetDoubleValue agree for every id.
        /// </summary>
        public object GetValue(int id)
        {
            return GetDoubleValue(id);
        }

        /// <summary>
        /// Returns the stored values as they are, without the calculated branch of GetDoubleValue,
        /// so for a custom extended definition these can differ from a single read.
        /// </summary>
        public IDictionary GetValues(HmIDCollection ids)
        {
            return ExtMaxOperatingFlow.GetValues(ids);
        }

        public IDictionary GetValues()
        {
            return ExtMaxOperatingFlow.GetValues();
        }

        /// <summary>
        /// The stored field must also implement IEditField for this cast to succeed.
        /// </summary>
        public void SetValues(SetValuesOperation operation, object value)
        {
            ((IEditField)ExtMaxOperatingFlow).SetValues(operation, value);
        }

        public void SetValue(int id, object value)
        {
            ((IEditField)ExtMaxOperatingFlow).SetValue(id, value);
        }

        public int Id
        {
            get { return ExtMaxOperatingFlow.Id; }
        }

        public string Notes
        {
            get { return ExtMaxOperatingFlow.Notes; }
            set { ExtMaxOperatingFlow.Notes = value; }
        }

        public string Category
        {
            get { return ExtMaxOperatingFlow.Category; }
            set { ExtMaxOperatingFlow.Category = value; }
        }

        /// <summary>
        /// Setting the working unit changes it on the stored field itself, so every other holder of
        /// that field sees the new unit.
        /// </summary>
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return ExtMaxOperatingFlow.WorkingUnitIndex; }
            set { ExtMaxOperatingFlow.WorkingUnitIndex = value; }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return ExtMaxOperatingFlow.StorageUnitIndex; }
        }

        public string Name
        {
            get { return ExtMaxOperatingFlow.Name; }
        }

        public FieldDataType FieldDataType
        {
            get { return ExtMaxOperatingFlow.FieldDataType; }
        }

        public string Label
        {
            get { return ExtMaxOperatingFlow.Label; }
            set { ExtMaxOperatingFlow.Label = value; }
        }

        public object DefaultValue
        {
            get { return ((IEditField)ExtMaxOperatingFlow).DefaultValue; }
        }

        /// <summary>
        /// True only when the id's definition type equals CustomExtendedType; the type field's
        /// value must cast to PumpDefinitionTypeEnum.
        /// </summary>
        private bool ComputeValue(int id)
        {
            return (PumpDefinitionTypeEnum)PumpDefinitionType.GetValue(id) == PumpDefinitionTypeEnum.CustomExtendedType;
        }

        /// <summary>
        /// Picks Custom when the id's definition type is CustomExtendedType and Standard otherwise,
        /// and gives the new calculator the pump definition manager.
        /// </summary>
        private IPumpDefinitionDesignPointExtendedCalculator NewDesignPointExtendedCalculator(int id)
        {
            ExtendedPumpDefinitionType extendedPumpDefinitionType = (ComputeValue(id)) ? ExtendedPumpDefinitionType.Custom : ExtendedPumpDefinitionType.Standard;
            return new PumpDefinitionDesignPointExtendedCalculator(PumpDefinitionManager, extendedPumpDefinitionType);
        }

        private IUnitizedField ExtMaxOperatingFlow
        {
            get { return m_fieldCustomMaxExtendedFlowField; }
        }

        private IField PumpDefinitionType
        {
            get { return m_fieldPumpDefintiionTypeField; }
        }

        private PumpDesignPointElementManager PumpDesignPoints
        {
            get { return m_managerPumpDesignPoints; }
        }

        private ISupportElementManager PumpDefinitionManager
        {
            get { return m_managerPumpDefinition; }
        }

    }
}
