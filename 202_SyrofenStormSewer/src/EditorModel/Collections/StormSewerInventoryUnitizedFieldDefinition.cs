/*
 * Supplies the numeric length columns of the pipe inventory grid from the TotalLengths table of a
 * StormSewerPipeInventoryTableEditorModel. That table has one row per shape and one column per
 * material. Column k, for k from 1 to Materials.Count, reads material k - 1. Column
 * Materials.Count + 1 sums across all materials, and the extra row at position ShapeLabels.Count
 * sums down all shapes. Each length passes through a NumericConversionHandler to become view text,
 * with a unitless display unit for index 0 or below and feet for the rest. Indices -1 and 0 act as
 * the label and count columns.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class StormSewerInventoryUnitizedFieldDefinition : FieldDefinitionBase , IUnitizedFieldDefinition , IPositioningFieldDefinition , IFieldDefinitionEx
    {
        private int m_columnIndex;
        private IList m_shapeLabels;
        private IList m_materials;
        private IList m_counts;
        private int m_totalPipeCount;
        private double[,] m_totalLengths;        
        private NumericConversionHandler m_numericConversionHandler;

        /// <summary>
        /// amodel must be a StormSewerPipeInventoryTableEditorModel, and its lists and length table
        /// are read once here.
        /// </summary>
        public StormSewerInventoryUnitizedFieldDefinition(int columnIndex, IEditorModel amodel, NumericFormatter numericFormatter) :
            base( amodel )
        {
            m_columnIndex = columnIndex;
            m_shapeLabels = ( ( StormSewerPipeInventoryTableEditorModel ) amodel ).ShapeLabels;
            m_materials = ( ( StormSewerPipeInventoryTableEditorModel ) amodel ).Materials;
            m_totalLengths = ( ( StormSewerPipeInventoryTableEditorModel ) amodel ).TotalLengths;
            m_counts = ( ( StormSewerPipeInventoryTableEditorModel ) amodel ).Counts;
            m_totalPipeCount = ( (StormSewerPipeInventoryTableEditorModel)amodel ).TotalPipeCount;

            Unit displayUnit;
            // Label and count columns (index -1 or 0) are not lengths, so they get the unitless
            // unit; all material and total columns display feet.
            if( columnIndex <= 0 )
            {
                displayUnit = UnitConversionManager.Current.UnitAt(
                    UnitConversionManager.UnitIndex.UnitlessUnit);
            }
            else
            {
                displayUnit = UnitConversionManager.Current.UnitAt(
                    UnitConversionManager.UnitIndex.Feet);
            }
            
            // The handler pairs the chosen display unit with the given formatter, and GetValueAt
            // uses it to turn storage doubles into view strings.
            m_numericConversionHandler = new NumericConversionHandler(displayUnit, numericFormatter);

        }

        #region FieldDefinitionBase Members

        public override string Name
        {
            get
            {
                if (m_columnIndex < 0)
                {
                    return "StormSewerInventoryUnitizedFieldDefinition_01";
                }
                else
                {
                    return "StormSewerInventoryUnitizedFieldDefinition_" + m_columnIndex.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

            }
        }

        public override Syrofen.Support.Support.FieldDataType FieldDataType
        {
            get { return FieldDataType.UnitizedDouble; }
        }

        /// <summary>
        /// With two shapes, two materials and TotalLengths [[10, 5], [3, 2]]: column 1, row 0 gives
        /// 10; column 1, row 2 (the total row) gives 10 + 3 = 13; column 3, row 0 gives 10 + 5 =
        /// 15; and column 3, row 2 gives 20.
        /// </summary>
        public override object GetValueAt(int aposition)
        {
            double val = 0;
            if (m_columnIndex == -1)
            {
                if (aposition == m_shapeLabels.Count)
                {
                    return TextManager.Current["AllSizes"];
                }
                return m_shapeLabels[aposition] as string;
            }
            
            if (m_columnIndex == 0)
            {
                if (aposition == m_counts.Count)
                {
                    return m_totalPipeCount;
                }
                return m_counts[aposition].ToString();
            }
            
            // In the all-materials column, the total row adds every cell of the table and each
            // shape row adds its own row.
            if(m_columnIndex == m_materials.Count + 1)
            {
                if (aposition == m_shapeLabels.Count)
                {
                    for (int rowCounter = 0; rowCounter < m_shapeLabels.Count; rowCounter++)
                    {
                        for (int columnCounter = 0; columnCounter < m_materials.Count; columnCounter++)
                        {
                            val += m_totalLengths[rowCounter, columnCounter];
                        }
                    }
                }
                else
                {
                    for (int columnCounter = 0; columnCounter < m_materials.Count; columnCounter++)
                    {
                        val += m_totalLengths[aposition, columnCounter];
                    }
                }
            }
            else
            {
                // In a single-material column, the total row adds that material's column down all
                // shapes.
                if (aposition == m_shapeLabels.Count)
                {
                    for (int counter = 0; counter < m_shapeLabels.Count; counter++)
                    {
                        val += m_totalLengths[counter, m_columnIndex - 1];
                    }
                }
                else
                {
                    val = m_totalLengths[aposition, m_columnIndex - 1];
                }
            }
            // Only the length branches reach this point, so only summed or single lengths are
            // converted to view text.
            return NumericConversionHandler.ViewStringFromStorageDouble(val);
        }

        public override void SetValueAt(int aposition, object avalue)
        {
            // This column cannot be edited.
        }

        #endregion
		
		
        protected override string DefaultLabel
        {
            get
            {
                if (m_columnIndex == -1)
                {
                    return TextManager.Current["Physical_ConduitShapeLabel"];
                }
                else if (m_columnIndex == 0)
                {
                    return TextManager.Current["count"];
                }
                else if (m_columnIndex == m_materials.Count + 1)
                {
                    return TextManager.Current["lengthForMaterial",
                        TextManager.Current["AllMaterials"]];
                }
                
                // The "lengthForMaterial" text is filled with either the material name at
                // m_columnIndex - 1 or the "AllMaterials" text.
                return TextManager.Current["lengthForMaterial", m_materials[m_columnIndex - 1] as string];
            }
        }

        protected NumericConversionHandler NumericConversionHandler
        {
            get { return m_numericConversionHandler; }
        }

        /// <summary>
        /// The formatter is the one the conversion handler was built with, so DisplayUnit and
        /// DisplayUnitLabel follow it.
        /// </summary>
        protected NumericFormatter NumericFormatter
        {
            get { return NumericConversionHandler.Formatter; }
        }
        
        #region IUnitizedFieldDefinition Members

        public Unit DisplayUnit
        {
            get { return NumericFormatter.DisplayUnit; }
        }

        public string DisplayUnitLabel
        {
            get { return DisplayUnit.Label; }
        }

        /// <summary>
        /// Creates a new editor model on each call from the formatter's name and the owning model's
        /// NumericPresentationManager, so EditorModel must be a
        /// StormSewerPipeInventoryTableEditorModel.
        /// </summary>
        public NumericFormatterEditorModel NumericFormatterEditorModel()
        {
            return new NumericFormatterEditorModel(NumericFormatter.Name, 
                ((StormSewerPipeInventoryTableEditorModel)this.EditorModel).NumericPresentationManager);
        }

        #endregion
    }
}
