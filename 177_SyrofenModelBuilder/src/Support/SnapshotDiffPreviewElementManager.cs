/*
 * Lists SnapshotDiffPreviewElement objects for the manager framework and describes two fields for
 * them, TableName and HasDiffs. New elements are built from a DataTable and an existing element
 * passed as arguments. There are no default values to set after creation.
 */
using System;

using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.ModelBuilder.Support
{
    public class SnapshotDiffPreviewElementManager : ObjectListManagerBase
    {
		private FieldCollection m_fields;

		#region Constructor

		public SnapshotDiffPreviewElementManager()
        {
        }

		#endregion

		#region ManagerSupportMethods
		
		public override FieldCollection SupportedFields()
		{

			// The fields are built on the first call and cached; later calls return the same
			// collection.
			if( m_fields == null )
			{
				m_fields = new FieldCollection();
				IAttributeDefinition transientDefinition;
				IField manager;

				transientDefinition=new DisconnectedAttributeDefinition("TableName", typeof(string), String.Empty, 
					Syrofen.Support.Units.Unit.None, Framework.Support.ChoiceValidaterFactory.Current.None(),
					"SnapshotDiffPreview_TableName", String.Empty, String.Empty, String.Empty);
				manager=new ObjectListAttributeModel(transientDefinition, this, "TableName");
				m_fields.Add(manager);

				transientDefinition=new DisconnectedAttributeDefinition("HasDiffs", typeof(bool));
				manager=new ObjectListAttributeModel(transientDefinition, this, "HasDiffs");
				m_fields.Add(manager);
			}
			return m_fields;
		}

		public override Type ElementType
		{
			get	{ return	typeof(SnapshotDiffPreviewElement); }
		}

		#endregion

        #region Overrides

        protected override Object NewElement(Object[] aarrayArgs)
        {
            // args[0] must be a DataTable or null, and args[1] an element whose name and state are
            // copied. Other types throw InvalidCastException.
            return new SnapshotDiffPreviewElement((System.Data.DataTable) aarrayArgs[0] , (SnapshotDiffPreviewElement) aarrayArgs[1]);
        }

        protected override void SetDefaultValues(int aiPosition)
        {
        }

        #endregion
	}
}
