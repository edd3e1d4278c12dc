/*
 * Builds a three-column table editor for report header or footer text, where the columns
 * LeftAlignment, CenterAlignment and RightAlignment are each a choice field. Each field offers the
 * dynamic variable tokens as pairs of a localized name and a token value. Which token list is used
 * depends on whether the model edits a footer. When a field is set to the Image token, the model
 * raises ImageSelectionRequested carrying that field's name. ReportOptionsChoiceFieldDefinition
 * turns typed text back into a token value by matching it against the choices' display strings.
 */
using System;
using System.Globalization;
using System.Reflection;

using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;

namespace Syrofen.Framework.EditorModel
{
	public class ReportHeaderFooterTableEditorModel : DisconnectedObjectEditorModelBase , ITableEditorModel, IFlexGridTableEditorModel
	{
		/// <summary>
		/// Raised from the ValueSet handler, with the name of the field whose value became the
		/// Image token.
		/// </summary>
		public event ImageSelectionRequestedEventHandler ImageSelectionRequested;

		/// <summary>
		/// Passed to the token lists in AvailableChoices, so headers and footers can offer
		/// different tokens.
		/// </summary>
		private bool m_boolIsFooter;

		public ReportHeaderFooterTableEditorModel (IObjectListManager amanager, bool isFooter) : base(string.Empty, amanager, null)
		{			
			m_boolIsFooter = isFooter;
		}

		/// <summary>
		/// Order matters here. Fields are rebuilt before columns are touched because
		/// InitializeColumnDefinitions looks up fields by name. Reading ColumnDefinitions while it
		/// is empty rebuilds all three columns. The cast of ElementManager throws if the manager is
		/// of another type.
		/// </summary>
		public void ResetColumns(bool supportsSingleHeaderColumn)
		{
			FieldDefinitions.Clear();
			ColumnDefinitions.Clear();
			InitializeFieldDefinitions();
			if (supportsSingleHeaderColumn)
			{
				// With Left, Center and Right rebuilt, removing index 0 leaves Center and Right,
				// and then removing index 1 drops Right, so only Center remains.
				ColumnDefinitions.RemoveAt(0);
				ColumnDefinitions.RemoveAt(1);
			}
			((ReportHeaderFooterTableElementManager)ElementManager).UseSingleHeaderColumn = supportsSingleHeaderColumn;
		}

		public bool SupportsRowReordering
		{
			get
			{
				return false;
			}
		}

		public bool SupportsColumnReordering
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Row labels are 1-based, so index 0 shows "1".
		/// </summary>
		public string GetRowLabelAt(int aindex)
		{
			return (aindex + 1).ToString();
		}

		public bool SupportsSorting
		{
			get
			{
				return false;
			}
		}
		
		private System.Collections.ArrayList m_ColumnDefinitions = new System.Collections.ArrayList();
		
		/// <summary>
		/// Built lazily: whenever the list is empty, reading it restores the three default columns,
		/// so Clear alone never leaves it empty for later readers.
		/// </summary>
		public System.Collections.IList ColumnDefinitions
		{
			get
			{
				if(m_ColumnDefinitions.Count == 0)
				{
					InitializeColumnDefinitions();
				}
				return m_ColumnDefinitions;
			}
		}

		public bool SupportsColumnWidthResizing
		{
			get
			{
				return true;
			}
		}

		public bool SupportsColumnLabelEditing
		{
			get
			{
				return false;
			}
		}

		public bool SupportsRowHeightResizing
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The setter discards its value, so new rows are always allowed; AllowRemove below works
		/// the same way.
		/// </summary>
		public override bool AllowNew
		{
			get { return true; }
			set { }
		}

		public override bool AllowRemove
		{
			get { return true; }
			set { }
		}

		public int RowHeaderColumnWidthInCharacters
		{
			get { return 5; }
		}

		/// <summary>
		/// Each of the three fields gets the same setup, and each one's ValueSet event is routed to
		/// one shared handler that tells them apart by Name.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IField field = null;
			ChoiceFieldDefinition choiceDefinition = null;

