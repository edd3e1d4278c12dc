/*
 * Adapts a domain collection attribute into an editable field definition whose value is a table
 * editor model, built by reflection from a configured editor type. Before the base class stores a
 * value, GetFieldListManager turns it into a collection field list manager, rebuilding the stored
 * collection from a flat ArrayList when needed. Counts for display come from a sibling field named
 * after the attribute plus "Count". That field is looked up once and cached, together with a flag
 * for its absence. Sort and filter contexts set on the definition are pushed onto the selectable
 * table editor model just before it is sorted and filtered.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;

using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Support.Support;


namespace Syrofen.Framework.Adapting
{
    #region DomainFieldDefinition Classes
    public class CollectionDomainFieldDefinition
        : CollectionDomainFieldDefinitionBase,
        ISelectableCollectionFieldDefinition, ICollectionFieldDefinition
    {
        #region Member variables
        /// <summary>
        /// Sibling count field, found by name on first use and then reused by both count accessors.
        /// </summary>
        private IFieldDefinition m_countFieldDefinition;
        /// <summary>
        /// Set once the count field lookup has failed. From then on both count accessors return -1
        /// without asking the editor model again, so a count field that appears later is not picked
        /// up.
        /// </summary>
        private bool m_countFieldDefinitionDoesNotExist;
        /// <summary>
        /// Sort and filter contexts shared by every id. ApplySortFilter copies them onto the table
        /// editor model each time it runs, so changing them has no effect until the next call.
        /// </summary>
        private TableEditorSortContext[] m_sortContexts;
        private TableEditorFilterContext[] m_filterContexts;
        #endregion
        #region constructors

        //
        // constructors
        //

        public CollectionDomainFieldDefinition(
            string acollectionEditorModelName,
            Type acollectionEditorType,
            IElementEditorModel aeditormodel,
            NumericPresentationManager anpm,
            IField acollectionField,
            string aname) :
            base(
				acollectionEditorModelName,
				acollectionEditorType,
				aeditormodel,
                anpm,
				acollectionField,
				aname)
        {
        }

        /// <summary>
        /// Overloads taking CollectionEventArgs keep them in CollectionArguments, which
        /// NewTableEditorModelFor passes to a four-argument editor model constructor; the other
        /// overloads leave it null.
        /// </summary>
        public CollectionDomainFieldDefinition(
            string acollectionEditorModelName,
            Type acollectionEditorType,
            IElementEditorModel aeditormodel,
            NumericPresentationManager anpm,
            IField acollectionField,
            string aname,
            CollectionEventArgs arguments) :
            base(
                acollectionEditorModelName,
                acollectionEditorType,
                aeditormodel,
                anpm,
                acollectionField,
                aname)
        {
            CollectionArguments = arguments;
        }


        /// <summary>
        /// Delegate-based overloads take their field from a FieldDelegate instead of an IField.
        /// </summary>
        public CollectionDomainFieldDefinition(
            string acollectionEditorModelName,
            Type acollectionEditorType,
            IElementEditorModel aeditormodel,
            NumericPresentationManager anpm,
            FieldDelegate afieldDelgate,
            string aname)
            : base(
                acollectionEditorModelName,
                acollectionEditorType,
                aeditormodel,
                anpm,
                afieldDelgate,
                aname)
        {
        }


        public CollectionDomainFieldDefinition(
            string acollectionEditorModelName,
            Type acollectionEditorType,
            IElementEditorModel aeditormodel,
            NumericPresentationManager anpm,
            FieldDelegate afieldDelgate,
            string aname, 
            CollectionEventArgs arguments)
            : base(
                acollectionEditorModelName,
                acollectionEditorType,
                aeditormodel,
                anpm,
                afieldDelgate,
                aname)
        {
            CollectionArguments = arguments;
        }

        public CollectionDomainFieldDefinition(
            string acollectionEditorModelName,
            Type acollectionEditorType,
            IElementEditorModel aeditormodel,
            NumericPresentationManager anpm,
            IField acollectionField,
            string aname,
            object aobjectDefaultValue)
            : base(
                acollectionEditorModelName,
                acollectionEditorType,
                aeditormodel,
                anpm,
                acollectionField,
                aname,
                aobjectDefaultValue)
        {
        }

        public CollectionDomainFieldDefinition(
            string acollectionEditorModelName,
            Type acollectionEditorType,
            IElementEditorModel aeditormodel,
            NumericPresentationManager anpm,
            IField acollectionField,
            string aname,
            object aobjectDefaultValue, 
            CollectionEventArgs arguments)
            : base(
                acollectionEditorModelName,
                acollectionEditorType,
                aeditormodel,
                anpm,
                acollectionField,
                aname,
                aobjectDefaultValue)
        {
            CollectionArguments = arguments;
        }

        public CollectionDomainFieldDefinition(
            string acollectionEditorModelName,
            Type acollectionEditorType,
            IElementEditorModel aeditormodel,
            NumericPresentationManager anpm,
            IField acollectionField)
            : base(
                acollectionEditorModelName,
                acollectionEditorType,
                aeditormodel,
                anpm,
                acollectionField)
        {
        }

        public CollectionDomainFieldDefinition(
            string acollectionEditorModelName,
            Type acollectionEditorType,
            IElementEditorModel aeditormodel,
            NumericPresentationManager anpm,
            IField acollectionField,
            CollectionEventArgs arguments)
            : base(
                acollectionEditorModelName,
                acollectionEditorType,
                aeditormodel,
                anpm,
                acollectionField)
        {
            CollectionArguments = arguments;
        }
        #endregion
        #region Properties

		/// <summary>
		/// Count of the whole collection, read from the count field's current value. It is -1 when
		/// the editor model has no field named after the attribute plus "Count" (for an attribute
		/// named Items it looks for ItemsCount), -3 when the value is a NaN double, and otherwise
		/// the value unboxed as an int.
		/// </summary>
		public int CollectionCount
		{
			get
			{
                //test for both null and model does not have the field.
                if (CountFieldDefinitionDoesNotExist)
                {
                    return -1;
                }

                if (CountFieldDefinition == null)
				{
					IFieldDefinition lifieldCount =
						((IElementEditorModel)EditorModel).FieldDefinitionNamed(Attribute.Name + "Count");

					if (lifieldCount == null)
					{
                        CountFieldDefinitionDoesNotExist = true;
						return -1;
					}

					CountFieldDefinition = lifieldCount;
				}

				// Reads the bound value, whereas CollectionCountAt reads a positioned value.
				object lobjValue = ((IBindingFieldDefinition)CountFieldDefinition).Value;

				// A NaN double marks an unavailable count; it is checked before the int unboxing.
				if (lobjValue is Double && Double.IsNaN(Convert.ToDouble(lobjValue)))
				{
					return -3;
				}

				return (int)lobjValue;
			}
		}

        /// <summary>
        /// Same lookup and result codes as CollectionCount, but the count is read at the given
        /// index through IPositioningFieldDefinition, so the count field must support positioned
        /// access.
        /// </summary>
        public virtual int CollectionCountAt(int aintIndex)
        {
            //test for null and model does not contain field
            if (CountFieldDefinitionDoesNotExist)
            {
                return -1;
            }

            if (CountFieldDefinition == null)
            {
                IFieldDefinition lifieldCount =
                    ((IElementEditorModel)EditorModel).FieldDefinitionNamed(Attribute.Name + "Count");

                if (lifieldCount == null)
                {
                    CountFieldDefinitionDoesNotExist = true;	//then don't ask again.
                    return -1;
                }

                CountFieldDefinition = lifieldCount;
            }

            object lobjValue = ((IPositioningFieldDefinition)CountFieldDefinition).GetValueAt(aintIndex);
            
            if (lobjValue is Double && Double.IsNaN(Convert.ToDouble(lobjValue)))
            {
                return -3;
            }
            
            return (int)lobjValue;
        }

        /// <summary>
        /// Summary text for one row of a tabular report, chosen by collection type and by the count
        /// at that position.
        /// </summary>
        public override string GetTabularReportDisplayValue(int aintPosition)
		{
			// For non-standard collection types, a positive count hands off to the element model's
			// own summary. Zero and the negative codes -1 and -3 all show the zero-items text.
			if (CollectionType != CollectionType.Standard && CollectionType != CollectionType.SpecialStandard)
			{
				if (CollectionCountAt(aintPosition) > 0)
				{
					CollectionElementTableEditorModelBase clemb =
						(CollectionElementTableEditorModelBase)GetValueAt(aintPosition);

					return clemb.GetTabularReportDisplayValue();
				}
				else
				{
                    return TextManager.Current["CollectionZeroItems"];
				}
			}
			else
			{
				// Standard collections map the count to text: 0 and 1 have their own entries, -3
				// shows the short not-available text, and the multiple-element id yields an empty
				// string. Any other value is formatted into the more-items text, e.g. 5 becomes
				// "5" with invariant digits.
				int lint = CollectionCountAt(aintPosition);

				if (lint == 0)
				{
                    return TextManager.Current["CollectionZeroItems"];
				}
				else if (lint == 1)
				{
                    return TextManager.Current["CollectionOneItem"];
                }
                else if (lint == -3)
                {
                    return TextManager.Current["notAvailable_short"];
                }
                else if (lint == Syrofen.Framework.Manager.FlexTableManagerElement.MULTIPLE_ELEMENT_TYPEID)
                {
                    return string.Empty;
                }
                else
				{
                    return TextManager.Current["CollectionMoreItems",
                        lint.ToString(CultureInfo.InvariantCulture)];
				}
			}
		}
		#endregion

		#region Methods - public
		/// <summary>
		/// Sorts and filters the collection for the editor model's current element id.
		/// </summary>
		public ITableEditorModel ApplySortFilter()
		{
			return ApplySortFilter(((IDomainElementEditorModel)EditorModel).ElementId);
		}

		/// <summary>
		/// Reads the collection model for the id. A selectable model gets the filter contexts, then
		/// the sort contexts, and is re-sorted in place; any other model is returned untouched.
		/// </summary>
		public ITableEditorModel ApplySortFilter(int id)
		{
			object lobject = GetValue(id);

			if (lobject is ISelectableTableEditorModel)
			{
				ISelectableTableEditorModel lselectabletem = (ISelectableTableEditorModel)lobject;
				lselectabletem.FilterContext = FilterContexts;
				lselectabletem.SortContext = SortContexts;
				lselectabletem.ApplySortFilter();

				return (ITableEditorModel)lselectabletem;
			}
			else
			{
				return (ITableEditorModel)lobject;
			}
		}

		/// <summary>
		/// Position-based variant: the editor model first resolves the position to an element id.
		/// </summary>
		public ITableEditorModel ApplySortFilterAt(int position)
		{
			return ApplySortFilter(((IDomainElementEditorModel)EditorModel).ElementIdAt(position));
		}

		// The edit steps of the collection, callable without a cast to IEditableObject (204's gutter
		// section viewer starts, cancels and ends its edits through them).
		public void BeginEdit()
		{
			((System.ComponentModel.IEditableObject)this).BeginEdit();
		}

		public void CancelEdit()
		{
			((System.ComponentModel.IEditableObject)this).CancelEdit();
		}

		public void EndEdit()
		{
			((System.ComponentModel.IEditableObject)this).EndEdit();
		}
		#endregion

		#region Default Value
		/// <summary>
		/// A stored DefaultValueDelegate is invoked on every read, so each caller gets whatever the
		/// delegate returns at that moment. Any other stored default, including null, is returned
		/// as is.
		/// </summary>
		public override object DefaultValue
		{
			get
			{
				object lobjValue;

				if (m_objectDefaultValue == null)
				{
					lobjValue = m_objectDefaultValue;
				}
				else if (m_objectDefaultValue is DefaultValueDelegate)
				{
					lobjValue = ((DefaultValueDelegate)m_objectDefaultValue)();
				}
				else
				{
					lobjValue = m_objectDefaultValue;
				}

				return lobjValue;
			}
		}
		#endregion

		#region SortContexts
		public TableEditorSortContext[] SortContexts
		{
			get
			{
				return m_sortContexts;
			}
			set
			{
				m_sortContexts = value;
			}
		}
		#endregion

		#region FilterContexts
		public TableEditorFilterContext[] FilterContexts
		{
			get
			{
				return m_filterContexts;
			}
			set
			{
				m_filterContexts = value;
			}
		}
		#endregion

		#region CollectionArguments
		/// <summary>
		/// Set only by the constructors that take CollectionEventArgs; null otherwise.
		/// </summary>
		public CollectionEventArgs CollectionArguments
		{
			get;
			private set;
		}
        #endregion

		#region GetValue / SetValue
		/// <summary>
		/// Used when there is no stored value. A default that is a collection field list manager
		/// becomes the table editor model's source; otherwise a debug trace is written. Either way
		/// the current model is returned, which may be null.
		/// </summary>
		protected override object DefaultNullValue()
		{
			if (DefaultValue is ICollectionFieldListManager)
			{
				RefreshTableEditorModelOn(DefaultValue);
			}
			else
			{
				TraceLibrary.WriteLine(HmTraceLevel.Debug,
					this, "DefaultNullValue", "Collection field missing DefaultValue.");
			}

			return CollectionTableEditorModel;
		}


		/// <summary>
		/// Local edit values are ignored because edits live in the table editor model; EndEdit
		/// writes that model back through SetAttributeValue.
		/// </summary>
		protected override void SetLocalEditValue(int aid, object avalue)
		{
			// "don't do anything"
		}


		/// <summary>
		/// Both SetAttributeValue overloads hand the base class a collection field list manager
		/// when GetFieldListManager can derive one from the value, and pass the raw value through
		/// otherwise.
		/// </summary>
		protected override void SetAttributeValue(int aid, bool makeLocal, object avalue)
		{
			ICollectionFieldListManager lifldmanager = GetFieldListManager(aid, avalue);

			if (lifldmanager != null)
			{
				base.SetAttributeValue(aid, makeLocal, lifldmanager);
			}
			else
			{
				base.SetAttributeValue(aid, makeLocal, avalue);
			}
		}


		protected override void SetAttributeValue(int aid, object avalue)
		{
			ICollectionFieldListManager lifldmanager = GetFieldListManager(aid, avalue);

			if (lifldmanager != null)
			{
				base.SetAttributeValue(aid, lifldmanager);
			}
			else
			{
				base.SetAttributeValue(aid, avalue);
			}
		}
		#endregion


        #region Methods - protected
        /// <summary>
        /// Builds the table editor model by reflection on CollectionEditorModelType, preferring a
        /// constructor that also takes CollectionEventArgs. The three-argument constructor is tried
        /// only when the four-argument one does not exist. If a found constructor throws, the
        /// exception is swallowed and null is returned, just as when neither constructor exists.
        /// </summary>
        protected override ITableEditorModel NewTableEditorModelFor(object acollection)
        {
            object lobjEditorModel = null;

            ConstructorInfo lcontrctrinfo = CollectionEditorModelType.GetConstructor(new Type[]
				{
					typeof(ICollectionFieldListManager),
					typeof(String),
                    typeof(NumericPresentationManager),
                    typeof(CollectionEventArgs)
				});

            if (lcontrctrinfo != null)
            {
                try
                {
                    lobjEditorModel = lcontrctrinfo.Invoke(new object[]
              				{
              					(ICollectionFieldListManager)acollection,
              					CollectionEditorModelName,
              					NumericPresentationManager,
                                CollectionArguments
              				});
                }
                catch
                {
                    lobjEditorModel = null;
                }
            }

            if (lcontrctrinfo == null)
            {
                lcontrctrinfo = CollectionEditorModelType.GetConstructor(new Type[]
				{
					typeof(ICollectionFieldListManager),
					typeof(String),
                    typeof(NumericPresentationManager)
				});

                if (lcontrctrinfo != null)
                {
                    try
                    {
                        lobjEditorModel = lcontrctrinfo.Invoke(new object[]
                        {
                            (ICollectionFieldListManager)acollection,
                            CollectionEditorModelName,
                            NumericPresentationManager
                        });
                    }
                    catch
                    {
                        lobjEditorModel = null;
                    }
                }
            }

            return (ITableEditorModel)lobjEditorModel;
        }


		/// <summary>
		/// Rebuilds a collection from a flat list ordered field by field: all records' values for
		/// the first supported field, then all values for the second, and so on. With 2 fields and
		/// 6 values, 3 rows are added; values 0 to 2 go to field 0 rows 0 to 2, and values 3 to 5
		/// go to field 1. A nested ArrayList is written recursively into that cell's own
		/// collection, and null becomes DBNull.Value.
		/// </summary>
		protected virtual void WriteCollection(
			ICollectionFieldListManager aicflm,
			ArrayList avalues)
		{
			FieldCollection lfc = aicflm.SupportedFields();
			// Integer division, so trailing values that do not fill a whole record are not
			// written.
			int lintRecordCount = avalues.Count / lfc.Count;

			// Add rows
			for (int local_i = 0; local_i < lintRecordCount; local_i++)
			{
				// Rows are appended first; the loops below then address them by index, from 0 to
				// the record count minus one.
				aicflm.Add();
			}

			// Running index into avalues, advanced once per cell in field-major order.
			int lint = 0;
			for (int local_i = 0; local_i < lfc.Count; local_i++)
			{
				for (int local_j = 0; local_j < lintRecordCount; local_j++)
				{
					if (avalues[lint] is ArrayList)
					{
						ICollectionFieldListManager licfmNested =
							(ICollectionFieldListManager)lfc[local_i].GetValue(local_j);
						WriteCollection(licfmNested, (ArrayList)avalues[lint]);
					}
					else if (avalues[lint] == null)
					{
						((IEditField)lfc[local_i]).SetValue(local_j, DBNull.Value);
					}
					else
					{
						((IEditField)lfc[local_i]).SetValue(local_j, avalues[lint]);
					}

					lint++;
				}
			}
		}


		/// <summary>
		/// Accepts three value forms. A flat ArrayList clears the attribute's current collection
		/// for the id and refills it in place through WriteCollection. An element table editor
		/// model has its underlying list manager unwrapped. A list manager is used as is. Anything
		/// else yields null.
		/// </summary>
		protected ICollectionFieldListManager GetFieldListManager(int aid, object avalue)
		{
			ICollectionFieldListManager licfldmanager = null;

			if (avalue is ArrayList)
			{
				licfldmanager = (ICollectionFieldListManager)Attribute.GetValue(aid);
				licfldmanager.Clear();
				WriteCollection(licfldmanager, (ArrayList)avalue);
			}
			else if (avalue is CollectionElementTableEditorModelBase)
			{
				CollectionElementTableEditorModelBase lceueitem =
					(CollectionElementTableEditorModelBase)avalue;
				licfldmanager = lceueitem.CollectionFieldListManager;
			}
            else if (avalue is ICollectionFieldListManager)
            {
                licfldmanager = (ICollectionFieldListManager)avalue;
            }

			return licfldmanager;
		}
		#endregion


        #region properties
        /// <summary>
        /// Private wrappers over the cached count lookup state used by CollectionCount and
        /// CollectionCountAt.
        /// </summary>
        private bool CountFieldDefinitionDoesNotExist
        {
            get
            {
                return m_countFieldDefinitionDoesNotExist;
            }
            set
            {
                m_countFieldDefinitionDoesNotExist = value;
            }
        }


        private IFieldDefinition CountFieldDefinition
        {
            get
            {
                return m_countFieldDefinition;
            }
            set
            {
                m_countFieldDefinition = value;
            }
        }
		#endregion
    }
	#endregion
}
