/*
 * A read-only computed real field that turns another field's shape factor into a rising limb
 * percentage for each id. Reads go through GetDoubleValue to ComputeRisingLimb, which reads the
 * wrapped field and applies a fixed formula. Setters are ignored, units are reported as none, and
 * the bulk GetValues methods return an empty table. Category comes from the wrapped field, and Id
 * is the wrapped field's Id offset by 1000.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polygons;
using Syrofen.Framework.Application;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polygons
{
    public class ShapeFactorRisingLimbField : Syrofen.Domain.IUnitizedField
    {
        private IUnitizedField m_fieldShapeFactor;
        public ShapeFactorRisingLimbField(IUnitizedField shapeFactorField)
        {
            m_fieldShapeFactor = shapeFactorField;
        }

        public double GetDoubleValue(int id)
        {
            return ComputeRisingLimb(id);
        }

        public object GetValue(int id)
        {
            return GetDoubleValue(id);
        }

        /// <summary>
        /// The ids are ignored; the result is the same empty table as the parameterless overload,
        /// so bulk reads return no values.
        /// </summary>
        public System.Collections.IDictionary GetValues(Syrofen.Support.Support.HmIDCollection ids)
        {
            return GetValues();
        }

        public System.Collections.IDictionary GetValues()
        {
            HmIDToDoubleHashtable id2d = new HmIDToDoubleHashtable(0);
            return id2d;
        }

        public Syrofen.Support.Units.UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return UnitConversionManager.UnitIndex.None;
            }
            set
            {
            }
        }

        public Syrofen.Support.Units.UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get
            {
                return UnitConversionManager.UnitIndex.None;
            }
        }

        public string Name
        {
            get
            {
                return "ShapeFactorRisingLimbField";
            }
        }

        public FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Real;
            }
        }

        public string Label
        {
            get
            {
                // The field's fixed Name is used as the key into the text table.
                return TextManager.Current[this.Name];
            }
            set
            {
            }
        }

        public string Category
        {
            get
            {
                return m_fieldShapeFactor.Category;
            }
            set
            {
            }
        }

        public int Id
        {
            get
            {
                // The offset of 1000 separates this derived field's Id from the source field's Id.
                return m_fieldShapeFactor.Id + 1000;
            }
        }

        public string Notes
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Example: a factor of 645.3333 gives rl = 2/1 - 1 = 1 and f = 1/(1+1)*100 = 50, and a
        /// factor of 1290.6666 gives rl = 0 and f = 100. A factor of zero or less gives 0. A small
        /// positive factor makes rl large, which drives f toward 0.
        /// </summary>
        private double ComputeRisingLimb(int id)
        {
            double rl = 0.0, f = 0.0;

            double factor = ShapeFactor(id);

            if (factor > 0)
            {
                rl = (2.0 / ((factor) / 645.3333)) - 1.0;
                f = (1.0 / (1.0 + rl)) * 100;
            }
            else
            {
                f = 0.0;
            }
            return f;
        }

        private double ShapeFactor(int id)
        {
            return m_fieldShapeFactor.GetDoubleValue(id);
        }
    }

}
