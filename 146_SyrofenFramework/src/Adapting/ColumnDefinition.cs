/*
 * Describes one table column on top of a positioning field definition. Label, alignment and values
 * fall back to the field definition unless they are overridden here. Row values and read-only
 * state go to the field definition by row index. For unitized fields the display unit is added to
 * the column label. The default alignment is chosen from the kind of field and its data type.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;


namespace Syrofen.Framework.Adapting
{

	public class ColumnDefinition
	{

		/// <summary>
		/// The field definition must implement IPositioningFieldDefinition, or the cast throws
		/// InvalidCastException. Alignment stays at the -1 sentinel, so HorizontalAlignment falls
		/// back to the derived default.
		/// </summary>
		public ColumnDefinition(IFieldDefinition afielddefinition, int acharwidth) 
		{
			m_ipositioningfielddefinition = (IPositioningFieldDefinition)afielddefinition;
			m_widthInChars = acharwidth;
			DefaultReadOnly = false;
		}

		public ColumnDefinition(IFieldDefinition afielddefinition, int acharwidth, ColumnDefinitionHorizontalAlignment aalignment)
			:this (afielddefinition, acharwidth)
		{
			m_horizontalAlignment = (int)aalignment;
		}

		/// <summary>
		/// The field definition's label is used until a label is set. Setting null brings back that
		/// fallback.
		/// </summary>
		public virtual string Label 
		{
			get 
			{ 
				string columnLabel = (m_label == null) ? FieldDefinition.Label : m_label;
				return columnLabel; 
			}
			set 
			{
				m_label = value;
			}
		}

		/// <summary>
		/// The unit is appended only when the display unit's text is not empty. Otherwise the plain
		/// label is used.
		/// </summary>
		public string ColumnLabel 
		{
			get 
			{
				string columnLabel = Label;
				if (this.FieldDefinition is IUnitizedFieldDefinition)
				{
					IUnitizedFieldDefinition iUnitizedFieldDefinition = (IUnitizedFieldDefinition)FieldDefinition;
					string displayUnit = iUnitizedFieldDefinition.DisplayUnit.ToString();
					if (displayUnit != "")
					{
						columnLabel = TextManager.Current["hfwfsc.FlexGridControlLabelAndDisplayUnit", columnLabel, displayUnit];
					}
				}
				return columnLabel;
			}
		}

		public virtual int Width
		{ 
			get { return m_widthInPixels; }
			set { m_widthInPixels = value; }
		}

		public virtual int WidthInCharacters 
		{
			get { return m_widthInChars;; }
			set { m_widthInChars = value; }
		}

		/// <summary>
		/// Passing -1 asks the choice definition for choices that are not tied to a row. Fields
		/// without choices get a new empty list.
		/// </summary>
		public IList DefaultChoices 
		{
			get 
			{
				if (FieldDefinition is IChoiceFieldDefinition)
				{
					return ((IChoiceFieldDefinition)FieldDefinition).GetChoicesAt (-1);
				}
				else
				{
					return new ArrayList (0);
				}
			}
		}

		/// <summary>
		/// -1 means no alignment was set explicitly. Once a value is set, the derived default is no
		/// longer used.
		/// </summary>
		public ColumnDefinitionHorizontalAlignment HorizontalAlignment
		{
			get 
			{ 
				if (m_horizontalAlignment == -1) 
				{
					return DefaultHorizontalAlignment;
				}
				return (ColumnDefinitionHorizontalAlignment)m_horizontalAlignment; 
			}
			set { m_horizontalAlignment = (int)value; }
		}

		/// <summary>
		/// The constructor sets this to false. It is separate from ColumnReadOnly and from the
		/// per-row GetReadOnlyAt.
		/// </summary>
		public bool DefaultReadOnly 
		{
			get; set; 
		}

		public virtual object DefaultValue 
		{
			get 
			{ 
				return (FieldDefinition.DefaultValue); 
			}

		}

		public IPositioningFieldDefinition FieldDefinition 
		{
			get 
			{ 
				return m_ipositioningfielddefinition;
			}
		}

		/// <summary>
		/// The short label exists only on DomainFieldDefinitionBase. Other definitions fall back to
		/// the full label.
		/// </summary>
		public virtual string ShortLabel 
		{
			get 
			{ 
				if (FieldDefinition is DomainFieldDefinitionBase) 
				{
					return ((DomainFieldDefinitionBase)FieldDefinition).ShortLabel;
				}
				else
				{
					return FieldDefinition.Label;
				}
			}
		}

		public virtual FieldDataType FieldDataType
		{
			get 
			{ 
				return FieldDefinition.FieldDataType;
			}
		}

		public virtual CommandItemCollection ExtraEditCommands
		{
			get 
			{ 
				return FieldDefinition.ExtraEditCommands;
			}
		}

		public bool ColumnReadOnly
		{
			get
			{
				return m_columnReadOnly;
			}
			set
			{
				m_columnReadOnly = value;
			}
		}

		public SparklineSettings SparklineSettings
		{
			get
			{
				return m_sparklineSettings;
			}
			set
			{
				m_sparklineSettings = value;
			}
		}

		/// <summary>
		/// Choice and command fields are left-aligned whatever their data type. Otherwise Boolean
		/// is centred, Integer and Real are right-aligned, and every other type is left-aligned.
		/// </summary>
		private ColumnDefinitionHorizontalAlignment DefaultHorizontalAlignment 
		{
			get 
			{
				if(FieldDefinition is IChoiceFieldDefinition || FieldDefinition is ICommandFieldDefinition)
				{
					return ColumnDefinitionHorizontalAlignment.Left;
				}
				switch (FieldDataType) 
				{
					case FieldDataType.Boolean: 
						return ColumnDefinitionHorizontalAlignment.Center;
					case FieldDataType.Integer:
					case FieldDataType.Real:
						return ColumnDefinitionHorizontalAlignment.Right;
					case FieldDataType.DateTime:
						return ColumnDefinitionHorizontalAlignment.Left;
					case FieldDataType.Text:
					case FieldDataType.LongText:
						return ColumnDefinitionHorizontalAlignment.Left;
					default:
						return ColumnDefinitionHorizontalAlignment.Left;
				}
			}
		}

		private IUnitizedFieldDefinition UnitizedFieldDefinition 
		{
			get 
			{
				return (IUnitizedFieldDefinition)FieldDefinition;
			}
		}

		/// <summary>
		/// Row-level state and values go to the field definition, using the same row index.
		/// </summary>
		public virtual bool GetReadOnlyAt(int aindex) 
		{
			return FieldDefinition.GetReadOnlyAt(aindex);
		}

		public virtual object GetValueAt(int aindex) 
		{
			return FieldDefinition.GetValueAt(aindex);
		}

		public virtual void SetValueAt(int aindex, object avalue) 
		{
			FieldDefinition.SetValueAt(aindex, avalue);
		}

		//
		// .. Private & Protected Fields

		private string m_label;

		private IPositioningFieldDefinition m_ipositioningfielddefinition;
		private bool m_columnReadOnly;
		/// <summary>
		/// -1 marks a width that was not given. The pixel width stays -1 until it is set.
		/// </summary>
		private int m_widthInChars = -1;
		private int m_widthInPixels = -1;
		private int m_horizontalAlignment = -1;
		/// <summary>
		/// Each column gets its own settings instance, so changes do not leak between columns.
		/// </summary>
		private SparklineSettings m_sparklineSettings = new SparklineSettings();

	}

}
