/*
 * Base for helpers that read per-element values from named alternative fields. Subclasses register
 * their fields in InitializeFields, which the constructor calls. They later read values by field
 * name and alternative ID. Registered fields are cached in a name-keyed map that is created on
 * first use.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.StormDerivedEngine.Support
{
    public abstract class DomainElementHelper
    {
        public DomainElementHelper( IDomainDataSet domainDataSet )
        {
            m_domainDataSet = domainDataSet;
            // The subclass override runs before the subclass constructor body, so an override can
            // rely on the data set but not on anything the subclass constructor assigns.
            InitializeFields();
        }

        protected IAlternativeField GetField( string fieldName )
        {
            // A name that was never registered through AddField throws KeyNotFoundException from
            // the dictionary indexer.
            return FieldMap[fieldName];
        }

        protected void AddField( string fieldName , AlternativeType alternativeType , DomainElementType domainElementType )
        {
            // If the field manager returns something that is not an IAlternativeField, the as cast
            // yields null, and null is what gets stored under the name.
            IAlternativeField field = DomainDataSet.FieldManager.AlternativeField( fieldName , ( int )alternativeType , ( int )domainElementType , 0 ) as IAlternativeField;
            // Registering the same name twice throws ArgumentException from Dictionary.Add.
            FieldMap.Add( fieldName , field );
        }

        protected object GetValue(  int elementID, string fieldName, int alternativeID  )
        {
            IAlternativeField field = GetField( fieldName );
            // ActiveAlternativeID stays set on the shared field object after this call, so every
            // read has to set it first, as this one does.
            field.ActiveAlternativeID = alternativeID;
            return field.GetValue( elementID );
        }

        protected abstract void InitializeFields();

        protected IDomainDataSet DomainDataSet
        {
            get
            {
                return m_domainDataSet;
            }
        }

        #region Private Fields

        private IDomainDataSet m_domainDataSet;
        private IDictionary<string, IAlternativeField> m_fieldMap;

        #endregion

        protected IDictionary<string, IAlternativeField> FieldMap
        {
            get
            {
                if( m_fieldMap == null )
                {
                    m_fieldMap = new Dictionary<string, IAlternativeField>();
                }

                return m_fieldMap;
            }
        }
    }
}
