/*
 * Shows the translated name of a domain element's standard type as read-only text, with no backing
 * attribute. A value is found in three steps: the element id is mapped to a type id through the
 * data set, the type id is mapped to a standard type name, and that name is used as a translation
 * key. Every read-only query returns true, SupportsSetValues is false, and each write path throws
 * NotSupportedException.
 */
using System;

using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Framework.EditorModel
{
    #region --  DomainElementTypeFieldDefinition  --

	/// <summary>
	/// This fielddef has no attribute.  It gives the type of the underlying domain element.
	/// </summary>
	public class DomainElementTypeFieldDefinition : DomainFieldDefinitionBase
	{
		public DomainElementTypeFieldDefinition(IEditorModel aeditormodel, IDomainDataSet adatasetDomain) : 
			base(aeditormodel)
		{
            // Every value is read from this data set, so it has to be the one that holds the
            // displayed elements.
            m_datasetDomain = adatasetDomain;
		}

		public override Boolean GetReadOnly(Int32 aid)
		{
			return true;
		}

		public override Boolean GetReadOnlyAt(Int32 aposition)
		{
			return true;
		}

        public override void SetValue(int aid, Object value)
        {
            throw new NotSupportedException("This is a readonly fielddefinition.  Cannot set values.");
        }

		public override void SetValues(SetValuesOperation operation, Object newValue)
		{
			throw new NotSupportedException("This is a readonly fielddefintion.  Cannot set values.");
		}

        public override Int32 AttributeId
        {
            get 
            {
                // 0 stands for "no attribute", since the column is computed rather than stored.
                return 0;
            }
        }

		public override FieldDataType FieldDataType
		{
			get 
			{
				return FieldDataType.Text;
			}
		}

		public override String Name
		{
			get
			{
				return "DomainElementTypeFieldDefinition";
			}
		}

		public override Boolean SupportsSetValues
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the translated name of the DomainElementType of the given element.
		/// </summary>
		protected override Object GetValueBasic(Int32 aid)
		{
			Int32 typeid = DomainDataSet.DomainElementTypeID(aid);
			// The standard type name is used only as a translation key, so the text shown depends
			// on the current language.
			return TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(typeid)];
		}
		
		protected override void SetValueBasic(int aid, Object avalue)
        {
            throw new NotSupportedException("This is a readonly fielddefinition.  Cannot set value.");
        }

		/// <summary>
		/// Returns the translated Name as the DefaultLabel.
		/// </summary>
		protected override string DefaultLabel
		{
			get
			{
				// The column header is the translation of "DomainElementTypeFieldDefinition".
				return TextManager.Current[Name];
			}
		}

		private IDomainDataSet DomainDataSet{get{return m_datasetDomain;}}

		private IDomainDataSet m_datasetDomain;
	}

	#endregion
}
