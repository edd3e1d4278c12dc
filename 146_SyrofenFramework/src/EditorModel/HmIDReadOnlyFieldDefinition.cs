/*
 * Exposes a collection as a read-only integer column: each row reads straight from the wrapped
 * collection by index, writes throw, and validation always passes. ResetCollection swaps the
 * collection that later reads use, while the name, category and notes stay as given to the
 * constructor.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
	public class HmIDReadOnlyFieldDefinition : IPositioningFieldDefinition, IFieldDefinitionEx
	{
		HmIDCollection m_hmIdCollection;
		string m_category = string.Empty;
		string m_name = string.Empty;
		string m_notes = string.Empty;

		public HmIDReadOnlyFieldDefinition(HmIDCollection ahmIdCollection, string aname, string acategory, string anotes)
		{
			m_hmIdCollection = ahmIdCollection;
			m_name = aname;
			m_category = acategory;
			m_notes = anotes;
		}

		public void ResetCollection(HmIDCollection ahmIdCollection)
		{
			m_hmIdCollection = ahmIdCollection;
		}
		
		#region IPositioningFieldDefinition Members

		public string ValidateAt(int aiPosition, object aobject)
		{
			return null;
		}

		public void SetValueAt(int aiPosition, object aobject)
		{
			throw new NotSupportedException("FieldDefinition is ReadOnly.");
		}

		public bool GetReadOnlyAt(int aiPosition)
		{
			return true;
		}

		/// <summary>
		/// No bounds check is made here; the index goes straight to the collection's indexer.
		/// </summary>
		public object GetValueAt(int aiPosition)
		{
			return HmIDCollection[aiPosition];
		}

		#endregion

		#region IFieldDefinition Members

		public string Notes
		{
			get { return m_notes; }
		}

		public CommandItemCollection ExtraEditCommands
		{
			// Returns a new empty collection on each read, so adding to it has no effect on the
			// field.
			get { return new CommandItemCollection(); }
		}

		public object DefaultValue
		{
			get { return 0; }
		}

		public FieldDataType FieldDataType
		{
			get { return FieldDataType.Integer; }
		}

		#endregion

		#region ILabeled Members

		public string Category
		{
			get {return m_category;}
		}

		public string Label
		{
			// The label comes from the text resources rather than from the name passed to the
			// constructor.
			get {return TextManager.Current["hmiIDFieldDefinition_ID"];}
		}

		public string Name
		{
			get { return m_name; }
		}

		#endregion
	
		private HmIDCollection HmIDCollection
		{
			get { return m_hmIdCollection; }
		}
		#region IFieldDefinition Members


		public IChoiceFieldDefinition AsChoiceFieldDefinition()
		{
			return null;
		}

		#endregion
	}
}