			IDictionary supportedAttributes = SupportedAttributeMap();
			field = (IField) supportedAttributes["LeftAlignment"];
			choiceDefinition = new ReportOptionsChoiceFieldDefinition(this,field, field.Name);
			choiceDefinition.ChoicesDelegate=new ChoicesDelegate(AvailableChoices);
			// Not pick-only, so free text is kept when it matches no choice (see
			// ObjectFromString).
			choiceDefinition.PickOnly = false;
			// These names match the DictionaryEntryEx pairs built in AvailableChoices: Key holds
			// the localized text shown and Value holds the token stored.
			choiceDefinition.ChoiceValueMember = "Value";
			choiceDefinition.ChoiceDisplayMember = "Key";
			choiceDefinition.ValueSet+=new EventHandler(ReportHeaderFooterTableEditorModel_ValueSet);
			choiceDefinition.SupportsNoPositionChoicesDelegate = true;
			FieldDefinitions.Add(choiceDefinition);
			
						
			field = (IField) supportedAttributes["CenterAlignment"];
			choiceDefinition = new ReportOptionsChoiceFieldDefinition(this, field, field.Name);
			choiceDefinition.ChoicesDelegate=new ChoicesDelegate(AvailableChoices);
			choiceDefinition.PickOnly = false;
			choiceDefinition.ChoiceValueMember = "Value";
			choiceDefinition.ChoiceDisplayMember = "Key";
			choiceDefinition.ValueSet+=new EventHandler(ReportHeaderFooterTableEditorModel_ValueSet);
			choiceDefinition.SupportsNoPositionChoicesDelegate = true;
			FieldDefinitions.Add(choiceDefinition);
			
			
			field = (IField) supportedAttributes["RightAlignment"];
			choiceDefinition = new ReportOptionsChoiceFieldDefinition(this, field, field.Name);
			choiceDefinition.ChoicesDelegate=new ChoicesDelegate(AvailableChoices);
			choiceDefinition.PickOnly = false;
			choiceDefinition.ChoiceValueMember = "Value";
			choiceDefinition.ChoiceDisplayMember = "Key";
			choiceDefinition.ValueSet+=new EventHandler(ReportHeaderFooterTableEditorModel_ValueSet);
			choiceDefinition.SupportsNoPositionChoicesDelegate = true;
			FieldDefinitions.Add(choiceDefinition);	

		}

