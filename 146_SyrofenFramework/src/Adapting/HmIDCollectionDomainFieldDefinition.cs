/*
 * A collection field definition whose values are integer ID collections. Values arriving as a
 * table editor model, an ArrayList or an HmIDCollection are turned into an HmIDCollection before
 * the base class stores them. Any other value is passed through unchanged. The table editor model
 * for a collection is created by reflection from the configured editor model type.
 */
using System;
using System.Collections;
using System.Reflection;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Framework.Manager;


namespace Syrofen.Framework.Adapting 
{

	public class HmIDCollectionDomainFieldDefinition : CollectionDomainFieldDefinitionBase
	{

		public HmIDCollectionDomainFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, IField acollectionField, string aname) 
			: base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, acollectionField, aname)
		{
		}

		public HmIDCollectionDomainFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, FieldDelegate afieldDelegate, string aname) 
			: base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, afieldDelegate, aname)
		{
		}

		/// <summary>
		/// Tabular reports show nothing for this field.
		/// </summary>
		public override string GetTabularReportDisplayValue(int aintPosition) 
		{
			return string.Empty;
		}


		/// <summary>
		/// A DefaultValue that is not an HmIDCollection is logged at release trace level and
		/// replaced with an empty collection, so a table model is still returned.
		/// </summary>
		protected override object DefaultNullValue()
		{
			if (DefaultValue is HmIDCollection)
			{
				RefreshTableEditorModelOn((HmIDCollection)DefaultValue);
			}
			else
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "DefaultNullValue", "HmIDCollection field missing DefaultValue.");
				RefreshTableEditorModelOn(new HmIDCollection());
			}
			return CollectionTableEditorModel;
		}

		/// <summary>
		/// Only HmIDCollection values are handled. The old value is cached before the table model
		/// is rebuilt, and then the field is marked Modified. Any other value type is ignored.
		/// </summary>
		protected override void SetLocalEditValue(int aid, object avalue) 
		{
			if (avalue is HmIDCollection) 
			{
				CacheEditValueOld(aid);
				RefreshTableEditorModelOn((HmIDCollection)avalue);
				EditStatus = EditStatus.Modified;
				return;
			}
		}	

		protected override void SetAttributeValue(int aid, bool makeLocal, object avalue) 
		{
			HmIDCollection hmIDCollection = GetHmIDCollection(aid, avalue);

			if (hmIDCollection != null)
			{
				base.SetAttributeValue (aid, makeLocal, hmIDCollection);
			}
			else
			{
				//Let parent class handle state control. hmIDCollection may be null if a event handler down the
				//chain converted the type to something else or returned null.
				base.SetAttributeValue (aid, makeLocal, avalue);
			}
		}

		protected override void SetAttributeValue(int aid, object avalue) 
		{
			HmIDCollection hmIDCollection = GetHmIDCollection(aid, avalue);

			if(hmIDCollection != null)
			{
				base.SetAttributeValue(aid, hmIDCollection);
			}
			else
			{
				//Let parent class handle state control. hmIDCollection may be null if a event handler down the
				//chain converted the type to something else or returned null.
				base.SetAttributeValue(aid, avalue);
			}
		}

		/// <summary>
		/// The editor model type must have a public (HmIDCollection, string) constructor. Any
		/// exception from the invoke is swallowed and the method returns null.
		/// </summary>
		protected override ITableEditorModel NewTableEditorModelFor(object acollection) 
		{
			object tableEditorModel = null;
			ConstructorInfo constructor = CollectionEditorModelType.GetConstructor(new Type[]{typeof(HmIDCollection), typeof(string)});
			try 
			{
				tableEditorModel = constructor.Invoke(new object[]{(HmIDCollection)acollection, this.CollectionEditorModelName});
			}
			catch {}
			return (ITableEditorModel)tableEditorModel;
		}


		/// <summary>
		/// The checks run in order: a read-only table model gives its collection, an ArrayList is
		/// copied, and an HmIDCollection is used as is. Anything else gives null.
		/// </summary>
		private HmIDCollection GetHmIDCollection(int aid, object avalue)
		{
			HmIDCollection hmIDCollection = null;

			if (avalue is HmIDCollectionReadOnlyTableEditorModelBase)
			{
				HmIDCollectionReadOnlyTableEditorModelBase tableEditorModel = (HmIDCollectionReadOnlyTableEditorModelBase)avalue;
				hmIDCollection = tableEditorModel.HmIDCollection;
			}
			else if(avalue is ArrayList)
			{
				hmIDCollection = new HmIDCollection();
				WriteCollection(hmIDCollection, (ArrayList)avalue);
			}
			else if (avalue is HmIDCollection)
			{
				hmIDCollection = (HmIDCollection)avalue;
			}

			return hmIDCollection;
		}


		/// <summary>
		/// Each element is unboxed to int, so a non-int entry throws InvalidCastException.
		/// </summary>
		private void WriteCollection(HmIDCollection acollection, ArrayList avalues) 
		{
			int count = avalues.Count;
			for (int i = 0; i < count; i++) 
			{
				acollection.Add((int)avalues[i]);
			}
		}

	}


}
