/*
 * Builds a two-sided subreport in which each printed detail row pairs a left field's label, value
 * and unit with a right field's, taken from two separate lists of field definitions.
 * GenerateSection resets the counts and indexes from the list sizes, flattens both lists into one
 * six-column DataTable through LoadDataSet, binds it, and then lays out the optional group header
 * with the two side titles. RegenerateSection only refreshes the element id and the counts, and
 * keeps the bound table and wired events. Left values are read for LeftSideElementId and right
 * values for RightSideElementId, so both ids must be set before generation.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
	#region "XtraReportDualSection"
	public class XtraReportDualSection : XtraReportSection, IReportDualSection
	{
		#region "Private Member Variables"
		private bool						m_boolSpecialRowAdded;
		private IList						m_listLeftFieldDefinitions;
		private string						m_stringLeftSideTitle;
		private IList						m_listRightFieldDefinitions;
		private string						m_stringRightSideTitle;
		/// <summary>
		/// Element id passed to GetDisplayValue for every left-side value; the right side has its
		/// own id, so the two columns can show different elements.
		/// </summary>
		private int							m_intLeftSideElementId;
		private int							m_intRightSideElementId;
		#endregion

		#region "Constructor"
		public XtraReportDualSection(string name, string label, IReportGenerator generator)
			: base(name, label, generator)
		{
			SupportsRegeneration = true;
		}
		#endregion

		#region "Overriden Base Section Methods"

		public override bool GenerateSection(params object[] args)
		{
			// The data set is optional and is taken from the fourth argument only when it has the
			// right type; otherwise the DomainDataSet already held is kept.
			if (args.Length > 3 && args[3] is IDomainDataSet)
			{
				DomainDataSet = (IDomainDataSet)args[3];
			}

			OnReportProgressUpdated(LeftSideTitle, 0);

			// Two fixed 305-unit tables sit side by side, and the group header below sizes its two
			// labels from these widths.
			Subreport.xrLeftTable.Width = 305;
			Subreport.xrRightTable.Width = 305;
			Subreport.xrLeftTable.Visible = true;
			Subreport.xrRightTable.Visible = true;
			Subreport.xrLeftTableCellUnitLabel.Visible = true;
			Subreport.xrRightTableCellUnitLabel.Visible = true;
			
			// Counts must be refreshed before the detail repeat count is set and before
			// LoadDataSet loops over LeftCount and RightCount; the detail band then repeats
			// max(LeftCount, RightCount) times, so 3 left and 5 right fields print 5 rows.
			InitializeParameters();
			((DetailBand)Subreport.Bands[BandKind.Detail]).RepeatCountOnEmptyDataSource = Math.Max(LeftCount, RightCount);
			Subreport.Detail.KeepTogether = false;
			// Loading and binding are timed together under the DataTable log type, with resume and
			// pause around both steps.
			XtraReportLibrary.ResumeCodeTimer(LogType.DataTable);
			LoadDataSet();
			XtraReportLibrary.Log(LogType.DataTable,
				Name + ".XtraReportDualSection.LoadDataSet");
			BindDataSet();
			XtraReportLibrary.Log(LogType.DataTable,
				Name + ".XtraReportDualSection.BindDataSet");
			XtraReportLibrary.PauseCodeTimer(LogType.DataTable);

			InitializeEvents();
			// Without a group header, the border and category lines are hidden together with the
			// header and footer bands.
			Subreport.xrBorder.Visible = UseGroupHeader;
			Subreport.xrLineCategoryBottom.Visible = UseGroupHeader;
			Subreport.xrLineCategoryTop.Visible = UseGroupHeader;
			BindBookmark();
			Subreport.Bands[BandKind.GroupHeader].Visible = UseGroupHeader;
			Subreport.Bands[BandKind.GroupFooter].Visible = UseGroupHeader;
			
			OnReportProgressUpdated(LeftSideTitle, 99);

			// The header labels take the side titles and the table widths, and the border and both
			// lines span 600 units across the two tables.
			if (UseGroupHeader)
			{
				Subreport.xrLabelCategory.Text = LeftSideTitle;
				Subreport.xrLabelCategory.Width = Subreport.xrLeftTable.Width;
				Subreport.xrLabelCategoryRight.Visible = true;
				Subreport.xrLabelCategoryRight.Text = RightSideTitle;
				Subreport.xrLabelCategoryRight.Width = Subreport.xrRightTable.Width;
				Subreport.xrBorder.Width = 600;
				Subreport.xrLineCategoryTop.Width = 600;
				Subreport.xrLineCategoryBottom.Width = 600;
			}

			return true;
		}

		public override bool RegenerateSection(params object[] args)
		{
			// The first argument is required and must be an int; when UseGeneratorElementId is
			// set, the generator's element id replaces it.
			ElementId = (int)args[0];
			if (this.UseGeneratorElementId)
			{
				ElementId = this.ReportGenerator.ElementId;
			}
			// Shows the tables and unit labels again and resets the repeat count as
			// GenerateSection does, but does not reload or rebind the data table.
			Subreport.xrLeftTable.Visible = true;
			Subreport.xrRightTable.Visible = true;
			Subreport.xrLeftTableCellUnitLabel.Visible = true;
			Subreport.xrRightTableCellUnitLabel.Visible = true;

			InitializeParameters();
			((DetailBand)Subreport.Bands[BandKind.Detail]).RepeatCountOnEmptyDataSource = Math.Max(LeftCount, RightCount);

			return true;
		}
		#endregion

		#region "Public Member Properties"
		public override object Section
		{
			get { return Subreport; }
		}

		/// <summary>
		/// A dual section is usable only when each side has at least one field definition.
		/// </summary>
		public override bool IsValid
		{
			get
			{
				return LeftFieldDefinitions.Count > 0 &&
					   RightFieldDefinitions.Count > 0;
			}
		}

		/// <summary>
		/// Created on first access, so callers can add definitions without a null check; the same
		/// list instance is returned on every later call, and RightFieldDefinitions works the same
		/// way.
		/// </summary>
		public IList LeftFieldDefinitions
		{
			get
			{
				if (m_listLeftFieldDefinitions == null)
				{
					m_listLeftFieldDefinitions = new ArrayList();
				}
				return m_listLeftFieldDefinitions;
			}
		}

		public string LeftSideTitle
		{
			get { return m_stringLeftSideTitle; }
			set { m_stringLeftSideTitle = value; }
		}

		public IList RightFieldDefinitions
		{
			get
			{
				if (m_listRightFieldDefinitions == null)
				{
					m_listRightFieldDefinitions = new ArrayList();
				}
				return m_listRightFieldDefinitions;
			}
		}

		public string RightSideTitle
		{
			get { return m_stringRightSideTitle; }
			set { m_stringRightSideTitle = value; }
		}
		#endregion

		#region "Derived Member Properties"
		protected override void LoadDataSet()
		{
			// All six columns hold strings, one label/value/unit triple for the left side and one
			// for the right, so every display value is stored as text.
			DataTable table = new DataTable(Name);
			BoundDataSet.Tables.Add(table);

			DataColumn labelColumn = new DataColumn("Label", typeof(System.String));
			DataColumn valueColumn = new DataColumn("Value", typeof(System.String));
			DataColumn unitLabelColumn = new DataColumn("UnitLabel", typeof(System.String));
			DataColumn rightLabelColumn = new DataColumn("RightLabel", typeof(System.String));
			DataColumn rightValueColumn = new DataColumn("RightValue", typeof(System.String));
			DataColumn rightUnitLabelColumn = new DataColumn("RightUnitLabel", typeof(System.String));

			table.Columns.Add(labelColumn);
			table.Columns.Add(valueColumn);
			table.Columns.Add(unitLabelColumn);
			table.Columns.Add(rightLabelColumn);
			table.Columns.Add(rightValueColumn);
			table.Columns.Add(rightUnitLabelColumn);

			// BeginLoadData suspends notifications and constraints while rows are added; the
			// finally block calls AcceptChanges, which marks every added row unchanged, and then
			// EndLoadData, even when a value lookup throws.
			table.BeginLoadData();

			try
			{
				// Left fields fill rows in order, one row per definition, and set only the three
				// left columns.
				for (int i = LeftStartIndex; i < LeftCount; i++)
				{
					DataRow row = table.NewRow();
                    IFieldDefinition fieldDefinition = FieldDefinitionAt(i, true);
					row[labelColumn] = fieldDefinition.Label;
					XtraReportLibrary.ResumeCodeTimer(LogType.GetValue);
                    row[valueColumn] = GetDisplayValue(fieldDefinition, LeftSideElementId);
					XtraReportLibrary.Log(LogType.GetValue, table.TableName + ".Left.XtraReportDualSection.GetDisplayValue");
					XtraReportLibrary.PauseCodeTimer(LogType.GetValue);
                    // A non-unitized field gets an empty unit label instead of DBNull, so its unit
                    // cell prints blank.
                    if (fieldDefinition is IUnitizedFieldDefinition) 
                    {
						row[unitLabelColumn] = ((IUnitizedFieldDefinition)fieldDefinition).DisplayUnit.Label;
					}
					else 
                    {
						row[unitLabelColumn] = string.Empty;
					}
					table.Rows.Add(row);
				}

				// j walks the rows from 0 on its own counter, so the right field in each position
				// lands beside the left field in the same position. When the right list is longer,
				// extra rows are appended with no left values; for example, 2 left and 4 right
				// fields give rows 0–1 shared and rows 2–3 right-only.
				int j = 0;

				for (int i = RightStartIndex; i < RightCount; i++)
				{
					DataRow row = null;
					if (j < table.Rows.Count)
					{
						row = table.Rows[j];
					}
					else
					{
						row = table.NewRow();
						table.Rows.Add(row);
					}
					j++;
                    IFieldDefinition fieldDefinition = FieldDefinitionAt(i, false);
					row[rightLabelColumn] = fieldDefinition.Label;
					XtraReportLibrary.ResumeCodeTimer(LogType.GetValue);
					row[rightValueColumn] = GetDisplayValue(fieldDefinition, RightSideElementId);
					XtraReportLibrary.Log(LogType.GetValue, table.TableName + ".Right.XtraReportDualSection.GetDisplayValue");
					XtraReportLibrary.PauseCodeTimer(LogType.GetValue);
                    if (fieldDefinition is IUnitizedFieldDefinition)
                    {
						row[rightUnitLabelColumn] = ((IUnitizedFieldDefinition)fieldDefinition).DisplayUnit.Label;
					}
					else
                    {
						row[rightUnitLabelColumn] = string.Empty;
					}
				}
			}
			finally
			{
				table.AcceptChanges();
				table.EndLoadData();
			}
		}

		protected override float GetControlWidth(MeasureStringDelegate measureStringDelegate, int pixelWidth,
			int awidthInCharacters,
            Font afont)
        {
			// With a pixel width, the result is 110% of it plus a margin of 5 pixels converted at
			// 100 units per inch, rounded to a whole number; for example, 100 pixels gives 110
			// plus that margin. Without a pixel width, the base class measures from the character
			// count and font.
			if (pixelWidth > 0)
			{
				float width = pixelWidth * 1.1f + GraphicsUnitConverter.Convert(5f,
						GraphicsDpi.Pixel, 100);
				return (int)Math.Ceiling(Math.Round(width, 0));
			}
			return base.GetControlWidth(measureStringDelegate, pixelWidth,
				awidthInCharacters, afont);
		}
		#endregion


		#region "Initialization Methods"
		protected override void InitializeEvents()
		{
			Subreport.Detail.BeforePrint += new PrintEventHandler(Detail_BeforePrint);
			Subreport.Detail.AfterPrint += new EventHandler(Detail_AfterPrint);
		}

		/// <summary>
		/// End indexes are Count - 1, so an empty list gives a count of 0 and an end index of -1.
		/// </summary>
		protected override void InitializeParameters()
		{
			LeftCount = 0;
			RightCount = 0;
			LeftCount = LeftFieldDefinitions.Count;
			RightCount = RightFieldDefinitions.Count;
			LeftStartIndex = 0;
			RightStartIndex = 0;
			LeftEndIndex = LeftFieldDefinitions.Count - 1;
			RightEndIndex = RightFieldDefinitions.Count - 1;
			LeftIndex = 0;
			RightIndex = 0;
		}
		#endregion

		#region "Support Methods"

		#region Properties

		/// <summary>
		/// Both overrides return true, so base layout includes the unit labels and the right-hand
		/// table.
		/// </summary>
		protected override bool HasUnitLabel
		{
			get { return true; }
		}

		protected override bool HasRightTable
		{
			get { return true; }
		}

		private bool SpecialRowAdded
		{
			get { return m_boolSpecialRowAdded; }
			set { m_boolSpecialRowAdded = value; }
		}

        public int LeftSideElementId
        {
            get { return m_intLeftSideElementId; }
            set { m_intLeftSideElementId = value; }
        }

        public int RightSideElementId
        {
            get { return m_intRightSideElementId; }
            set { m_intRightSideElementId = value; }
        }

		#endregion

		/// <summary>
		/// The list entry is cast, so an item that is not an IFieldDefinition throws
		/// InvalidCastException, and an index outside the list throws from the list.
		/// </summary>
		private IFieldDefinition FieldDefinitionAt(int index, bool isLeftSide)
		{
			if (isLeftSide)
			{
				return (IFieldDefinition)LeftFieldDefinitions[index];
			}
			else
			{
				return (IFieldDefinition)RightFieldDefinitions[index];
			}
		}
		#endregion
	}
	#endregion
}
