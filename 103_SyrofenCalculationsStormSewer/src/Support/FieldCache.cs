/*
 * Caches alternative fields by position and tracks, for each alternative type, which alternative
 * ID should be active. Callers register fields with AddField and keep the returned index. Before
 * reading, they set the current alternative with SetCurrentAlternativeID, and each indexer read
 * stamps that ID onto the cached field. ChangeFieldDomainType swaps a cached field for one bound
 * to another element type without changing its index.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.StormSewer.Support
{
    public class FieldCache
    {
        ArrayList m_CachedFields;
        IFieldManager m_FieldManager;
        /// <summary>
        /// One slot per AlternativeType, indexed by the enum's integer value, so the enum values
        /// must run from 0 up to one less than the member count. The constructor sets every slot to
        /// 1.
        /// </summary>
        int[] m_AlternativeIDs = new int[Enum.GetValues(typeof(AlternativeType)).Length];

        public FieldCache(IFieldManager fieldManager)
        {
            this.m_FieldManager = fieldManager;
            this.m_CachedFields = new ArrayList();
            for (int i = 0; i < this.m_AlternativeIDs.Length; i++)
            {
                this.m_AlternativeIDs[i] = 1;
            }
        }

        public int AddField(string fieldname, AlternativeType alternativeType, DomainElementType elementType)
        {
            return this.AddFieldToCache(fieldname, (int)alternativeType, elementType);
        }

        public int AddField(string fieldname, AlternativeType alternativeType, DomainElementType elementType, UnitConversionManager.UnitIndex units)
        {
            // The working unit is set on this field object only. A later ChangeFieldDomainType
            // replaces the object, and this code sets no unit on the replacement.
            int index = this.AddFieldToCache(fieldname, (int)alternativeType, elementType);
            ((IUnitizedField)this.m_CachedFields[index]).WorkingUnitIndex = units;
            return index;
        }

        public IAlternativeField this[int index]
        {
            get { return this.GetField(index); }
        }

        public void ChangeFieldDomainType(int index, DomainElementType newElementType)
        {
            IAlternativeField field = (IAlternativeField)this.m_CachedFields[index];
            // The field is rebuilt only when the type differs, keeping its name, alternative type
            // and active alternative.
            if (field.DomainElementType.Id != (int)newElementType)
            {
                field = (IAlternativeField)this.m_FieldManager.AlternativeField(field.Name, field.AlternativeType.Id, (int)newElementType, field.ActiveAlternativeID);
                m_CachedFields[index] = field;
            }
        }

        public int GetCurrentAlternativeID(AlternativeType alternativeType)
        {
            return this.m_AlternativeIDs[(int)alternativeType];
        }

        public void SetCurrentAlternativeID(AlternativeType alternativeType, int alternativeID)
        {
            this.m_AlternativeIDs[(int)alternativeType] = alternativeID;
        }

        #region Private Methods

        private int AddFieldToCache(string fieldname, int alternativeType, DomainElementType elementType)
        {
            IField field = this.m_FieldManager.AlternativeField(fieldname, alternativeType, (int)elementType, this.m_AlternativeIDs[alternativeType]);
            // ArrayList.Add returns the new item's position, which serves as the field's index.
            return this.m_CachedFields.Add(field);
        }

        private IAlternativeField GetField(int index)
        {
            IAlternativeField field = (IAlternativeField)this.m_CachedFields[index];
            // Applied on every read, so a change to the current alternative takes effect at the
            // next indexer access.
            field.ActiveAlternativeID = GetCurrentAlternativeID((AlternativeType)field.AlternativeType.Id);
            return field;
        }
        #endregion
    }
}
