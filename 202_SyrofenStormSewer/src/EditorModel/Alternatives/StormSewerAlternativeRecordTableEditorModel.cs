/*
 * Alternative-record table model for storm-sewer element types; it also acts as a report source.
 * Field setup reads the alternative's fields with the product filter cleared and then takes one of
 * three paths. Physical conduits get columns ordered by field order index. Physical catch basins
 * get four inlet columns placed first. Everything else uses the base setup. Report methods build
 * one table section titled from the alternative, the element type and the chosen element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewer.EditorModel.Domain;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;

namespace Syrofen.StormSewer.EditorModel.Alternatives
{
   public class StormSewerAlternativeRecordTableEditorModel : AlternativeRecordTableEditorModelBase, IReportEditorModelEx
   {
      #region constructors


      public StormSewerAlternativeRecordTableEditorModel(ITableEditorModel tableEditorModel,
                                                         IAlternative alternative,
                                                         IDomainElementType domainElementType,
                                                         IModelingElementManager manager,
                                                         NumericPresentationManager numericPresentationManager,
                                                         UndoManager undoManager,
                                                         DomainElementEventChannel domainEventChannel,
                                                         IDomainProject project)
	      : base(tableEditorModel, alternative,
	                          domainElementType, manager, numericPresentationManager,
	                          undoManager, domainEventChannel, project)
      {
      }

		/// <summary>
		/// Refreshes the wrapped table model from the selection set, then raises a reset with an
		/// empty item list so bound views reload all rows.
		/// </summary>
		public void UpdateElementIds(int selectionSetId)
		{
			StormSewerTableEditorModel.UpdateElementIds(selectionSetId);
			this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}
      #endregion constructors

      #region FieldDefinition Methods
      /// <summary>
      /// The finally block puts the original product filter back even when AlternativeFields
      /// throws, so the shared data-set type is not left unfiltered.
      /// </summary>
      protected override void InitializeFieldDefinitionsImpl()
		{
			FieldCollection alternativeFields = null;
			string actFilter = Alternative.Manager.DomainDataSet.DomainDataSetType().ActiveProductFilter;
			Alternative.Manager.DomainDataSet.DomainDataSetType().ActiveProductFilter = null;
			try
			{
				alternativeFields = Alternative.AlternativeFields(DomainElementType.Id);
			}
			finally
			{
				Alternative.Manager.DomainDataSet.DomainDataSetType().ActiveProductFilter = actFilter;
			}

			// Physical conduits: fields with the same order index are grouped, the groups are
			// sorted by index, and this path returns without calling the base setup.
			if (AlternativeTypeId == (int)AlternativeType.PhysicalAlternative && DomainElementType.Id == (int)Syrofen.Domain.DomainElementType.ConduitElementManager)
			{
				this.InitializeStandardAlternativeFieldDefinitions();

				#region column order
				//manual column ordering: 
				IDictionary orderFields = new Hashtable();
				ArrayList orderIndexes = new ArrayList();
				ArrayList orderFieldLists = new ArrayList();
				for (int i = 0; i < alternativeFields.Count; i++)
				{
					IField domainField = alternativeFields[i];

					// Fields whose names end in "Count" get no column.
					if (domainField.Name.EndsWith("Count"))
					{
						continue;
					}

					IDomainField orderField = ((IDomainField)domainField);
					// The first field seen with an order index opens a new group. Later fields
					// with that index join it, keeping their original order.
					if (!orderFields.Contains(orderField.FieldType.OrderIndex))
					{
						orderIndexes.Add(orderField.FieldType.OrderIndex);
						IList orderList = new ArrayList();
						orderFieldLists.Add(orderList);
						orderFields[orderField.FieldType.OrderIndex] = orderList;
					}
					((IList)orderFields[orderField.FieldType.OrderIndex]).Add(domainField.Name);
				}

				int[] orders = (int[])orderIndexes.ToArray(typeof(int));
				IList[] fieldsLists = (IList[])orderFieldLists.ToArray(typeof(IList));
				// Sorts the index array and moves the parallel group array with it. For example,
				// fields A(2), B(1), C(2) give orders [2,1] and groups [[A,C],[B]]. After sorting,
				// the columns come out as B, A, C.
				Array.Sort(orders, fieldsLists);

				for (int i = 0; i < orders.Length; i++)
				{
					IList cur = fieldsLists[i];
					for (int j = 0; j < cur.Count; j++)
					{
						ColumnDefinition cd = (ColumnDefinition)ColumnDefinitionsDictionary[(string)cur[j]];

						// A field with no prepared column definition is left out of both
						// FieldDefinitions and ColumnDefinitions.
						if (cd != null)
						{
							FieldDefinitions.Add(cd.FieldDefinition);
							ColumnDefinitions.Add(cd);
						}
					}
				}
				#endregion
				return;
			}
			// Physical catch basins: four inlet columns are added first, then their fields are
			// removed from the list so they do not appear a second time.
			if (AlternativeTypeId == (int)AlternativeType.PhysicalAlternative && DomainElementType.Id == (int)Syrofen.Domain.DomainElementType.CatchBasinElementManager)
			{
				this.InitializeStandardAlternativeFieldDefinitions();
				#region special columns
				IDictionary<string, IFieldDefinition> specialColumns = new Dictionary<string, IFieldDefinition>();
				specialColumns.Add("InletType", FieldDefinitionNamed("InletType"));
				specialColumns.Add("MaximumCapacityType_MaximumInflow", FieldDefinitionNamed("MaximumCapacityType_MaximumInflow"));
				specialColumns.Add("PercentCaptureType_PercentCaptureEfficiency", FieldDefinitionNamed("PercentCaptureType_PercentCaptureEfficiency"));
				specialColumns.Add("CatalogInletType_InletID", FieldDefinitionNamed("CatalogInletType_InletID"));

				// The special columns keep this fixed order, each 20 wide, ahead of all the other
				// fields.
				ColumnDefinitions.Add(new ColumnDefinition(specialColumns["InletType"], 20));
				ColumnDefinitions.Add(new ColumnDefinition(specialColumns["MaximumCapacityType_MaximumInflow"], 20));
				ColumnDefinitions.Add(new ColumnDefinition(specialColumns["PercentCaptureType_PercentCaptureEfficiency"], 20));
				ColumnDefinitions.Add(new ColumnDefinition(specialColumns["CatalogInletType_InletID"], 20));

				HmIDCollection toRemove = new HmIDCollection();
				for (int i = 0; i < alternativeFields.Count; i++)
				{
					if (specialColumns.ContainsKey(alternativeFields[i].Name))
					{
						toRemove.Add(i);
					}
				}

				// Removing from the highest index down keeps lower indexes valid. For example,
				// with indexes 1 and 3, removing 3 first leaves index 1 still pointing at the
				// right field.
				toRemove.Sort();
				for (int i = toRemove.Count - 1; i > -1; i--)
				{
					alternativeFields.RemoveAt(toRemove[i]);
				}
				#endregion		
		
				// The remaining fields are set up by the shared helper after the special columns.
				this.InitializeFieldsAndColumns(alternativeFields);
				return;
			}
			base.InitializeFieldDefinitionsImpl();
		}

		#endregion

		/// <summary>
		/// The title is built from the alternative type label, this element type's label, the
		/// element id in invariant culture, and that element's Label field value. The report has
		/// one bordered, wrapped table section with group headers and no page break.
		/// </summary>
		public virtual IReportGenerator NewReportGenerator(int elementId)
		{
			IField labeField = Manager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Alternative, Alternative.AlternativeType().Id);
			string id = (string)labeField.GetValue(elementId);
			string title = TextManager.Current["AlternativeEditorModelLabel2", new string[] { Alternative.AlternativeType().Label, Label, elementId.ToString(CultureInfo.InvariantCulture), id }];

			IReportGenerator rg = new XtraReportGenerator(this.Name, title, 0, elementId);
			ITableReportSection tableRS = new XtraReportCollectionSection(this.Name, title, rg, this);
			tableRS.AddPageBreak = false;
			tableRS.IsFlexTable = false;
			tableRS.UseBorders = true;
			tableRS.UseColumnWidthInCharacters = true;
			tableRS.UseGroupHeader = true;
			tableRS.WrapTable = true;
			tableRS.DisplayGroupHeader = true;
			rg.ReportSections.Add(tableRS);
			return rg;
		}

		/// <summary>
		/// No element-results sections; the collection is always empty.
		/// </summary>
		public virtual ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
		{
			return new ReportSectionCollection();
		}

		/// <summary>
		/// An empty list, so no extra report field definitions are offered.
		/// </summary>
		public virtual IList ReportFieldDefinitions()
		{
			return new ArrayList(0);
		}

		public override string Label
		{
			get
			{
				return DomainElementType.Label;
			}
		}
		#region properties

		/// <summary>
		/// Casts the wrapped table model, and throws when the model passed to the constructor is
		/// not a StormSewerElementEditorModelBase.
		/// </summary>
		public StormSewerElementEditorModelBase StormSewerTableEditorModel
		{
			get
			{
				return (StormSewerElementEditorModelBase)TableEditorModel;
			}
		}

		/// <summary>
		/// Same constant as Name, so every instance shares one report type key.
		/// </summary>
		public virtual string ReportTypeKey
		{
			get { return Name; }
		}

		public virtual string ElementLabel
		{
			get { return Label; }
		}

		#region INamable Members

		public virtual string Name
		{
			get { return "StormSewerAlternativeRecordTableEditorModel"; }
		}
		#endregion
		#endregion
	}
}
