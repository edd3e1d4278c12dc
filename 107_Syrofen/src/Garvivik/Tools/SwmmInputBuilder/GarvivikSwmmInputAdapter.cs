/*
 * Shared base for the adapters that copy values from the domain data set into rows of a SWMM input
 * file. Subclasses supply the current element's id, label and element type, then implement
 * BuildSwmmInputSections. That method uses the Map helpers here to read a field through
 * SwmmDataHelper.DataChunk.GetValueAndValidate and write it into a named row column. Numbers are
 * written with the invariant culture, or handed to the row with a unit and the file's unit system.
 * Element names come from SwmmDataHelper's NameManager by id. The builder passed in shares its
 * id-to-label map with every adapter.
 */
using System;
using System.Collections;
using System.Globalization;

using Syrofen.SwmmInputBuilder;
using Syrofen.Support.Units;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Support;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public abstract class GarvivikSwmmInputAdapter
    {
        #region Fields

        private GarvivikSwmmInputBuilder _Builder;

        private DynamicDomainDataSet m_DomainDataSet;

        private Syrofen.SwmmInputBuilder.SwmmInputFile m_SwmmFile;

        /// <summary>
        /// Exposed as a live list, so callers add to it directly, and it is kept for this adapter's
        /// whole lifetime.
        /// </summary>
        private ArrayList m_Notifications = new ArrayList();

        private Unit m_NoUnit;

        #endregion

        #region Configuration

        private bool _UseLabelsAsIds = true;
        #endregion

        #region Constructor

        public GarvivikSwmmInputAdapter(
            DynamicDomainDataSet domainDataSet,
            Syrofen.SwmmInputBuilder.SwmmInputFile file, GarvivikSwmmInputBuilder builder)
        {
            _Builder = builder;

            m_DomainDataSet = domainDataSet;
            m_SwmmFile = file;
        }

        #endregion

        #region Methods
        public abstract void BuildSwmmInputSections();

        public ArrayList Notifications
        {
            get { return m_Notifications; }
        }

        protected SwmmInputFile InputFile
        {
            get { return m_SwmmFile; }
            set { m_SwmmFile = value; }
        }

        protected DynamicDomainDataSet DynamicDomainDataSet
        { get { return m_DomainDataSet; } }

        #region Label and ID Methods

        protected virtual string GetSwmmElementLabel()
        {
            return GetElementLabel(CurrentID, CurrentLabel);
        }
       
        /// <summary>
        /// Resolves the name only by id through the shared NameManager; the label argument is
        /// accepted but not used.
        /// </summary>
        protected virtual string GetElementLabel(int id, string label = null)
        {
            return SwmmDataHelper.Instance.NameManager[id];
        }

        protected abstract int ElementType
        {
            get;
        }

        public abstract int CurrentID
        {
            get;
        }

        protected abstract string CurrentLabel
        {
            get;
        }

        /// <summary>
        /// Reads a reference id and writes the referenced element's name only when the id is
        /// non-null and exists in the data set. The id is returned either way, so a caller can tell
        /// a missing reference (null) from a dangling one (an id with no matching element, where
        /// nothing is written).
        /// </summary>
        protected int? MapReferenceValue(SwmmDataHelper.DataChunk chunk, SwmmInputRow row, string fieldName, string sectionFieldName)
        {
            bool hasProperValue;


            int? id = (int?)chunk.GetValueAndValidate(fieldName, CurrentID, ElementType, out hasProperValue);

            //only map for definatly valid values (not null, valid type)
            if (id.HasValue && DynamicDomainDataSet.Exists(id.Value))
            {
                MapValueToSection(GetElementLabel(id.Value), row, sectionFieldName);
            }

            return id;
        }

        /// <summary>
        /// Nothing is written when the validated value is null, which leaves the row's column as it
        /// was; the value is returned either way.
        /// </summary>
        protected object MapValueToSection(SwmmDataHelper.DataChunk chunk, SwmmInputRow row, string fieldName, string sectionFieldName)
        {
            bool hasProperValue;
            object val = chunk.GetValueAndValidate(fieldName, CurrentID, ElementType, out hasProperValue);

            
            if (val != null)
                MapValueToSection(val, row, sectionFieldName);
            
            return val;
        }

        /// <summary>
        /// Written with invariant culture, so a comma decimal separator never reaches the file.
        /// </summary>
        protected void MapValueToSection(object value, SwmmInputRow row, string sectionFieldName)
        {
            row.SetValue(sectionFieldName, Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The cast to T happens before the converter runs, so the field's stored type must match
        /// T, and the converter receives the value even when it is null.
        /// </summary>
        protected T MapValueToSection<T>(SwmmDataHelper.DataChunk chunk, SwmmInputRow row, string fieldName, string sectionFieldName, Func<T, string> valConverter)
        {
            bool hasProperValue;
            T val = (T)chunk.GetValueAndValidate(fieldName, CurrentID, ElementType, out hasProperValue);

            MapValueToSection(valConverter(val), row, sectionFieldName);

            return val;
        }

        /// <summary>
        /// The converter changes only what is written: with a converter that doubles its input, a
        /// stored 3.0 writes 6.0 but returns 3.0.
        /// </summary>
        protected double MapUnitizedValueToSection(SwmmDataHelper.DataChunk chunk, SwmmInputRow row
            , string fieldName, string sectionFieldName, Unit valueUnit, Func<double, double> valConverter)
        {
            double val = (double)chunk.GetValueAndValidate(fieldName, CurrentID, ElementType);
            MapUnitizedValueToSection(valConverter(val), row, sectionFieldName, valueUnit);
            return val;
        }

        protected double MapUnitizedValueToSection(SwmmDataHelper.DataChunk chunk, SwmmInputRow row, string fieldName, string sectionFieldName, Unit valueUnit)
        {
            bool hasProperValue;
            double val = (double)chunk.GetValueAndValidate(fieldName, CurrentID, ElementType, out hasProperValue);
            MapUnitizedValueToSection(val, row, sectionFieldName, valueUnit);
            return val;
        }

        /// <summary>
        /// For example, with valIfFalse "NO" and valIfTrue "YES", a true field writes "YES"; the
        /// bool is returned for further branching.
        /// </summary>
        protected bool MapBooleanValueToSection(SwmmDataHelper.DataChunk chunk, SwmmInputRow row, string fieldName, string sectionFieldName, string valIfFalse, string valIfTrue)
        {
            bool val = (bool)chunk.GetValueAndValidate(fieldName, CurrentID, ElementType);
            string swVal = (val) ? valIfTrue : valIfFalse;
            MapValueToSection(swVal, row, sectionFieldName);
            return val;
        }
        /// <summary>
        /// Unitless values are written as plain invariant-culture text; any other unit is passed to
        /// the row together with the file's unit system.
        /// </summary>
        protected void MapUnitizedValueToSection(double value, SwmmInputRow row, string sectionFieldName, Unit valueUnit)
        {
            if (valueUnit.Equals(Unit.UnitlessUnit))
            {
                row.SetValue(sectionFieldName, value.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                //Set value (units used for validation)
                row.SetValue(sectionFieldName, value, valueUnit, InputFile.UnitSystem);
            }
        }

        /// <summary>
        /// Comes from the builder, so every adapter built by the same builder reads and writes the
        /// same table.
        /// </summary>
        protected virtual Hashtable IdToLabelMap
        {
            get
            {
                return _Builder.IdToLabelMap;
            }
        }
        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Created on first use and cached, so later reads return the same instance.
        /// </summary>
        protected Syrofen.Support.Units.Unit NoUnit
        {
            get
            {
                if (m_NoUnit == null)
                {
                    m_NoUnit = new Syrofen.Support.Units.Unit("None", new Syrofen.Support.Units.Dimension("None", 0), new UnitSystem("None"), null, 0);
                }

                return m_NoUnit;
            }
        }

        protected GarvivikSwmmInputBuilder Builder { get { return _Builder; } }

        #endregion

    }//end abstract class


}// end namespace
