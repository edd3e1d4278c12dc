/*
 * Joins a field definition with a persisted flex table column so that label and width edits made
 * in the grid are written to both, keeping the flex table definition in step with the view.
 */
using System;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Framework.EditorModel
{
	[Serializable]
	public class FlexTableUIColumnDefinition : ColumnDefinition
	{
		#region Fields
		private FlexTableColumnDefinition fieldColumnDefinition;
		#endregion  //Fields

		#region Constructors (1)
		/// <summary>
		/// The starting width comes from the flex column, and its label is then applied through the
		/// overriding setter.
		/// </summary>
		public FlexTableUIColumnDefinition(IFieldDefinition fd, FlexTableColumnDefinition fieldColumnDefinition) : base(fd, fieldColumnDefinition.ColumnWidth)
		{
			this.fieldColumnDefinition = fieldColumnDefinition;
			this.Label = this.FieldColumnDefinition.Label;
		}

		#endregion  //Constructors

		#region Properties (3)
		public override string Label
		{
			set
			{
				// The new label is stored on the flex column before the base column, so Commit
				// persists what the user typed.
				this.FieldColumnDefinition.Label = value;
				base.Label = value;
			}
			get
			{
				return base.Label;
			}
		}

		public override int WidthInCharacters
		{
			set
			{
				this.FieldColumnDefinition.ColumnWidth = value;
				base.WidthInCharacters = value;
			}
			get
			{
				return base.WidthInCharacters;
			}
		}

		public FlexTableColumnDefinition FieldColumnDefinition
		{
			get { return fieldColumnDefinition; }

		}
		#endregion  //Properties
	}
}
