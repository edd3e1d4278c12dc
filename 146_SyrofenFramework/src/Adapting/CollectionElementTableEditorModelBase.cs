/*
 * Supplies the shared behaviour of table editor models that show the elements of a collection as
 * rows. Both constructors build the field definitions first and then the column definitions.
 * Subclasses override the virtual capability flags and hooks: insert, label editing, sorting,
 * reordering, resizing, the collection type, graph and report sections. With no overrides, every
 * table capability is on except insert, the collection type is Standard, and the per-row hooks
 * return null or an empty report section. The collection type and the element count together
 * choose the summary text used in tabular reports.
 */
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public abstract class CollectionElementTableEditorModelBase : CollectionFieldListManagerEditorModelBase, ICollectionFieldListManagerEditorModel
	{
		/// <summary>
		/// Field definitions are built before column definitions, so the column step can use the
		/// fields that were just made.
		/// </summary>
		public CollectionElementTableEditorModelBase(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm) 
			: base(aicflm, stringName, anpm)
		{
			InitializeFieldDefinitions();
			InitializeColumnDefinitions();
		}

		/// <summary>
		/// The arguments are stored before the definitions are built, so subclass initializers can
		/// read CollectionArguments.
		/// </summary>
		public CollectionElementTableEditorModelBase(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
			: base(aicflm, stringName, anpm)
		{
			CollectionArguments = arguments;
			InitializeFieldDefinitions();
			InitializeColumnDefinitions();
		}

		/// <summary>
		/// Row labels are one-based and culture-invariant: index 0 gives "1" and index 9 gives
		/// "10".
		/// </summary>
		public virtual string GetRowLabelAt(int aintIndex) 
		{
			return (aintIndex + 1).ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// With the default Standard type, the first branch always answers with the element count.
		/// Other types answer by count: composite text for two or more, the first row's label ("1")
		/// for exactly one, and zero-items text for none.
		/// </summary>
		public virtual string GetTabularReportDisplayValue()
		{
			if (CollectionType == CollectionType.Standard || CollectionType == CollectionType.SpecialStandard)
			{
				return TextManager.Current["CollectionMoreItems", Count.ToString(CultureInfo.InvariantCulture)];
			}

			if (Count > 1)
			{
				return TextManager.Current["TableLabelComposite"];
			}

			if (Count == 1)
			{
				return GetRowLabelAt(0);
			}

			return TextManager.Current["CollectionZeroItems"];
		}


		public virtual CollectionType CollectionType
		{
			get
			{
				return CollectionType.Standard;
			}
		}

		/// <summary>
		/// Stays null when the model was built with the constructor that takes no arguments.
		/// </summary>
		protected CollectionEventArgs CollectionArguments
		{
			get; private set;
		}

		public override int ElementTypeID 
		{ 
			get 
			{
				return 0; 
			} 
		}

		public virtual bool AllowInsert 
		{ 
			get 
			{
				return false; 
			}
		}

		public virtual bool SupportsColumnLabelEditing 
		{ 
			get 
			{
				return true; 
			}
		}

		public virtual bool SupportsSorting 
		{ 
			get 
			{
				return true; 
			}
		}

		public virtual bool SupportsColumnReordering 
		{
			get 
			{
				return true; 
			}
		}

		public virtual bool SupportsRowReordering 
		{
			get 
			{
				return true; 
			}
		}

		public virtual bool SupportsRowHeightResizing 
		{
			get 
			{
				return true; 
			}
		}

		public virtual bool SupportsColumnWidthResizing 
		{
			get 
			{
				return true; 
			}
		}

		/// <summary>
		/// Labels are looked up by the model's name.
		/// </summary>
		protected override string LabelKey
		{ 
			get
			{
				return Name;
			}
		}

		/// <summary>
		/// Null unless a subclass gives per-row field definitions.
		/// </summary>
		public virtual System.Collections.IList FieldDefinitionsForRow(int aintRow)
		{
			return null;
		}

		public virtual void InitializeData(object[] arrobjects) 
		{
		}

		public virtual IGraphModel GraphModel() 
		{
			return null;
		}

		/// <summary>
		/// Returns an empty section object instead of null, so callers can use the result without a
		/// null check.
		/// </summary>
		public virtual IReportSection ReportSectionForRow(IReportGenerator reportGenerator, int row)
		{
			return new NullReportSection();
		}
	}
}
