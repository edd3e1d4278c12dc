/*
 * Holds the edit lifecycle shared by collection field definitions, which expose a collection
 * attribute through a table editor model rather than a plain value. Two models are kept: the
 * current one that editors change, and an old snapshot built from the stored value the first time
 * the attribute is read during an edit. Reading the attribute creates the current model once and
 * subscribes to its ItemsChanged event, or resets it onto the newly read collection; any add,
 * remove or modify marks the field Modified. EndEdit writes a modified current model back to the
 * attribute. BeginEdit, EndEdit and CancelEdit all drop the snapshot and reset the status.
 */
using System;
using System.ComponentModel;

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	#region DomainFieldDefinition Classes
	public abstract class CollectionDomainFieldDefinitionBase
		: DomainFieldDefinition,
			IEditFieldDefinition,
			IEditableObject, IDomainAlternativeRecordEditFieldDefinition
	{
		private string m_collectionEditorModelName = string.Empty;
		private CollectionType m_typeCollection;
		private EditStatus m_editStatus = EditStatus.Unchanged;
		private FieldDelegate m_fieldDelegate;

		private Type m_collectionEditorModelType;
		private NumericPresentationManager m_numericPresentationManager;
		/// <summary>
		/// Current model: created once, then reset onto each newly read collection, and kept across
		/// edits until DisposeInternalEditorModel.
		/// </summary>
		ITableEditorModel m_collectionTableEditorModel;
		/// <summary>
		/// Snapshot of the stored collection for the running edit; its presence tells
		/// GetLocalEditValue that an edit is already loaded.
		/// </summary>
		ITableEditorModel m_collectionTableEditorModelOld;



		//
		// constructors
		//

		public CollectionDomainFieldDefinitionBase(
			string acollectionEditorModelName,
			Type acollectionEditorType,
			IElementEditorModel aeditormodel,
			NumericPresentationManager anpm,
			IField acollectionField,
			string aname)
			: base(aeditormodel, acollectionField, aname, ((IEditField)acollectionField).DefaultValue)
		{
			m_collectionEditorModelName = acollectionEditorModelName;
			m_collectionEditorModelType = acollectionEditorType;
			m_numericPresentationManager = anpm;
		}


		public CollectionDomainFieldDefinitionBase(
			string acollectionEditorModelName,
			Type acollectionEditorType,
			IElementEditorModel aeditormodel,
			NumericPresentationManager anpm,
			IField acollectionField,
			string aname,
			object aobjectDefaultValue)
			: base(aeditormodel, acollectionField, aname, aobjectDefaultValue)
		{
			m_collectionEditorModelName = acollectionEditorModelName;
			m_collectionEditorModelType = acollectionEditorType;
			m_numericPresentationManager = anpm;
		}


		/// <summary>
		/// Uses the collection field's own name, and its IEditField default value, as this
		/// definition's name and default.
		/// </summary>
		public CollectionDomainFieldDefinitionBase(
			string acollectionEditorModelName,
			Type acollectionEditorType,
			IElementEditorModel aeditormodel,
			NumericPresentationManager anpm,
			IField acollectionField)
			: base(aeditormodel, acollectionField, acollectionField.Name, ((IEditField)acollectionField).DefaultValue)
		{
			m_collectionEditorModelName = acollectionEditorModelName;
			m_collectionEditorModelType = acollectionEditorType;
			m_numericPresentationManager = anpm;
		}


		//
		// constructors - special delegate field
		//
		public CollectionDomainFieldDefinitionBase(
			string acollectionEditorModelName,
			Type acollectionEditorType,
			IElementEditorModel aeditormodel,
			NumericPresentationManager anpm,
			FieldDelegate afieldDelegate,
			string aname)
			: base(aeditormodel, afieldDelegate, aname)
		{
			m_collectionEditorModelName = acollectionEditorModelName;
			m_collectionEditorModelType = acollectionEditorType;
			m_numericPresentationManager = anpm;

			// Only the delegate overload keeps the FieldDelegate for the FieldDelegate property;
			// the others leave it null.
			m_fieldDelegate = afieldDelegate;
		}


		//
		// methods - abstract
		//

		public abstract string GetTabularReportDisplayValue(int aintPositiong);


		/// <summary>
		/// Called both for the current model and for the old snapshot; a null result is stored as
		/// is.
		/// </summary>
		protected abstract ITableEditorModel NewTableEditorModelFor(object acollection);


		//
		// methods - public
		//

		public void DisposeInternalEditorModel()
		{
			// Handlers are detached before disposal so the disposed model no longer reaches this
			// definition. The status is reset because nothing is left to write back.
			if (CollectionTableEditorModel != null)
			{
				RemoveEventHandlers();
				CollectionTableEditorModel.Dispose();
				CollectionTableEditorModel = null;
				EditStatus = EditStatus.Unchanged;
			}

			if (CollectionTableEditorModelOld != null)
			{
				CollectionTableEditorModelOld.Dispose();
				CollectionTableEditorModelOld = null;
			}
		}


		//
		// IFieldDefinition methods - public
		//

		#region IFieldDefinition methods - public
		public override bool GetReadOnlyAt(int aposition)
		{
			// Read-only at every position: the collection is edited through its table editor
			// model, not through this field.
			return true; // RO for table editors..
		}
		#endregion


		//
		// methods - public
		//

		public object GetCollectionFieldValue(string fieldDefinitionName)
		{
			// Returns the named field's value at the current model's position. Returns null when
			// the model is not an element table editor model or when the field does not support
			// positioned reads.
			if (CollectionTableEditorModel is CollectionElementTableEditorModelBase)
			{
				IFieldDefinition lifieldDef = ((CollectionElementTableEditorModelBase)CollectionTableEditorModel).FieldDefinitionNamed(fieldDefinitionName);

				if (lifieldDef is IPositioningFieldDefinition)
				{
					return ((IPositioningFieldDefinition)lifieldDef).GetValueAt(CollectionTableEditorModel.Position);
				}
			}

			return null;
		}

		public override string Validate(int id)
		{
			if (ValidateDelegate != null)
			{
				// Validation receives the edited model, not the old snapshot.
				return OnValidated(ValidateDelegate(id, NewValue));
			}

			// Without a validate delegate no message is produced.
			return null;
		}


        #region EditStatus
		EditStatus IEditFieldDefinition.EditStatus
		{
			get
			{
				return EditStatus;
			}
		}
		#endregion


		public virtual object OldValue
		{
			get
			{
				return CollectionTableEditorModelOld;
			}
		}


		public virtual object NewValue
		{
			get
			{
				return CollectionTableEditorModel;
			}
		}

        /// <summary>
        /// Applies only to attributes that are both alternative fields and editable domain element
        /// fields. Clearing first drops any snapshot, so GetLocalEditValue reloads through
        /// GetAttributeValue and takes a fresh snapshot. Marking Modified then makes the next
        /// EndEdit write the model back even without item changes.
        /// </summary>
        void IDomainAlternativeRecordEditFieldDefinition.MakeLocalEditStatusModified() 
        {
            if (!(Attribute is Syrofen.Domain.IAlternativeField) ||
                !(Attribute is Syrofen.Domain.IEditDomainElementField))
            {
                return;
            }

            ClearCollectionEdits();
            GetLocalEditValue(EditId);
            EditStatus = EditStatus.Modified;
        }


        //
        // IEditableObject methods - public
        //

        #region IEditableObject methods - public
        void IEditableObject.BeginEdit()
		{
            ClearCollectionEdits();
		}


        /// <summary>
        /// The write-back must come before ClearCollectionEdits, which resets the status that
        /// decides it.
        /// </summary>
        void IEditableObject.EndEdit()
        {
            if (((IEditFieldDefinition)this).EditStatus == EditStatus.Modified)
            {
                SetAttributeValue(EditId, CollectionTableEditorModel);
            }

            ClearCollectionEdits();
        }


        /// <summary>
        /// Only the snapshot and status are dropped; changes already made to the current model are
        /// not rolled back here.
        /// </summary>
        void IEditableObject.CancelEdit()
        {
            ClearCollectionEdits();
        }
		#endregion


		//
		// event handlers - protected
		//

		#region event handlers - protected
		protected virtual void CollectionTableEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
            ItemChangeType le = e.ItemChangeType;

            // Any other change type leaves the status as it was.
            if (le == ItemChangeType.ItemsAdded || le == ItemChangeType.ItemsRemoved || le == ItemChangeType.ItemsModified)
            {
                EditStatus = EditStatus.Modified;
            }
		}
		#endregion


		//
		// properties - public
		//

		#region CollectionType
		public virtual CollectionType CollectionType
		{
			get
			{
				return m_typeCollection;
			}
			set
			{
				m_typeCollection = value;
			}
		}
		#endregion


		#region Dirty
		public bool Dirty
		{
			get
			{
				return (EditStatus == EditStatus.Modified);
			}
		}
		#endregion


		#region FieldDataType
		public override FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Collection;
			}
		}
		#endregion
		

		//
		// methods - protected
		//

		#region GetLocalEditValue/GetAttributeValue
		protected override object GetLocalEditValue(int aid)
		{
			// No snapshot means no edit is loaded yet, so the stored value is read. Once an edit
			// is loaded, the current model is returned without rereading.
			if (CollectionTableEditorModelOld == null)
			{
				return GetAttributeValue(aid);
			}
			else
			{
				return CollectionTableEditorModel;
			}
		}


		protected override object GetAttributeValue(int aid)
		{
			// The snapshot must be taken before the current model is reset onto the same stored
			// value, and it is built only once per edit.
			CacheEditValueOld(aid);

			object lobjCollection = base.GetAttributeValue(aid);

			RefreshTableEditorModelOn(lobjCollection);

			return CollectionTableEditorModel;
		}
		#endregion


		protected virtual void CacheEditValueOld(int aid)
		{
			if (CollectionTableEditorModelOld == null)
			{
				object lieditfieldCountField = base.GetAttributeValue(aid);
				CollectionTableEditorModelOld = NewTableEditorModelFor(lieditfieldCountField);
			}
		}


		/// <summary>
		/// The first call creates the model and subscribes to ItemsChanged. Later calls reset the
		/// same model, which must implement IResetableEditorModel, so the handler is never attached
		/// twice.
		/// </summary>
		protected void RefreshTableEditorModelOn(object acollection)
		{
			if (CollectionTableEditorModel == null)
			{
				CollectionTableEditorModel = NewTableEditorModelFor(acollection);
				AddEventHandlers();
			}
			else
			{
				((IResetableEditorModel)CollectionTableEditorModel).ResetEditorModel(acollection);
			}
		}


		/// <summary>
		/// Disposes the snapshot but keeps the current model, so the next GetLocalEditValue reloads
		/// from the attribute.
		/// </summary>
		protected void ClearCollectionEdits()
		{
			EditStatus = EditStatus.Unchanged;
			if (CollectionTableEditorModelOld != null)
			{
				CollectionTableEditorModelOld.Dispose();
			}
			CollectionTableEditorModelOld = null;
		}


		/// <summary>
		/// Expects the current model to exist; RefreshTableEditorModelOn calls it right after
		/// creating the model.
		/// </summary>
		protected void AddEventHandlers()
		{
			CollectionTableEditorModel.ItemsChanged += new ItemsChangedEventHandler(CollectionTableEditorModel_ItemsChanged);
        }


		/// <summary>
		/// A new delegate over the same method and target equals the one that was added, so this
		/// detaches it.
		/// </summary>
		protected void RemoveEventHandlers()
		{
            CollectionTableEditorModel.ItemsChanged -= new ItemsChangedEventHandler(CollectionTableEditorModel_ItemsChanged);
        }
		

		//
		// properties
		//

		#region EditStatus
		protected virtual EditStatus EditStatus
		{
			get
			{
				return m_editStatus;
			}
			set
			{
				m_editStatus = value;
			}
		}
		#endregion


		#region FieldDelegate
		protected FieldDelegate FieldDelegate
		{
			get
			{
                return m_fieldDelegate;
			}
		}
		#endregion


		#region EditId
		/// <summary>
		/// Id of the element being edited, supplied by the domain element editor model.
		/// </summary>
		protected int EditId
		{
			get
			{
				return DomainElementEditorModel.EditId;
			}
		}
		#endregion


		#region CollectionEditorModelName/Type
		protected string CollectionEditorModelName
		{
			get
			{
				return m_collectionEditorModelName;
			}
		}


		protected Type CollectionEditorModelType
		{
			get
			{
				return m_collectionEditorModelType;
			}
		}
		#endregion


		#region NumericPresentationManager
		protected NumericPresentationManager NumericPresentationManager
		{
			get
			{
				return m_numericPresentationManager;
			}
		}
		#endregion


		#region CollectionTableEditorModel(Old)
		protected ITableEditorModel CollectionTableEditorModel
		{
			get
			{
				return m_collectionTableEditorModel;
			}
			set
			{
				m_collectionTableEditorModel = value;
			}
		}


		protected ITableEditorModel CollectionTableEditorModelOld
		{
			get
			{
				return m_collectionTableEditorModelOld;
			}
			set
			{
				m_collectionTableEditorModelOld = value;
			}
		}
		#endregion
	}
	#endregion
}
