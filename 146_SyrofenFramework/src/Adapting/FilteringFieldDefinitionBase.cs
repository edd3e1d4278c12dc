using Syrofen.Domain;
using System.Collections;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	#region FilteringFieldDefinitionBase
	/// <summary>
	/// Base for the filter grid's choice columns. Every subclass reads and writes the shared list
	/// of filter rows, and the indices passed to them are row indices in that list.
	/// </summary>
	public abstract class FilteringFieldDefinitionBase : FieldDefinitionBase
	{
		#region IChoiceFieldDefinition implementation


		#region Choices
		/// <summary>
		/// By default every row offers the same choices. Subclasses override this when the choices
		/// depend on the row.
		/// </summary>
		public virtual IList GetChoicesAt(int aiPosition)
		{
			return Choices;
		}
		#endregion

		/// <summary>
		/// Returns the chocies available as defined by its concrete
		/// derivative.
		/// </summary>
		public abstract IList Choices { get; }

		/// <summary>
		/// Used when displaying the key/value pairs in the user interface
		/// when two values are provided for each item in the collection,
		/// i.e. key value pairs.
		/// </summary>
		public abstract string ChoiceDisplayMember { get; }

		/// <summary>
		/// Used to store values for key/value pairs provided in the
		/// Choices property.
		/// </summary>
		public abstract string ChoiceValueMember { get; }

		/// <summary>
		/// True when the user must pick a value, false when they can type it also.
		/// This defaults to true and can be changed by overriding the property.
		/// </summary>
		public virtual bool PickOnly
		{
			get { return true; }
		}

		#endregion

		#region constructor
		public FilteringFieldDefinitionBase(IEditorModel model, IList filterContexts) :
			base(model)
		{
			this.filterContexts = filterContexts;
		}


		#endregion

		/// <summary>
		/// Tells the grid what type of data is supposed to be in the choices.
		/// </summary>
		public override FieldDataType FieldDataType
		{
			// These columns always present as choice lists, whatever the type of the filtered
			// data.
			get { return FieldDataType.Enumerated; }
		}

		/// <summary>
		/// This holds the context for the filter records we are viewing in
		/// the grid.
		/// </summary>
		protected IList FilterContexts
		{
			get { return filterContexts; }
		}

		private IList filterContexts = null;
	}
	#endregion
}
