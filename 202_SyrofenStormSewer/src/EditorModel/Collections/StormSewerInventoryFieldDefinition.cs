/*
 * Supplies the read-only text columns of the pipe inventory grid, reading the shape labels, counts
 * and total pipe count from a StormSewerPipeInventoryTableEditorModel. Column index -1 lists the
 * shape labels and column 0 lists the counts. In both columns the row just past the last shape is
 * the total row, and any other column index yields NaN. Writes are ignored, and the header text
 * comes from DefaultLabel.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class StormSewerInventoryFieldDefinition :
        FieldDefinitionBase , 
        IPositioningFieldDefinition , 
        IFieldDefinitionEx
    {
        private int m_columnIndex;
        private IList m_shapeLabels;
        private IList m_materials;
        private IList m_counts;
        private int m_totalPipeCount;
        private double[,] m_totalLengths;        

        /// <summary>
        /// amodel must be a StormSewerPipeInventoryTableEditorModel or the cast throws
        /// InvalidCastException, and its lists and total are read once here, so the model must have
        /// calculated its inventory before this constructor runs.
        /// </summary>
        public StormSewerInventoryFieldDefinition( int columnIndex, IEditorModel amodel  ) : 
            base( amodel )
        {
            m_columnIndex = columnIndex;
            m_shapeLabels = ( ( StormSewerPipeInventoryTableEditorModel ) amodel ).ShapeLabels;
            m_materials = ( ( StormSewerPipeInventoryTableEditorModel ) amodel ).Materials;
            m_totalLengths = ( ( StormSewerPipeInventoryTableEditorModel ) amodel ).TotalLengths;
            m_counts = ( ( StormSewerPipeInventoryTableEditorModel ) amodel ).Counts;
            m_totalPipeCount = ( (StormSewerPipeInventoryTableEditorModel)amodel ).TotalPipeCount;
        }

        #region FieldDefinitionBase Members

        public override string Name
        {
            get
            {
                // Every negative index gets the fixed "_01" suffix, and other indices append their
                // number in invariant culture; index 0, for example, gives
                // "StormSewerInventoryUnitizedFieldDefinition_0".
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
            get { return FieldDataType.Text; }
        }

        public override object GetValueAt(int aposition)
        {
            // Positions 0 to ShapeLabels.Count - 1 are shape rows; position ShapeLabels.Count is
            // the total row and shows the "AllSizes" text.
            if (m_columnIndex == -1)
            {
                if (aposition == m_shapeLabels.Count)
                {
                    return TextManager.Current["AllSizes"];
                }
                return m_shapeLabels[aposition] as string;
            }

            // Shape rows return their count as a string, while the total row returns the int from
            // TotalPipeCount, which is the model's sum of barrels.
            if (m_columnIndex == 0)
            {
                if (aposition == m_counts.Count)
                {
                    return m_totalPipeCount;
                }
                return m_counts[aposition].ToString();
            }
            
            // Columns other than -1 and 0 return NaN here.
            return double.NaN;

        }

        public override void SetValueAt(int aposition, object avalue)
        {
            // This is a column of labels. This column cannot be edited.
        }

        #endregion


        protected override string DefaultLabel
        {
            get
            {
                // With materials [A, B], column -1 shows the shape header, column 0 shows "count",
                // columns 1 and 2 show A and B, and column 3 (Materials.Count + 1) shows
                // "AllMaterials".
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
                    return TextManager.Current["AllMaterials"];
                }

                return m_materials[m_columnIndex - 1] as string;
            }
        }


    }
}
