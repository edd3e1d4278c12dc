/*
 * Provides a read-only field definition over an IResultField, from which it takes the name, label,
 * type, category and notes. Subclasses supply only GetFieldValue. Id -1 instead yields a localized
 * "no data" text that is fetched once and shared by all instances. Category, order index and
 * statistics support can each be overridden per instance, and otherwise fall back to the result
 * field.
 */
using System;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.EditorModel
{
	public abstract class ResultFieldDefinitionBase : DomainFieldDefinitionBase,
			IOrderedDomainFieldDefinition 
	{
		private IResultField resultField;
		private IScenarioManager scenarioManager;
		private static string s_CachedDefaultNullValue = string.Empty;
		private static bool s_IsDefaultNullValueCached = false;

		public ResultFieldDefinitionBase (
            IEditorModel amodel,
            IResultField resultField,
            IScenarioManager scenarioManager)
                : base(amodel)
		{			
			this.resultField = resultField;
			this.scenarioManager=scenarioManager;
			// Sets the base flag directly, because this class's ReadOnly setter rejects false and
			// its getter ignores the base value.
			base.ReadOnly = true;
		}

		public void SetCategory(string category)
		{
			m_stringCategory = category;
		}

		public void SetSupportsStatistics (bool supportsStatistics)
		{
			m_objectSupportsStatistics = supportsStatistics;
		}

		/// <summary>
		/// m_objectSupportsStatistics is null until SetSupportsStatistics runs; until then, support
		/// depends on whether the result field implements IResultFieldStatistics.
		/// </summary>
		public override bool SupportsStatistics
		{
			get
			{
				if (m_objectSupportsStatistics == null)
					return ResultField is IResultFieldStatistics;

				return (bool) m_objectSupportsStatistics;
			}
		}

		public IResultField GetResultField()
		{
			return ResultField;
		}

		public override int AttributeId
		{
			get { return ResultField.Id; }
		}

		public override string ShortLabel
		{
			get
			{
				// Looks up the abbreviation under the field name plus "_Abb".
				string label =  TextManager.Current[ResultField.Name + "_Abb"];
				//if the short label is the same as the token, don't use it
				if(label.StartsWith("#"))	
					return Label;
				return label;
			}
		}

		/// <summary>
		/// Sets the order index.  
		/// This is a way to control the sequential order in which
		/// result attributes are displayed in grids.  
		/// Setting this value will override the field type's orderIndex property.
		/// </summary>
		public int OrderIndex
		{
			get
			{
				// An explicit value wins. Otherwise a domain field uses its field type's order,
				// and any other field gets -1.
				if (m_orderIndex == null && ResultField is Syrofen.Domain.IDomainField)
				{
					return ((IDomainField)ResultField).FieldType.OrderIndex;
				}
				else if (m_orderIndex != null && m_orderIndex is int)
				{
					return (int)m_orderIndex;
				}
				
				return -1;
			}

			set
			{
				m_orderIndex = value;
			}
		}

		public override string  Name
		{
			get { return ResultField.Name; }
		}

		public override FieldDataType FieldDataType
		{
			get { return ResultField.FieldDataType; }
		}

		protected override string DefaultLabel
		{
			get { return ResultField.Label; }
		}

		public override string Category
		{
			get
			{
				// A category given through SetCategory overrides the result field's own category.
				if (m_stringCategory != null)
					return m_stringCategory;

				return ResultField.Category;
			}	
		}

		public override string Notes
		{
			get
			{
				// A null note becomes an empty string, so callers never see null.
				if (null != ResultField.Notes)
				{
					return ResultField.Notes;				
				}

				return string.Empty;
			}
		}

		public override bool ReadOnly
		{
			get
			{
				return true;
			}
			set
			{
				// Assigning true is accepted and does nothing; assigning false throws, so the
				// field stays read-only.
				if (!value)
				{
					throw new NotSupportedException();
				}
			}
		}

		public override bool SupportsSetValues
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Bulk writes are refused, matching SupportsSetValues returning false.
		/// </summary>
		public override void SetValues(SetValuesOperation operation, object newValue)
		{
			throw new NotSupportedException();
		}

		public GetValueDelegate GetValueDelegate
		{
			get
			{
				return m_getValueDelegate;
			}
			set
			{
				m_getValueDelegate = value;
			}
		}

		protected sealed override object GetValueBasic(int aid) 
		{
			// Id -1 means there is no row, so the shared "no data" text is returned instead of
			// calling GetFieldValue.
			if (aid == -1)
			{
				return DefaultNullValue();
			}
			return GetFieldValue(aid);
		}

		protected override void SetValueBasic(int aid, object avalue) 
		{
			throw new NotSupportedException();
		}

		protected abstract object GetFieldValue(int aid);

		/// <summary>
		/// Virtual so that a subclass can supply a different result field than the one passed to
		/// the constructor.
		/// </summary>
		protected virtual IResultField ResultField
		{
			get
			{
				return resultField;
			}
		}

		protected IScenarioManager ScenarioManager
		{
			get
			{
				return scenarioManager;
			}
		}

		protected override object DefaultNullValue()
		{
			return CachedDefaultNullValue;
		}

		/// <summary>
		/// The text is read from TextManager on first use and then reused by every instance, so
		/// later changes to that text entry are not picked up.
		/// </summary>
		private static string CachedDefaultNullValue
				{
			get
			{
				if (!s_IsDefaultNullValueCached)
				{
					s_CachedDefaultNullValue = TextManager.Current["NoDataAvailable_ShortText"];
					s_IsDefaultNullValueCached = true;
				}
				return s_CachedDefaultNullValue;
			}
		}
		
		/// <summary>
		/// Holds a boxed bool, or null when no override has been set.
		/// </summary>
		protected  object m_objectSupportsStatistics;

		/// <summary>
		/// Holds a boxed int, or null, which makes OrderIndex fall back to the field type's order.
		/// </summary>
		private object m_orderIndex = null;
		
		private string m_stringCategory = null;

		GetValueDelegate m_getValueDelegate = null;
	}
}
