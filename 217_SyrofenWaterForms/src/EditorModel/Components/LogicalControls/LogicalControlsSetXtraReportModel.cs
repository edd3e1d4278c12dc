/*
 * Prints one detail row per control id in a collection, then one closing row listing the ids that
 * the table model's GetUnUsedIds returns for the ids printed. The list model comes from the Value
 * of the first field definition in the generator's first section, and it is cached along with its
 * id field. During a print run, two static flags are set: ControlSummaryFieldBase.IsReporting and
 * LogicalControlCollectionListViewEditorModel.IsListView. The closing row clears both flags,
 * resets CurrentPosition and forgets the used ids, so a later pass starts fresh.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections.Components.LogicalControls;
using Syrofen.Water.Forms.Support.Components.LogicalControls;
using Syrofen.Water.Forms.UserControls.Components.LogicalControls;
using System;
using System.Drawing.Printing;
namespace Syrofen.Water.Forms.EditorModel.Components.LogicalControls
{
	public class LogicalControlsSetXtraReportModel : XtraReportModelBase
	{
		private IReportGenerator m_reportGenerator;
		private CollectionDomainFieldDefinition m_fieldDefinitionLogicalControlIds;
		private LogicalControlCollectionListViewEditorModel m_editorModelLogicalControlIds;
		private IPositioningFieldDefinition m_pfdLogicalControlId;
		/// <summary>
		/// Row index for the next BeforePrint; it equals the table model's Count on the closing
		/// row.
		/// </summary>
		private int m_intCurrentPosition;
		/// <summary>
		/// Ids printed so far in this pass; null between passes.
		/// </summary>
		private HmIDCollection m_idsUsed;
		private HmIDCollection m_idsUnused;
		private const string CONTROLLABEL = "ControlLabel";
		private const string CONTROLDESCRIPTION = "ControlDescription";
		private const string LOGICALCONTROLREPORTPREFIX = "LogicalControlReportPrefix";
		private const string SIMPLECONTROLREPORTPREFIX = "SimpleControlReportPrefix";
		public LogicalControlsSetXtraReportModel(IProject project, IReportGenerator generator) : base(project)
		{
			base.ReportName = generator.Label;
			this.m_reportGenerator = generator;
		}
		public override bool RegenerateReport()
		{
			// Restarts at row 0 even if an earlier run stopped part way.
			this.CurrentPosition = 0;
			return base.RegenerateReport();
		}
		/// <summary>
		/// Sets static reporting flags for the whole print run; they are cleared once the extra
		/// row prints. Repeat count is rules + 1, so 3 rules give 4 rows.
		/// </summary>
		protected override int GenerateReport()
		{
			ControlSummaryFieldBase.IsReporting = true;
			LogicalControlCollectionListViewEditorModel.IsListView = true;
			this.CurrentPosition = 0;
			this.LogicalControlsXtraReport.Detail.RepeatCountOnEmptyDataSource = this.LogicalControlIdsTableModel.Count + 1;
			this.LogicalControlsXtraReport.Detail.BeforePrint += new PrintEventHandler(this.Detail_BeforePrint);
			return 0;
		}
		protected override DevExpress.XtraReports.UI.XtraReport NewXtraReport()
		{
			return new LogicalControlsXtraReport();
		}
		private LogicalControlsXtraReport LogicalControlsXtraReport
		{
			get
			{
				return (LogicalControlsXtraReport)base.XtraReport;
			}
		}
		private IReportGenerator ReportGenerator
		{
			get
			{
				return this.m_reportGenerator;
			}
		}
		private IReportSection ReportSection
		{
			get
			{
				return this.ReportGenerator.ReportSections[0];
			}
		}
		private CollectionDomainFieldDefinition LogicalControlIdsCollection
		{
			get
			{
				// Looked up once and kept, so later changes to the section's definitions are not
				// seen.
				if (this.m_fieldDefinitionLogicalControlIds == null)
				{
					this.m_fieldDefinitionLogicalControlIds = (CollectionDomainFieldDefinition)this.ReportSection.FieldDefinitions[0];
				}
				return this.m_fieldDefinitionLogicalControlIds;
			}
		}
		private LogicalControlCollectionListViewEditorModel LogicalControlIdsTableModel
		{
			get
			{
				if (this.m_editorModelLogicalControlIds == null)
				{
					// The collection value is cast to the list model, and the same instance is
					// reused for every row and pass.
					this.m_editorModelLogicalControlIds = (LogicalControlCollectionListViewEditorModel)this.LogicalControlIdsCollection.Value;
				}
				return this.m_editorModelLogicalControlIds;
			}
		}
		private IPositioningFieldDefinition LogicalControlIdFieldDefinition
		{
			get
			{
				if (this.m_pfdLogicalControlId == null)
				{
					this.m_pfdLogicalControlId = (IPositioningFieldDefinition)this.LogicalControlIdsTableModel.FieldDefinitionNamed("LogicalControlCollection_IdahoLogicalControlID");
				}
				return this.m_pfdLogicalControlId;
			}
		}
		private int CurrentPosition
		{
			get
			{
				return this.m_intCurrentPosition;
			}
			set
			{
				this.m_intCurrentPosition = value;
			}
		}
		private HmIDCollection UsedIds
		{
			get
			{
				if (this.m_idsUsed == null)
				{
					// Created with capacity 0 here; Detail_BeforePrint creates it sized to Count
					// before first use.
					this.m_idsUsed = new HmIDCollection(0);
				}
				return this.m_idsUsed;
			}
		}
		private HmIDCollection UnUsedIds
		{
			get
			{
				return this.m_idsUnused;
			}
			set
			{
				this.m_idsUnused = value;
			}
		}
		private void Detail_BeforePrint(object sender, PrintEventArgs e)
		{
			// Example with Count 3: positions 0, 1 and 2 print controls, and position 3 prints the
			// closing row and resets to 0.
			if (this.CurrentPosition <= this.LogicalControlIdsTableModel.Count)
			{
				if (this.CurrentPosition == 0)
				{
					// Row 0 sets the flags again because the closing row of a previous pass
					// cleared them.
					ControlSummaryFieldBase.IsReporting = true;
					LogicalControlCollectionListViewEditorModel.IsListView = true;
				}
				if (this.CurrentPosition == this.LogicalControlIdsTableModel.Count)
				{
					// The ids collected during this pass are passed in. Each label is followed by
					// a space, so labels A and B give "A B ".
					this.UnUsedIds = this.LogicalControlIdsTableModel.GetUnUsedIds(this.UsedIds);
					if (this.UnUsedIds.Count > 0)
					{
						this.LogicalControlsXtraReport.ControlTypeLabel.Text = TextManager.Current["ExcludedLogicalControls", new string[0]];
						string text = "";
						for (int i = 0; i < this.UnUsedIds.Count; i++)
						{
							text = text + (string)this.LogicalControlIdsTableModel.LabelField.GetValue(this.UnUsedIds[i]) + " ";
						}
						this.LogicalControlsXtraReport.ControlDescriptionLabel.Text = text;
					}
					else
					{
						this.LogicalControlsXtraReport.ControlTypeLabel.Text = " ";
						this.LogicalControlsXtraReport.ControlDescriptionLabel.Text = " ";
					}
					this.CurrentPosition = 0;
					this.m_idsUsed = null;
					LogicalControlCollectionListViewEditorModel.IsListView = false;
					ControlSummaryFieldBase.IsReporting = false;
					return;
				}
				// The id at this row; the cast throws if the value is not an int.
				int num = (int)this.LogicalControlIdFieldDefinition.GetValueAt(this.CurrentPosition);
				if (this.m_idsUsed == null)
				{
					this.m_idsUsed = new HmIDCollection(this.LogicalControlIdsTableModel.Count);
				}
				this.UsedIds.Add(num);
				// LogicalType and SimpleType each pick their own prefix, formatted with the
				// control's label. Other types leave the type label as the previous row set it.
				ControlTypeEnum controlTypeEnum = (ControlTypeEnum)this.LogicalControlIdsTableModel.ControlTypeField.GetValue(num);
				switch (controlTypeEnum)
				{
				case ControlTypeEnum.LogicalType:
					this.LogicalControlsXtraReport.ControlTypeLabel.Text = TextManager.Current["LogicalControlReportPrefix", new string[]
					{
						(string)this.LogicalControlIdsTableModel.LabelField.GetValue(num)
					}];
					break;
				case ControlTypeEnum.SimpleType:
					this.LogicalControlsXtraReport.ControlTypeLabel.Text = TextManager.Current["SimpleControlReportPrefix", new string[]
					{
						(string)this.LogicalControlIdsTableModel.LabelField.GetValue(num)
					}];
					break;
				}
				// The description is the table model's row label at this position, not a lookup by
				// id.
				this.LogicalControlsXtraReport.ControlDescriptionLabel.Text = this.LogicalControlIdsTableModel.GetRowLabelAt(this.CurrentPosition);
				this.CurrentPosition++;
				return;
			}
			// Reached only when the position is past Count; it just clears the flags.
			LogicalControlCollectionListViewEditorModel.IsListView = false;
			ControlSummaryFieldBase.IsReporting = false;
		}
	}
}
