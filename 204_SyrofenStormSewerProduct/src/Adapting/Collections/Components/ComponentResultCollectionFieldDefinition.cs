/*
 * Supplies a read-only table value for one element's collection result field. Both overrides take
 * the same path: find the main numerical engine by the type name that the domain data set's type
 * reports, get its result data connection, and open it for the id if it is not active. They then
 * read the field's non-time-variant value when results exist, or else an empty collection list
 * manager. CacheEditValueOld keeps the first such value as the old table model; GetAttributeValue
 * calls it, then refreshes the current model from a fresh read and returns that model.
 */
using System;
using System.Data;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Adapting.Collections.Components
{
	public class ComponentResultCollectionFieldDefinition : CollectionDomainFieldDefinition
	{
		#region Constructor
		
		public ComponentResultCollectionFieldDefinition(
			string acollectionEditorModelName,
			Type acollectionEditorType,
			IElementEditorModel aeditormodel,
			NumericPresentationManager anpm,
			IField acollectionField,
			string aname,
			object aobjectDefaultValue,
			IDomainDataSet domainDataSet) : base(acollectionEditorModelName,
													acollectionEditorType,
													aeditormodel,
													anpm,
													acollectionField,
													aname,
													aobjectDefaultValue)
		{
			m_domainDataSet = domainDataSet;
		}

		#endregion
		
		#region Properties

		/// <summary>
		/// Gets the domain data set associated with this field definition.
		/// </summary>
		private IDomainDataSet DomainDataSet
		{
			get
			{
				return m_domainDataSet;
			}
		}

		/// <summary>
		/// Result collections are displayed read-only.
		/// </summary>
		protected override EditStatus EditStatus
		{
			get
			{
				return EditStatus.ReadOnly;
			}
			// The empty setter discards every assignment, so the getter's ReadOnly stands whatever
			// the base class tries to set.
			set
			{}
		}

		#endregion

		#region Override CollectionDomainFieldDefinition

		protected override void CacheEditValueOld(int aid)
		{
			// The old model is built once: while it exists, later calls neither reopen the
			// connection nor reread results.
			if (CollectionTableEditorModelOld == null)
			{
				string mainNumericalEngineName = this.DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName();
				IResultDataConnection resultDataConnection = DomainDataSet.NumericalEngine(mainNumericalEngineName).ResultDataConnection;

				if (!resultDataConnection.IsActive(aid))
				{
					resultDataConnection.Open(aid);
				}

				object c = null;

				if (resultDataConnection.HasResults(aid))
				{
					// Attribute must implement IResultNonTimeVariantField here, and
					// ICollectionField in the empty branch, or the cast throws
					// InvalidCastException; the element id is passed for both GetValue arguments.
					IResultNonTimeVariantField field = (IResultNonTimeVariantField)Attribute;
					c = field.GetValue(aid, aid);
				}
				else
				{
					c = ((ICollectionField)Attribute).GetEmptyCollectionFieldListManager();
				}

				CollectionTableEditorModelOld = NewTableEditorModelFor(c);
			}
		}
		
		protected override object GetAttributeValue(int aid)
		{
			string mainNumericalEngineName = this.DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName();
			// Runs first so the old model exists before the current model is refreshed below.
			CacheEditValueOld(aid);

			IResultDataConnection resultDataConnection = DomainDataSet.NumericalEngine(mainNumericalEngineName).ResultDataConnection;

			if (!resultDataConnection.IsActive(aid))
			{
				resultDataConnection.Open(aid);
			}

			object c = null;

			if (resultDataConnection.HasResults(aid))
			{
				IResultNonTimeVariantField field = (IResultNonTimeVariantField)Attribute;
				c = field.GetValue(aid, aid);
			}
			else
			{
				c = ((ICollectionField)Attribute).GetEmptyCollectionFieldListManager();
			}

			// This is so the grid will display the correct results
			RefreshTableEditorModelOn(c);

			// Returns the refreshed table editor model, not the raw collection c.
			return CollectionTableEditorModel;
		}
		#endregion

		#region Member Variables
        
		private IDomainDataSet m_domainDataSet;

		#endregion
	}
}
