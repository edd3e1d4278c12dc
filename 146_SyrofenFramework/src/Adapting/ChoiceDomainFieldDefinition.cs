/*
 * Holds a domain field definition that offers a list of choices, either a fixed IList or a
 * ChoicesDelegate computed per element id. The Choices getter turns the editor model's current
 * position into an element id and passes it to GetChoices, which either calls the delegate or
 * returns the stored list. ChoiceFor and DisplayLabelFor turn an integer enumeration value into a
 * labelled entry or a plain label. They do this by scanning the field's enumerated members while
 * the data set type's product filter is briefly cleared. Strings written to integer fields are
 * dropped, and parsed text is kept exactly as typed.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public class ChoiceDomainFieldDefinition : DomainFieldDefinition, IChoiceDomainFieldDefinition
	{
		/// <summary>
		/// Member name that StringFromChoice invokes by reflection on a choice to get its display
		/// text; it starts as ToString.
		/// </summary>
		private string m_stringDisplayMember = "ToString";
		private string m_stringValueMember = null;
		private bool m_supportsNoPositionChoicesDelegate = false;
		/// <summary>
		/// Holds either an IList or a ChoicesDelegate; whichever of the Choices or ChoicesDelegate
		/// setters ran last wins, and GetChoices tells them apart by type.
		/// </summary>
		private object m_objectChoices;

		public ChoiceDomainFieldDefinition(IElementEditorModel aeditormodel, Syrofen.Support.Support.IField anattribute, string aname, object adefaultValue) : base(aeditormodel, anattribute, aname, adefaultValue)
		{
		}

		public ChoiceDomainFieldDefinition(IElementEditorModel aeditormodel, FieldDelegate afieldDelegate, string aname) : base(aeditormodel, afieldDelegate, aname)
		{
		}

		#region IChoiceFieldDefinition Members

		public string ChoiceDisplayMember
		{
			get
			{
				return m_stringDisplayMember;
			}
			set
			{
				m_stringDisplayMember = value;
			}
		}		

		public string ChoiceValueMember
		{
			get
			{
				return m_stringValueMember;
			}
			set
			{
				m_stringValueMember = value;
			}
		}		

		/// <summary>
		/// Reading goes through the editor's current position, so with a delegate the result can
		/// differ per element; setting stores a fixed list and replaces any delegate.
		/// </summary>
		public IList Choices
		{
			get
			{
				return GetChoicesAt(EditorModel.Position);
			}
			set
			{
				m_objectChoices = value;
			}
		}

		/// <summary>
		/// Write-only; replaces any fixed list previously set through Choices.
		/// </summary>
		public ChoicesDelegate ChoicesDelegate
		{
			set
			{
				m_objectChoices = value;
			}
		}		

		private bool m_boolPickOnly;
		public bool PickOnly
		{
			get
			{
				return m_boolPickOnly;
			}
			set
			{
				m_boolPickOnly = value;
			}
		}

		/// <summary>
		/// A DefaultValueDelegate stored as the default is called on every read, so the value is
		/// computed fresh; otherwise the attribute's own default is used when it is an IEditField,
		/// and any other stored default yields null.
		/// </summary>
		public override object DefaultValue
		{
			get
			{
				if (m_objectDefaultValue is DefaultValueDelegate)
				{
					return ((DefaultValueDelegate)m_objectDefaultValue)();
				}
				else if (Attribute is IEditField)
				{
					return ((IEditField)Attribute).DefaultValue;
				}
				return null;
			}
		}

		#endregion

		/// <summary>
		/// Turns off PickOnly and sets both member names to empty strings rather than null.
		/// </summary>
		public void MakeAcceptCustomTextValue()
		{
			PickOnly = false;
			ChoiceDisplayMember = "";
			ChoiceValueMember = "";
		}

		public bool SupportsNoPositionChoicesDelegate
		{
			get
			{
				return m_supportsNoPositionChoicesDelegate;
			}
			set
			{
				m_supportsNoPositionChoicesDelegate = value;
			}
		}

		/// <summary>
		/// Id -1 stands for no element: with a delegate and SupportsNoPositionChoicesDelegate
		/// false, a new empty list is returned instead of calling it. For example, aid -1 gives an
		/// empty list, while aid 7 gives the delegate's result for (this, 7). With no delegate, the
		/// stored object is cast to IList, which is null if nothing was set.
		/// </summary>
		public IList GetChoices(int aid)
		{
			if (m_objectChoices is ChoicesDelegate)
			{
				if (aid != -1 || SupportsNoPositionChoicesDelegate)
				{
					return ((ChoicesDelegate)m_objectChoices)(this, aid);
				}
				else
				{
					IList emptylist = new ArrayList();
					return emptylist;
				}
			}
			
			return (IList)m_objectChoices;
		}

		/// <summary>
		/// EditorModel must be an IDomainElementEditorModel here, or the cast throws.
		/// </summary>
		public IList GetChoicesAt(int aindex)
		{
			return GetChoices(((IDomainElementEditorModel)EditorModel).ElementIdAt(aindex));
		}

		public virtual object ChoiceFor(object value)
		{
			// Only an int value on a field that is both enumerated and a domain field is handled;
			// every other case ends in null.
			if ((this.Attribute is IEnumeratedField) && 
				(this.Attribute is IDomainField) && 
				value is int)
			{
				int aValue = (int)value;
				IFieldTypeEx fieldType = ((IDomainField)Attribute).FieldType as IFieldTypeEx;
				if (fieldType != null)
				{
					IDomainDataSetType domainDataSetType = null;
					// An exception here is swallowed and treated like a field type with no data
					// set type.
					try
					{
						domainDataSetType = fieldType.GetDomainDataSetType();
					}
					catch
					{
						//This is a blank field type since it wasn't connected to a domain data set type
					}

					if (domainDataSetType != null)
					{
						string productFilter = domainDataSetType.ActiveProductFilter;
						// The filter is cleared so members hidden by the active product filter are
						// still found; the finally block restores it even if reading the members
						// throws.
						domainDataSetType.ActiveProductFilter = string.Empty;

						try
						{
							IEnumeratedMember[] members = ((IEnumeratedField)Attribute).GetEnumeratedMembers();

							for (int i = 0; i < members.Length; i++)
							{
								if (members[i].EnumerationValue == aValue)
								{
									return new DictionaryEntryEx(members[i].Label, members[i].EnumerationValue, DictionaryEntryExStringType.Key);
								}
							}
						}
						finally
						{
							domainDataSetType.ActiveProductFilter = productFilter;
						}
					}
					else
					{
						// Without a data set type, a localized "none" entry is returned that still
						// carries the original value.
						return new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], value, DictionaryEntryExStringType.Key);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Same checks as ChoiceFor but yields just the label; for example, with members 1 "A" and
		/// 2 "B", value 2 gives "B" and value 5 gives null.
		/// </summary>
		public virtual string DisplayLabelFor(object value)
		{
			if ((this.Attribute is IEnumeratedField) &&
				(this.Attribute is IDomainField) &&
				value is int)
			{
				int aValue = (int)value;
				IFieldTypeEx fieldType = ((IDomainField)Attribute).FieldType as IFieldTypeEx;
				if (fieldType != null)
				{
					IDomainDataSetType domainDataSetType = null;
					try
					{
						domainDataSetType = fieldType.GetDomainDataSetType();
					}
					catch
					{
						//This is a blank field type since it wasn't connected to a domain data set type
					}

					if (domainDataSetType != null)
					{
						string productFilter = domainDataSetType.ActiveProductFilter;
						domainDataSetType.ActiveProductFilter = string.Empty;

						try
						{
							IEnumeratedMember[] members = ((IEnumeratedField)Attribute).GetEnumeratedMembers();

							for (int i = 0; i < members.Length; i++)
							{
								if (members[i].EnumerationValue == aValue)
								{
									return members[i].Label;
								}
							}
						}
						finally
						{
							domainDataSetType.ActiveProductFilter = productFilter;
						}
					}
					else
					{			
						return TextManager.Current["noneWithBrackets"];
					}
				}
			}
			return null;
		}

		#region protected methods

		protected override object DefaultNullValue()
		{
			return null;
		}

		/// <summary>
		/// A string aimed at an integer field is silently discarded: it is neither buffered nor
		/// reported to the editor model.
		/// </summary>
		protected override void SetValueBasic(int id, object value)
		{
			if ((FieldDataType == FieldDataType.Integer || FieldDataType == FieldDataType.Integer) && value is System.String) return;
			base.SetValueBasic(id, value);
		}

		/// <summary>
		/// Text is kept as typed rather than converted to the field's data type.
		/// </summary>
		protected override object ObjectFromString(int aid, string astring)
		{
			return astring;
		}

		#endregion

		#region private methods

		/// <summary>
		/// Calls ChoiceDisplayMember as a parameterless method or property getter using the
		/// invariant culture, and casts the result to string.
		/// </summary>
		private string StringFromChoice(object achoice)
		{
			return (string)achoice.GetType().InvokeMember(ChoiceDisplayMember, System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.GetProperty, null, achoice, new object[0], System.Globalization.CultureInfo.InvariantCulture);
		}

		#endregion
	}
}
