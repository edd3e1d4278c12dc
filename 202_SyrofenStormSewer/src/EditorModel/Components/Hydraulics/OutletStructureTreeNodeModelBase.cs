/*
 * Base tree-node model for an outlet structure whose data is one row in the parent's outlet
 * structure collection. Each node's Identifier is a guid string, and IndexForGuid finds the node's
 * row by scanning the collection's guid field for it. Label reads and writes that row's outlet ID
 * and rejects headwater and tailwater names. Removing and duplicating a node also work through
 * that row index. Commit clears the cached outlet ID field so it is looked up again on next use.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewer.EditorModel.Components.Hydraulics
{
	/// <summary>
	/// Class that serves as a base for orifice and weir tree node view-model objects.
	/// </summary>
	public abstract class OutletStructureTreeNodeModelBase : StructureTreeNodeModelBase, IOutletStructureTreeNodeModel
	{
		/// <summary>
		/// Filled lazily by OutletIDField and reset to null by Commit.
		/// </summary>
		private IField m_fieldOutletID;

		//creating static variables to access in comparison method
		private const string HEADWATER_SHORT = "HW";
		private const string HEADWATER_LONG = "headwater";
		private const string TAILWATER_SHORT = "TW";
		private const string TAILWATER_LONG = "tailwater";

		#region Construction
		public OutletStructureTreeNodeModelBase( int type, object identifier, IStructureTreeNodeModel parent, bool isPondMaker, IPondMakerHandler pondMakerHandler )
			: base( type, identifier, parent, isPondMaker, pondMakerHandler )
		{ }
		#endregion

		#region IStructureTreeNodeModel Members
		public override bool AllowNew()
		{
			return false;
		}

		public override ITreeNodeModel Add( int type )
		{
			return null;
		}

		public void SetType( int type )
		{
			Type = type;
		}
		#endregion

		#region ITreeNodeModel Members

		public override bool AllowEdit()
		{
			return true;
		}

		public override bool AllowLabelEdit()
		{
			return true;
		}

		public override bool AllowRemove()
		{
			return true;
		}

		public override void RemoveElement()
		{   //this outlet structure removal code is different from other control structures.
			// If no row matches the guid, IndexForGuid returns 0, so the first row would be
			// deleted.
			int outletStructureListIndex = IndexForGuid( (string)Identifier );

			OutletStructureCollection.Delete( outletStructureListIndex );
			// The parent commits after the row is gone, then this node drops its cached field.
			this.Parent.Commit();
			Commit();
		}

		public override bool HasChildren()
		{
			return false;
		}

		public override ITreeNodeModel[] GetChildTreeNodeModels()
		{
			return null;
		}

		public override ITreeNodeModel[] GetNodeModelPathBasic()
		{
			return new ITreeNodeModel[] { this.Parent, this };
		}
		#endregion

		#region IElementEditorModel Members

		public override void Commit()
		{
			m_fieldOutletID = null;
		}
		#endregion

		#region IValidatable Members

		public override bool IsValidOutletID( string value )
		{
			// Long names match case-insensitively but short ones only exactly, so "Headwater" is
			// rejected while "hw" is accepted.
			if( value.ToLowerInvariant() == HEADWATER_LONG ||
				value == HEADWATER_SHORT ||
				value.ToLowerInvariant() == TAILWATER_LONG ||
				value == TAILWATER_SHORT )
			{
				return false;
			}

			return true;
		}
		#endregion


		public override ITreeNodeModel DuplicateElement()
		{
			ITreeNodeModel newOutletStructureModel = Parent.Add( Type );

			//get duplicate guid
			IEditField guidField = (IEditField)OutletStructureCollection.Field( "OutletStructureList_Guid" );
			string guid = (string)newOutletStructureModel.Identifier;
			// The new node's identifier is taken as its guid and looked up to find its row.
			int newIndex = IndexForGuid( guid );

			// Copying every supported field also overwrites the new row's guid with the source
			// guid, so the new guid is written back afterwards; in the reverse order, two rows
			// would share one guid.
			CopyCollectionFields( IndexForGuid( (string)Identifier ), newIndex );
            guidField.SetValue(newIndex, guid);

			//create copyof label
            ((IStructureTreeNodeModel)newOutletStructureModel).Label = TextManager.Current["copyof", Label];

			Commit();

			return newOutletStructureModel;
		}

		#region IElementModel Members

		public override string Label
		{
			get
			{
				return (string)OutletIDField.GetValue( IndexForGuid( Guid ) );
			}

			set
			{
				// Null and invalid names are ignored silently and leave the label unchanged.
				if( value == null )
				{
					return;
				}

				if( IsValidOutletID( value ) )
				{
					((IEditField)OutletIDField).SetValue( IndexForGuid( this.Guid ), value );
					Commit();
				}
			}
		}
		#endregion

		#region IOutletStructureTreeNodeModel Members

		public override ICollectionFieldListManager OutletStructureCollection
		{
			get
			{
				// The collection belongs to the parent, so setting it replaces the parent's
				// collection.
				return this.Parent.OutletStructureCollection;
			}
			set
			{
				this.Parent.OutletStructureCollection = value;
			}
		}

		public string Guid
		{
			get
			{
				return (string)Identifier;
			}
			set
			{
				Identifier = value;
			}
		}
        #endregion

        protected int IndexForGuid(string guid)
        {
            IField guidField = OutletStructureCollection.Field("OutletStructureList_Guid");
            // This is a linear scan with ordinal string equality, and the first matching row wins.
            for (int i = 0; i < OutletStructureCollection.Count; i++)
            {
                string controlGuid = (string)guidField.GetValue(i);
                if (controlGuid==guid)
                {
                    return i;
                }
            }
            // An unknown guid gives row 0 instead of an error.
            return 0;
        }

		private void CopyCollectionFields( int oldIndex, int newIndex )
		{
			FieldCollection fields = OutletStructureCollection.SupportedFields();
			for( int i = 0; i < fields.Count; i++ )
			{
				((IEditField)fields[ i ]).SetValue( newIndex, fields[ i ].GetValue( oldIndex ) );
			}
		}

		private IField OutletIDField
		{
			get
			{
				if( m_fieldOutletID == null )
				{
					m_fieldOutletID = OutletStructureCollection.Field( "OutletStructureList_OutletID" );
				}

				return m_fieldOutletID;
			}
		}

	}
}
