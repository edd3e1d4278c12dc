/*
 * Abstract base for annotation-table fields whose numbers come from an engineering profile builder
 * rather than from the domain data set. Subclasses pick the ProfileFieldType to read and the
 * NumericFormatter that shapes its text. GetValue reads the raw number for an element id, treats
 * it as stored in feet, converts it to the formatter's display unit and formats it. GetDoubleValue
 * returns the same raw number without conversion. Only per-id reads work; both bulk GetValues
 * overloads throw NotSupportedException.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.Profiling
{
    public abstract class AnnotationTableCustomProfileFields : IUnitizedField, IAnnotationTableCustomField
    {
        private string m_notes;
        private string m_label;
        private IEngineeringProfileBuilder m_engineeringProfileBuilder;
        private string m_category;
        private UnitConversionManager.UnitIndex m_workingUnitIndex;
        private Syrofen.Framework.Manager.NumericPresentationManager m_npm;

        public abstract string Name
        {
            get;
        }

        public abstract NumericFormatter NumericFormatter
        {
            get;
        }

        public abstract ProfileFieldType ProfileFieldType
        {
            get;
        }

        public AnnotationTableCustomProfileFields(IEngineeringProfileBuilder engineeringProfileBuilder, Syrofen.Framework.Manager.NumericPresentationManager npm)
        {
            m_engineeringProfileBuilder = engineeringProfileBuilder;
            m_npm = npm;
        }

        /// <summary>
        /// Converts from the fixed feet storage unit into NumericFormatter.DisplayUnit, then
        /// formats in that unit. For example, a stored 10 ft with a metre display unit becomes
        /// about 3.048 before it is turned into text.
        /// </summary>
        public object GetValue(int id)
        {
            double unitizedValue = EngineeringProfileBuilder.GetValue(ProfileFieldType, id);
            Unit displayUnit = NumericFormatter.DisplayUnit;
            Unit storageUnit = UnitConversionManager.Current.UnitAt(StorageUnitIndex);
            double displayUnitizedValue = displayUnit.ConvertFrom(unitizedValue, storageUnit);

            return NumericFormatter.StringFromDoubleUnit(displayUnitizedValue, NumericFormatter.DisplayUnit);
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            throw new NotSupportedException();
        }

        public IDictionary GetValues()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike GetValue, this does no unit conversion and no formatting, so the result stays in
        /// the storage unit (feet).
        /// </summary>
        public double GetDoubleValue(int id)
        {
            return (double)EngineeringProfileBuilder.GetValue(ProfileFieldType, id);
        }

        /// <summary>
        /// Category, Label and Notes are plain stored values; nothing in this class reads them.
        /// </summary>
        public string Category
        {
            get
            {
                return m_category;
            }
            set
            {
                m_category = value;
            }
        }

        /// <summary>
        /// Always reported as a real-number field, matching the double values the profile builder
        /// returns.
        /// </summary>
        public FieldDataType FieldDataType
        {
            get 
            { 
                return FieldDataType.Real;
            }
        }

        /// <summary>
        /// Every instance reports the same id, 0, so the id cannot tell one custom profile field
        /// from another.
        /// </summary>
        public int Id
        {
            get 
            { 
                return 0;
            }
        }

        public string Label
        {
            get 
            {
                return m_label;
            }
            set 
            {
                m_label = value;
            }
        }

        public string Notes
        {
            get
            {
                return m_notes;
            }
            set
            {
                m_notes = value;
            }
        }

        /// <summary>
        /// Fixed to feet: GetValue converts from this unit, so profile builder values must be in
        /// feet.
        /// </summary>
        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get
            {
                return UnitConversionManager.UnitIndex.Feet;
            }
        }

        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get 
            {
                return m_workingUnitIndex;
            }
            set 
            {
                m_workingUnitIndex = value;
            }
        }

        protected IEngineeringProfileBuilder EngineeringProfileBuilder
        {
            get
            {
                return m_engineeringProfileBuilder;
            }
        }

        protected Syrofen.Framework.Manager.NumericPresentationManager NumericPresentationManager
        {
            get 
            {
                return m_npm;
            }
        }
    }
}