		private void InitializeColumnDefinitions()
		{
			m_ColumnDefinitions.Clear();
			// The order Left, Center, Right is relied on by the index removals in ResetColumns.
			m_ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("LeftAlignment"), 26));			
			m_ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("CenterAlignment"), 26));
			m_ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("RightAlignment"), 26));
		}

		private System.Collections.IList AvailableChoices(IFieldDefinition afielddef, int aid)
		{
            // The two lists are parallel: entry i of the localized list names entry i of the value
            // list.
            IList tempTokenLocalizedList = ReportOptionsDynamicVariableTokens.TokenLocalizedList(m_boolIsFooter);
            IList tempTokenValueList = ReportOptionsDynamicVariableTokens.TokenValueList(m_boolIsFooter);

			// With 15 localized tokens (header or footer), or 16 for a header, the last two
			// entries are dropped from both lists together. For example, a 16-entry header list
			// becomes 14 choices, while a 16-entry footer list keeps all 16.
			if (tempTokenLocalizedList.Count == 15 || (!m_boolIsFooter && tempTokenLocalizedList.Count==16)) 
			{
				tempTokenLocalizedList.RemoveAt(tempTokenLocalizedList.Count-1);
				tempTokenLocalizedList.RemoveAt(tempTokenLocalizedList.Count-1);
				tempTokenValueList.RemoveAt(tempTokenValueList.Count-1);
				tempTokenValueList.RemoveAt(tempTokenValueList.Count-1);
			}

            IList choices = new ArrayList(tempTokenLocalizedList.Count);
			for (int i=0; i<tempTokenLocalizedList.Count; i++)
			{
				// Pairs the localized text with its token by index, so the value list must be at
				// least as long as the localized list.
				choices.Add(new DictionaryEntryEx(tempTokenLocalizedList[i], tempTokenValueList[i], DictionaryEntryExStringType.Key));
			}

			return choices;
		}

		private void ImageLeftCommandDelegate()
		{
			// Skips raising the event when nothing has subscribed.
			if (ImageSelectionRequested != null)
			{
				ImageSelectionRequested(this, new ImageSelectionRequestedEventArgs("LeftAlignment"));
			}
		}
		
		private void ImageCenterCommandDelegate()
		{
			if (ImageSelectionRequested != null)
			{
				ImageSelectionRequested(this, new ImageSelectionRequestedEventArgs("CenterAlignment"));
			}
		}
		
		private void ImageRightCommandDelegate()
		{
			if (ImageSelectionRequested != null)
			{
				ImageSelectionRequested(this, new ImageSelectionRequestedEventArgs("RightAlignment"));
			}
		}

		private void ReportHeaderFooterTableEditorModel_ValueSet(object sender, EventArgs e)
		{
			ChoiceFieldDefinition fieldDefinition = (ChoiceFieldDefinition) sender;
			// Only the Image token triggers a request; the field's name picks which of the three
			// request methods raises the event.
			if((string) fieldDefinition.ValueObject == ReportOptionsDynamicVariableTokens.Image) // user chose to insert image
			{
				
				switch (fieldDefinition.Name) {
					case "LeftAlignment":
						ImageLeftCommandDelegate();
						break;
					case "CenterAlignment":
						ImageCenterCommandDelegate();
						break;
					case "RightAlignment":
						ImageRightCommandDelegate();
						break;
					default:
						//should never get here.
						break;
				}
				
			}
		}
		
	}

	/// <summary>
	/// Tells subscribers which alignment field should receive the chosen image.
	/// </summary>
	public class ImageSelectionRequestedEventArgs : EventArgs
	{
		private string m_fieldDefinitionName;
		public ImageSelectionRequestedEventArgs(string fieldDefinitionName)	
		{
			m_fieldDefinitionName = fieldDefinitionName;
		}

		public string FieldDefinitionName
		{
			get { return m_fieldDefinitionName; }
		}
	}
	
	/// <summary>
	/// Parses typed text case-insensitively against the choices' display strings instead of using
	/// the base parsing.
	/// </summary>
	public class ReportOptionsChoiceFieldDefinition : ChoiceFieldDefinition
	{
		public ReportOptionsChoiceFieldDefinition(IElementEditorModel aam, IField aad) : this(aam, aad, null)
		{
		}
		
		public ReportOptionsChoiceFieldDefinition(IElementEditorModel aam, IField aad, string asName) : base(aam, aad, asName)
		{
		}

		protected override object ObjectFromString(int aintIdOrPosition, string astring)
		{
			// Used only when a display or value member is configured; otherwise the base class
			// parses the text. The first choice whose display string matches wins.
			if (ChoiceDisplayMember != null || ChoiceValueMember != null) 
			{
				// search through each choice until we find one that matches the string, then return its value.
				foreach (object choice in GetChoicesAt(aintIdOrPosition)) 
				{
					if (string.Compare(StringFromChoice(choice), astring, true, System.Globalization.CultureInfo.CurrentCulture)==0)
						return ValueFromChoice(choice);
				}

				// With no match, the typed text itself becomes the value, which allows free text
				// alongside the tokens.
				return astring;
			}
			return base.ObjectFromString (aintIdOrPosition, astring);
		}

		private string StringFromChoice(object achoice)
		{
			// Reads the member named by ChoiceDisplayMember (here "Key") through reflection as a
			// property or method. Without a display member, ToString is used instead.
			if (ChoiceDisplayMember != null)
				return (string) achoice.GetType().InvokeMember(
					ChoiceDisplayMember,
					BindingFlags.InvokeMethod |	BindingFlags.GetProperty,
					null,                    
					achoice,
					new Object[0],
					System.Globalization.CultureInfo.InvariantCulture);
			
			return achoice.ToString();
		}

		private object ValueFromChoice(object achoice)
		{
			// Same reflection lookup for ChoiceValueMember (here "Value"); without one, the choice
			// object itself is the value.
			if (ChoiceValueMember != null) 
			{
				return achoice.GetType().InvokeMember(
					ChoiceValueMember,
					BindingFlags.InvokeMethod |	BindingFlags.GetProperty,
					null,                    
					achoice,
					new Object[0],
					System.Globalization.CultureInfo.InvariantCulture);
			}
			return achoice;
		}
	}
}
