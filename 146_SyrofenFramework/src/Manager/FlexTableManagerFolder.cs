/*
 * Represents a folder node in the flex table tree, backed by one FlexTableElementRow whose Label,
 * Expanded and ParentId it reads and writes directly. Children rebuilds its list on each call by
 * querying the row's table for child rows, and hands this folder's manager, data set and editable
 * flag down to every child.
 */
using System;
using System.Globalization;
using System.Data;

using Syrofen.Support.Library;

namespace Syrofen.Framework.Manager
{
	public class FlexTableManagerFolder : TreeElementListManagerElementBase
	{
		#region fields...

		private FlexTableManagerCache.FlexTableElementRow flexTableElementRow;
		private Syrofen.Domain.IDomainDataSet domainDataSet;
		
		private bool isEditable;

		#endregion

		#region methods
		#region constructors...
		public FlexTableManagerFolder(
			IElementListManager manager,
			FlexTableManagerCache.FlexTableElementRow flexTableElementRow,
			Syrofen.Domain.IDomainDataSet domainDataSet,
			bool isEditable)
			: this(manager, null, flexTableElementRow, domainDataSet, isEditable)
		{
			// The chained constructor passes a null parent, so this makes a top-level folder.
			this.isEditable = isEditable;
		}

		public FlexTableManagerFolder(
			IElementListManager manager,
			IElementListManagerElement parent,
			FlexTableManagerCache.FlexTableElementRow flexTableElementRow,
			Syrofen.Domain.IDomainDataSet domainDataSet,
			bool isEditable) : base(flexTableElementRow.Id, manager, parent)
		{
			this.flexTableElementRow = flexTableElementRow;
			this.domainDataSet = domainDataSet;
			this.isEditable = isEditable;
		}
		#endregion

		#region methods...

		/// <summary>
		/// Equality is by ID alone, so any list element with the same ID compares equal, whether or
		/// not it is a folder; GetHashCode returns the ID to match.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is IElementListManagerElement))
			{
				return false;
			}

			return ((IElementListManagerElement)obj).ID == this.ID;
		}

		public override int GetHashCode()
		{
			return this.ID;
		}

		public override ElementListManagerElementCollection Children()
		{
			// Matches only current rows whose ParentId equals this folder's ID; the invariant
			// culture keeps the number format fixed, e.g. ID 12 gives "ParentId = 12".
			DataView dv = new DataView(FlexTableElementRow.Table, "ParentId = " + ID.ToString(CultureInfo.InvariantCulture), string.Empty, DataViewRowState.CurrentRows);

			ElementListManagerElementCollection children = new ElementListManagerElementCollection(dv.Count);

			for (int i = 0; i < dv.Count; i++)
			{
				FlexTableManagerCache.FlexTableElementRow row = (FlexTableManagerCache.FlexTableElementRow)dv[i].Row;

				// Folder rows become nested folders and all other rows become
				// FlexTableManagerElement views; new wrappers are created on each call.
				if (row.ElementType == (int)FlexTableElementType.Folder)
				{
					children.Add(new FlexTableManagerFolder(this.Manager, this, row, this.DomainDataSet, isEditable));
				}
				else
				{
					children.Add(new FlexTableManagerElement(DomainDataSet, this.Manager, row, this, isEditable));
				}
			}

			return children;
		}
		#endregion

		#region properties...

        public override string Label
        {
			get
			{
				return FlexTableElementRow.Label;
			}
            set
			{
				FlexTableElementRow.Label = value;
			}
        }
        
		public bool Expanded
        {
			get
			{
				return FlexTableElementRow.Expanded;
			}
			set
			{
				FlexTableElementRow.Expanded = value;
			}
        }

		public override IElementListManagerElement Parent
		{
			get
			{
				return base.Parent;
			}
			set
			{
				base.Parent = value;

				// Parent reads back the value just stored in the base; a null parent is saved as
				// ParentId 0.
				if (Parent == null)
				{
					FlexTableElementRow.ParentId = 0;
				}
				else
				{
					FlexTableElementRow.ParentId = Parent.ID;
				}
			}
		}

		public int ParentId
		{
            get
			{
                return flexTableElementRow.ParentId;
            }
        }

		private FlexTableManagerCache.FlexTableElementRow FlexTableElementRow
        {
            get
			{
                return flexTableElementRow;
            }
        }

		private Syrofen.Domain.IDomainDataSet DomainDataSet
		{
			get
            {
				return domainDataSet;
			}
		}
        
		private bool IsEditable
		{
			get
			{
				return isEditable;
			}
		}
		#endregion
		#endregion
	}
}
