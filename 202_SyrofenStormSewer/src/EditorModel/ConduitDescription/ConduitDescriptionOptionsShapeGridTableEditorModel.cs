/*
 * Drives a grid with one row per conduit shape. Each row shows a read-only shape label, an
 * editable description format and a computed preview. The constructor body expects
 * FieldDefinitions to be filled already, with the preview last. It hands that preview the data set
 * and options element, then builds the format and preview columns. Commit copies each row's format
 * into the data set field whose type matches the row's standard shape label, then calls the base
 * commit.
 */
using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Application.ConduitDescription;
using Syrofen.StormSewer.Manager.ConduitDescription;
using Syrofen.Support.Support;
namespace Syrofen.StormSewer.EditorModel.ConduitDescription
{
	/// <summary>
	/// Summary description for ConduitDescriptionOptionsShapeGridTableEditorModel.
	/// </summary>
	public class ConduitDescriptionOptionsShapeGridTableEditorModel : DisconnectedObjectEditorModelBase, IFlexGridTableEditorModel, ILabeled
	{
		/// <summary>
		/// Raised by DescriptionFormatEdit with the element at the current position; with no
		/// handlers attached the command does nothing.
		/// </summary>
		public event delegateExtraEditCommandDescriptionPreview eventDescriptionFormatEdit;
		private ArrayList									m_arraylistColumnDefinitions;
		private Syrofen.Domain.IDomainDataSet						m_domainDataSet;
		public ConduitDescriptionOptionsShapeGridTableEditorModel(IDomainDataSet adomainDataSet, IObjectListManager
			aobjectListManager, NumericPresentationManager anumericPresentationManager, ConduitDescriptionOptionsElement aconduitDescriptionOptionsElement) : base("ConduitDescriptionOptionsShapeGridTableEditorModel", 
			aobjectListManager, anumericPresentationManager)
		{
			// Kept for Commit, which writes each row's format into this data set's fields.
			m_domainDataSet = adomainDataSet;
			((ConduitDescriptionOptionsShapeGridDescriptionPreview)FieldDefinitions[FieldDefinitions.Count-1]).DomainDataSet = adomainDataSet;
			((ConduitDescriptionOptionsShapeGridDescriptionPreview)FieldDefinitions[FieldDefinitions.Count-1]).ConduitDescriptionOptionsElement = aconduitDescriptionOptionsElement;
			InitializeColumnDefinitions();
		}

		public IList ColumnDefinitions
		{
			get
			{
				// Created on first use, so InitializeColumnDefinitions can add to it without a
				// separate setup step.
				if(m_arraylistColumnDefinitions==null)
				{
					m_arraylistColumnDefinitions = new ArrayList();
				}
				return m_arraylistColumnDefinitions;
			}
		}

		public string GetRowLabelAt(int aindex)
		{
			// Row labels come from the read-only shape label field, read by row index.
			IPositioningFieldDefinition		ipfd = (IPositioningFieldDefinition)FieldDefinitionNamed("ConduitDescriptionOptionsShapeGridTableEditorModel.ShapeLabel");
			return (String)ipfd.GetValueAt(aindex);
		}

		public string ElementPreviewLabelAt(int aiPosition)
		{
			ConduitDescriptionOptionsShapeGridManager	cosgm = ElementManager as ConduitDescriptionOptionsShapeGridManager;
			// aiPosition indexes the manager's element list directly, so it must be a valid row
			// index.
			ConduitDescriptionOptionsShapeGridElement	cdosge = (ConduitDescriptionOptionsShapeGridElement) cosgm.Elements()[aiPosition];

			return cdosge.DescriptionFormat;
		}

		public bool SupportsColumnLabelEditing
		{
			get
			{
				return false;
			}
		}


		public bool SupportsColumnReordering
		{
			get
			{
				return false;
			}
		}

		public bool SupportsColumnWidthResizing
		{
			get
			{
				return true;
			}
		}


		public bool SupportsRowHeightResizing
		{
			get
			{
				return false;
			}
		}


		public bool SupportsRowReordering
		{
			get
			{
				return false;
			}
		}


		public bool SupportsSorting
		{
			get
			{
				return false;
			}
		}


		public int RowHeaderColumnWidthInCharacters
		{
			get
			{
				return 20;
			}
		}


		public override int Commit()
		{
			// Example: with two rows, each row's shape label is turned into a standard label. Only
			// if the data set type has a field of that name is the row's format stored against the
			// data set id; rows with no matching field are skipped.
			for (int i = 0; i < Count; i++)
			{
				ConduitDescriptionOptionsShapeGridElement cdosge = (ConduitDescriptionOptionsShapeGridElement) ElementAt(i);
				string strLabel = ConduitDescriptionOptionsShapeGridElement.GetStanardardShapeLabel(cdosge.ShapeLabel);

				if (m_domainDataSet.DomainDataSetType().FieldTypeExists(strLabel)) 
				{
					IEditField iefShape = (IEditField) m_domainDataSet.FieldManager.DomainDataSetField(strLabel);
					iefShape.SetValue(m_domainDataSet.Id, cdosge.DescriptionFormat);
				}
			}
			// The base commit runs only after all data set fields have been written.
			return base.Commit();
		}

		private void InitializeColumnDefinitions()
		{
			// Only the format and preview get columns; the shape label reaches the grid through
			// GetRowLabelAt as the row label.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ConduitDescriptionOptionsShapeGridTableEditorModel.DescriptionFormat"), 30));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ConduitDescriptionOptionsShapeGridTableEditorModel.DescriptionPreview"), 30));
		}

		protected override void InitializeFieldDefinitions()
		{
			IField							iField;
			IDictionary						iDictionary = SupportedAttributeMap();
			
			iField = (IField) iDictionary["ConduitDescriptionOptionsShapeGridTableEditorModel.ShapeLabel"];
			FieldDefinition					iFieldDefinition = FieldDefinition.NewFieldDefinition(this, iField);
			// Shown under a localized caption and not editable in the grid.
			iFieldDefinition.Label = TextManager.Current["element"];
			iFieldDefinition.ReadOnly = true;
			FieldDefinitions.Add(iFieldDefinition);

			iField = (IField) iDictionary["ConduitDescriptionOptionsShapeGridTableEditorModel.DescriptionFormat"];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, iField));
			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).AllowGlobalEditing = true;
			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ExtraEditCommands.Add(new CommandItem("DescriptionFormatEdit", new SimpleCommand(new CommandDelegate(DescriptionFormatEdit))));

			// Must stay the last definition added, because the constructor reaches it as
			// FieldDefinitions[Count-1] and casts it to the preview type.
			IFieldDefinition				ifd = new ConduitDescriptionOptionsShapeGridDescriptionPreview(this, NumericPresentationManager);

			FieldDefinitions.Add(ifd);
		}

		protected override string[] ElementProperties
		{
			get
			{
				return new string[]	{	"ShapeLabel",
											"DescriptionFormat",
									};
			}
		}

		private void DescriptionFormatEdit()
		{
			if (eventDescriptionFormatEdit != null) 
			{				
				// Handlers receive null if the element at the current position is not a shape grid
				// element.
				eventDescriptionFormatEdit(ElementAt(Position) as ConduitDescriptionOptionsShapeGridElement);
			}
		}
	}

}
