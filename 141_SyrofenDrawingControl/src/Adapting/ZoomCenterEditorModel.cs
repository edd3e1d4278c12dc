/*
 * Editor model over a ZoomCenterModelManager's in-memory list of ZoomCenterData. It exposes X, Y
 * and Zoom, and Zoom is a pick-only choice among eight localized percentage labels. The
 * constructor puts Position on the first element. GetValueAt reads straight from the manager's
 * live list. ZoomCenterData is the stored record: a fixed id, a position, and a zoom factor that
 * defaults to 1.0.
 */
namespace Syrofen.Drawing.Control.Adapting
{
    using System.Collections;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Support;
	using Syrofen.Support.Units;
	using Syrofen.Support.Support;

    //This is an editorModel for an unsaved data object.
    public class ZoomCenterEditorModel : DisconnectedObjectEditorModelBase
	{


		public ZoomCenterEditorModel( string name, ZoomCenterModelManager zcmm, NumericPresentationManager npm ) : base( name, zcmm, npm )
		{
            if (this.Count >= 0)
                this.Position = 0;
            else
                this.Position = ElementEditorModelBase.NO_POSITION;
        }

        #region Composition
        public ZoomCenterData GetValueAt( int position )
        {
            IList list = ZoomCenterModelManager.Elements();
            // Positions out of range, whether negative or at Count or beyond, return null instead
            // of throwing; with 2 elements, position 2 gives null.
            if (position >= list.Count || position < 0)
				return null;
            return (ZoomCenterData) list[position];
        }
		#endregion


		protected override void InitializeFieldDefinitions()
		{
			IField field;
            IDictionary supportedFields = this.SupportedAttributeMap();

            // These keys use the "ZoomCenterData." prefix, the same strings ZoomCenterModelManager
            // gives its attribute definitions.
            field = (IField) supportedFields[ "ZoomCenterData.X" ];
			FieldDefinition fieldDefinition =
				FieldDefinition.NewFieldDefinition( this, field );
			this.FieldDefinitions.Add( fieldDefinition );

            field = (IField)supportedFields[ "ZoomCenterData.Y" ];
			fieldDefinition =
				FieldDefinition.NewFieldDefinition( this, field );
			this.FieldDefinitions.Add( fieldDefinition );

            field = (IField)supportedFields[ "ZoomCenterData.Zoom" ];
			// The cast throws InvalidCastException if the factory returns some other kind of
			// definition for the zoom field.
			ChoiceFieldDefinition choiceFieldDefinition =
				(ChoiceFieldDefinition)FieldDefinition.NewFieldDefinition( this, field );
            choiceFieldDefinition.ChoicesDelegate = new ChoicesDelegate(AvailableZooms);
			// Users can only pick one of the listed choices and cannot type a value.
			choiceFieldDefinition.PickOnly = true;
			this.FieldDefinitions.Add( choiceFieldDefinition );
		}
		#region Private Helper Methods

		private ZoomCenterModelManager ZoomCenterModelManager
		{
			get
			{
				return (ZoomCenterModelManager) ElementManager;
			}
		}
        private System.Collections.IList AvailableZooms(IFieldDefinition aifd, int aposition)
        {
			ArrayList strings = new ArrayList();
			// Eight labels, in the same order as the value and label pairs in the manager's Zoom
			// validator, from 25percent to 400percent.
			strings.AddRange(new string[]{Syrofen.Support.Support.TextManager.Current["25percent"],
											 Syrofen.Support.Support.TextManager.Current["50percent"],
											  Syrofen.Support.Support.TextManager.Current["75percent"],
											  Syrofen.Support.Support.TextManager.Current["100percent"],
											  Syrofen.Support.Support.TextManager.Current["125percent"],
											  Syrofen.Support.Support.TextManager.Current["150percent"],
											  Syrofen.Support.Support.TextManager.Current["200percent"],
											  Syrofen.Support.Support.TextManager.Current["400percent"]});
			return strings;
        }
		#endregion	
	}

    /// <summary>
    /// Serves as the internal storage for a zoom center.  The <see cref="ZoomCenterModelManager"/> handles these objects in its list.
    /// </summary>
    public class ZoomCenterData
	{
		private double m_x;
		private double m_y;
		private double m_zoom;
		private int m_id;

        /// <summary>
        /// Defaults to position (0, 0) at zoom 1.0.
        /// </summary>
        public ZoomCenterData(int id) : this( id, 0.0, 0.0, 1.0 ) {}
		
		public ZoomCenterData( int id, double x, double y, double zoom )
		{
			m_id = id;
			m_x = x;
			m_y = y;
			m_zoom = zoom;
		}
		
		/// <summary>
		/// Read-only; the id is fixed when the object is constructed.
		/// </summary>
		public int Id
		{
			get
			{
				return m_id;
			}
		}
		
		public double X
		{
			get
			{
				return m_x;
			}
			set
			{
				m_x = value;
			}
		}

		public double Y
		{
			get
			{
				return m_y;
			}
			set
			{
				m_y = value;
			}
		}

        public double Zoom
        {
            get
            {
                return m_zoom;
            }
            set
            {
                m_zoom = value;
            }
        }
    }
}
