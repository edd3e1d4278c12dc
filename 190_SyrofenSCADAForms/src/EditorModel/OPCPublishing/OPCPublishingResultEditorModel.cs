using System.Collections;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Forms.EditorModel.OPCPublishing
{
	/// <summary>
	/// The table of results published to the simulator's OPC server: one row per published result,
	/// with the element it is taken from, the attribute published and the server tag it is written
	/// to. Its callers are OPCPublishingResultFormModel, SCADAPickAssistor and
	/// OPCPublishingResultForm's grid.
	/// </summary>
	public class OPCPublishingResultEditorModel : SelectableDomainElementTableEditorModelBase, ITableEditorModel
	{
		private IList m_columnDefinitions;

		#region Constructors

		public OPCPublishingResultEditorModel(ISupportElementManager manager, NumericPresentationManager npm,
			SupportElementEventChannel channel, UndoManager undomanager, IDomainProject project, int scadaConnectSimulatorID)
			: base("OPCPublishingResult", (int)SupportElementType.OPCPublishingResult, manager, npm, channel, undomanager, project)
		{
			SCADAConnectSimulatorID = scadaConnectSimulatorID;
		}

		#endregion Constructors

		#region ITableEditorModel Members

		/// <summary>
		/// Rows are labelled by the id of the result element they show.
		/// </summary>
		public string GetRowLabelAt(int aindex)
		{
			return ElementIdAt(aindex).ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// One column per field: the element, the attribute published and the tag.
		/// </summary>
		public IList ColumnDefinitions
		{
			get
			{
				if (m_columnDefinitions == null)
				{
					m_columnDefinitions = new ArrayList();
					foreach (IFieldDefinition fieldDefinition in FieldDefinitions)
					{
						m_columnDefinitions.Add(new ColumnDefinition(fieldDefinition, 20));
					}
				}
				return m_columnDefinitions;
			}
		}

		public bool SupportsSorting
		{
			get { return true; }
		}

		public bool SupportsColumnReordering
		{
			get { return false; }
		}

		public bool SupportsRowReordering
		{
			get { return false; }
		}

		public bool SupportsRowHeightResizing
		{
			get { return false; }
		}

		public bool SupportsColumnLabelEditing
		{
			get { return false; }
		}

		public bool SupportsColumnWidthResizing
		{
			get { return true; }
		}

		#endregion ITableEditorModel Members

		#region Properties

		public override bool AllowNew
		{
			get { return true; }
		}

		public override bool AllowEdit
		{
			get { return true; }
		}

		public override bool AllowRemove
		{
			get { return true; }
		}

		/// <summary>
		/// The simulator connection whose server the results are published to.
		/// </summary>
		public int SCADAConnectSimulatorID { get; private set; }

		#endregion Properties

		#region Protected Methods

		protected override void InitializeFieldDefinitions()
		{
			IEditField editField = EditableSupportElementField("OPCPublishingResult_TargetElementID");
			FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));

			editField = EditableSupportElementField("PublishedAttributeType");
			FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));

			editField = EditableSupportElementField("OPCPublishingResult_Tag");
			FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
		}

		#endregion Protected Methods

		#region Private Methods

		private IEditField EditableSupportElementField(string name)
		{
			return ((ISupportElementManager)Manager).SupportElementField(name) as IEditField;
		}

		#endregion Private Methods
	}
}
