/*
 * A table editor model over the enumerated elements held by a UDXEnumeratedElementManager. It
 * defines three fields (name read-only, label, value) but shows only label and value as columns of
 * width 20. Validate rebuilds UserNotifications by comparing every element with every other:
 * duplicate labels and enumeration values become warnings, while duplicate names are renamed in
 * place and raise none. IsValid reports the result of the last Validate call and stays true until
 * Validate first finds a problem.
 */
namespace Syrofen.UserDataExtensions.EditorModel
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Windows.Forms;
	using System.Globalization;

	using Syrofen.Support.Support;
	using Syrofen.Domain;
	using Syrofen.Framework.Support;
	using Syrofen.Support.User;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Manager;
	using Syrofen.Domain.ModelingObjects;
	using Syrofen.Framework;
	using Syrofen.UserDataExtensions.Domain;

			
	/// <summary>
	/// An <see cref="IEditorModel"/> for interacting with <see cref="UserDataExtensions.Domain.UDXEnumeratedElement"/> objects via <see cref="UDXEnumeratedElementManager"/>.
	/// </summary>
	public class EnumeratedFieldDefinitionTableEditorModel : DisconnectedElementEditorModelBase, ITableEditorModel
	{
		#region Private members
		
        IList m_listColumnDefinitions = null;
		IList m_listUserNotifications = null;
		bool m_boolIsValid = true;

		#endregion

		#region Lifecycle

		/// <summary>
		/// InitializeColumnDefinitions looks up field definitions by name, so it relies on
		/// FieldDefinitions already holding the label and value definitions at this point.
		/// </summary>
		public EnumeratedFieldDefinitionTableEditorModel(IDisconnectedElementManager amanager, NumericPresentationManager anpm) : base("EnumeratedFieldDefinitionTableEditorModel", amanager, anpm)
		{
			InitializeColumnDefinitions();
		}

		#endregion

		#region Public overrides

		public override int AddNew()
		{
			int intIndex = base.AddNew();

			return intIndex;
		}
		
		public string GetRowLabelAt(int aindex)
		{
			// The row label is the index itself in invariant culture; index 3 gives "3".
			return aindex.ToString(CultureInfo.InvariantCulture);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Checks for duplicate names, validates certain fields. 
		/// </summary>
		public void Validate()
		{
			// Clearing first keeps warnings from an earlier run from piling up.
			UserNotifications.Clear();

			for(int i = 0; i < UDXEnumeratedElementManager.Count; i++)
			{
				UDXEnumeratedElement element = (UDXEnumeratedElement)ElementAt(i);
				CheckName(element, i);
			}
			
			// Renamed duplicate names add no notification, so they do not make the table invalid.
			m_boolIsValid = (UserNotifications.Count == 0);
		}

        #endregion

        #region Public Properties
		
		public override bool AllowRemove
		{
			get { return true; }
			// Remove is always permitted; any attempt to change that throws NotSupportedException.
			set { throw new NotSupportedException("Cannot override AllowRemove value."); }
		}

		public bool SupportsRowReordering
		{
			get { return false; }
		}

		public bool SupportsColumnReordering
		{
			get { return false; }
		}

		public bool SupportsSorting
		{
			get { return false; }
		}
		
		public IList ColumnDefinitions
		{
			get
			{
				if(m_listColumnDefinitions == null)
				{
					// Only two column definitions are added, so the capacity of 3 is not filled.
					m_listColumnDefinitions = new ArrayList(3);
				}
				return m_listColumnDefinitions;
			}
		}

		public bool SupportsColumnWidthResizing
		{
			get { return true; }
		}

		public bool SupportsColumnLabelEditing
		{
			get { return false; }
		}

		public bool SupportsRowHeightResizing
		{
			get { return false; }
		}

		public IList UserNotifications
		{
			get
			{
				if(m_listUserNotifications == null)
				{
					// The capacity comes from Count at first access; the list grows past it as
					// needed.
					m_listUserNotifications = new ArrayList(this.Count);
				}
				return m_listUserNotifications;
			}
		}

		public bool IsValid
		{
			get
			{
				return m_boolIsValid;
			}
		}

		#endregion
		#region UserDataExtension Protected overrides

		protected override void InitializeFieldDefinitions()
		{
			IField field = null;

			field = UDXEnumeratedElementManager.Field(FieldNames.EnumeratedFieldName);
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			field = UDXEnumeratedElementManager.Field(FieldNames.EnumeratedFieldLabel);
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

			field = UDXEnumeratedElementManager.Field(FieldNames.EnumeratedFieldValue);
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
		}

		
		
		protected override object ElementAt(int aiIndex)
		{
			return UDXEnumeratedElementManager.ElementAt(aiIndex);
		}

		#endregion

		#region Private Methods

		private void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(FieldNames.EnumeratedFieldLabel), 20));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(FieldNames.EnumeratedFieldValue), 20));
		}

		private bool HandleGetIsNew(IFieldDefinition afd, int aintIndex)
		{
			UDXEnumeratedElement element = (UDXEnumeratedElement)ElementAt(aintIndex);
			return !element.IsNew;
		}

		/// <summary>
		/// Validate calls this once per element, so each pair is compared twice and a duplicate
		/// label between elements 0 and 1 gives two warnings, one recording index 1 and one
		/// recording index 0; the recorded index is always the other element's. Name matching
		/// ignores case, and only the element being checked is renamed, with "_" and the other
		/// index appended. Because the rename happens at once, names "A" at 0 and "a" at 1 become
		/// "A_1" and "a", and the second pass finds no clash.
		/// </summary>
		private void CheckName(UDXEnumeratedElement aelement, int aintIndex)
		{
			for(int i = 0; i < UDXEnumeratedElementManager.Count; i++)
			{
				if(i != aintIndex)
				{
					UDXEnumeratedElement element = UDXEnumeratedElementManager.ElementAt(i);
					if( aelement.Label == element.Label )
					{
						UserNotifications.Add(new StandardUserNotification(0, NotificationLevel.Warning, UDXMessageKeys.DuplicateLabel, "ProjectFileSource", i, string.Empty));
					}
					if( aelement.EnumerationValue == element.EnumerationValue )
					{
						UserNotifications.Add(new StandardUserNotification(0, NotificationLevel.Warning, UDXMessageKeys.DuplicateEnumerationValue, "ProjectFileSource", i));
					}
					if( aelement.Name.ToUpper(CultureInfo.InvariantCulture) == element.Name.ToUpper(CultureInfo.InvariantCulture) )
					{
						aelement.Name = aelement.Name + "_" + i.ToString(CultureInfo.InvariantCulture);
					}
				}
			}
		}
		#endregion

		private UDXEnumeratedElementManager UDXEnumeratedElementManager
		{
			get
			{
				// A direct cast: a manager of another type passed to the constructor throws
				// InvalidCastException on first use.
				return (UDXEnumeratedElementManager)ElementManager;
			}
		}
	}
}
