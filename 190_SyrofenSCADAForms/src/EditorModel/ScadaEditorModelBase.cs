using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Manager;

namespace Syrofen.SCADA.Forms.EditorModel
{
	/// <summary>
    /// Extend the functionality of the domain element editor model to serve the needs of the SCADA data sources.
	/// </summary>
	public abstract class ScadaEditorModelBase : DomainElementEditorModelBase
	{
		#region Fields

		/// <summary>
		/// DatasourceOpening event handler that is invoked by OnDatasourceOpening method.
		/// </summary>
		public event EventHandler DatasourceOpening;

		/// <summary>
		/// DatasourceOpened event handler that is invoked by OnDatasourceOpened method.
		/// </summary>
		public event EventHandler DatasourceOpened;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the Syrofen.SCADA.Forms.EditorModel.ScadaEditorModelBase class.
		/// </summary>
		/// <remarks>
		/// <para type="note">The constructor is not directly utilized as editor models are directly dervied from this editor model base class.</para>
		/// </remarks>
		public ScadaEditorModelBase(string name, int elementTypeID, IModelingElementManager manager, 
			NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager undomanager, 
			Syrofen.Framework.Application.IDomainProject project)
			: base(name, elementTypeID, manager, npm, channel, undomanager, project)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Sets the grid pagination to the grid row corresponding to the specified SCADA element id.
		/// </summary>
		/// <param name="id">SCADA element id.</param>
		public void SetPositionForID(int id)
		{
			// When the id is absent, IndexOf returns -1 and that value is assigned to Position
			// unchanged.
			Position = ElementIds.IndexOf(id);
		}

		/// <summary>
		/// Deletes the element with the specified SCADA id.
		/// </summary>
		/// <param name="id">SCADA element id.</param>
		public virtual void Delete(int id)
		{
			// An unknown id gives index -1, which is still passed to RemoveIndices.
			int index = ElementIds.IndexOf(id);
			// RemoveIndices takes a list of row indices, so the single index is wrapped in an
			// ArrayList.
			RemoveIndices(new ArrayList(new int[] { index }));
		}
		#endregion
		#region Properties

		/// <summary>
		/// Determines if we ever allow new rows to be added to this data source.
		/// </summary>
		/// <value>true if new rows are allowed; otherwise false.</value>
		public override bool AllowNew
		{
			// Data-source grids are editable, unlike the read-only real-time grids that also
			// derive from DomainElementEditorModelBase.
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this editor model allows editing.
		/// </summary>
		/// <value>true if editing is allowed; otherwise false.</value>
		public override bool AllowEdit
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this editor model lets the user remove rows.
		/// </summary>
		/// <value>true if rows are removeable; otherwise false.</value>
		public override bool AllowRemove
		{
			get
			{
				return true;
			}
		}

		#endregion

		#region Protected Members

        /// <summary>
        /// Returns the support element field with the specified name as an editable field.
        /// </summary>
        /// <param name="name">Name of the field to retrieve.</param>
        /// <returns>The editable field, or null if the field is not editable.</returns>
        protected IEditField EditableSupportElementField(string name)
		{
			// The cast assumes the manager also implements ISupportElementManager; the "as" then
			// gives null for fields that are not editable.
			return ((ISupportElementManager)Manager).SupportElementField(name) as IEditField;
		}

		/// <summary>
		/// Raises the Syrofen.SCADA.Forms.EditorModel.ScadaEditorModelBase.DatasourceOpening event.
		/// </summary>
		protected void OnDatasourceOpening(object sender, EventArgs e)
		{
			// The null check skips raising the event when nothing has subscribed.
			if( DatasourceOpening != null )
			{
				DatasourceOpening(sender, e);
			}
		}

		/// <summary>
		/// Raises the Syrofen.SCADA.Forms.EditorModel.ScadaEditorModelBase.DatasourceOpened event.
		/// </summary>
		protected void OnDatasourceOpened(object sender, EventArgs e)
		{
			// As with DatasourceOpening, the caller's sender and arguments are passed on
			// unchanged.
			if( DatasourceOpened != null )
			{
				DatasourceOpened(sender, e );
			}
		}

		#endregion

	  }	// ScadaEditorModelBase
}	// namespace Syrofen.SCADA.Forms.EditorModel
