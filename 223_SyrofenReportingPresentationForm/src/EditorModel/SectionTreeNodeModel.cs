/*
 * Models one section in the report tree, with an IReportDefinitionSectionElement as its
 * Identifier. Add, duplicate, remove and shift calls are passed to the parent node model, so the
 * parent decides where sections go. The move checks read this section's index in the parent
 * element's Sections list. ScenarioID gives a scenario node, or a node directly under one, the ID
 * of that scenario, and 0 for other nodes.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Reporting.Presentation.Forms.ReportDefinitionPresenter;
using Syrofen.Reporting.Presentation.Forms.Manager;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using System.Windows.Forms;

namespace Syrofen.Reporting.Presentation.Forms.EditorModel
{
	public class SectionTreeNodeModel : ReportTreeNodeModelBase
	{
		/// <summary>
		/// Compared against node Type values to tell scenario nodes apart.
		/// </summary>
		public const int SCENARIO_SECTION_TYPE = (int)SectionType.Scenario;

		public SectionTreeNodeModel(int atype, object aidentifier, TreeNodeModelBaseEx aparent, NumericPresentationManager npm, IDomainProject domainProject)
			: base(atype, aidentifier, aparent, npm, domainProject)
		{
		}
	

		public override ITreeNodeModel Add(SectionType sectionType)
		{
			// The parent handles the add, so adding while a section is selected does not nest the
			// new section inside it.
			return ((ReportTreeNodeModelBase)Parent).Add(sectionType);
		}

		public override bool CanDuplicate()
		{
			return true;
		}

		public override ITreeNodeModel Duplicate()
		{
			return ((ReportTreeNodeModelBase)Parent).Duplicate(this);
		}

		public override bool Remove(ReportTreeNodeModelBase node)
		{
			return ((ReportTreeNodeModelBase)Parent).Remove(node);
		}

		public override bool AllowShiftUp()
		{
			IReportElement parentReportElement = ((ReportTreeNodeModelBase)Parent).Identifier as IReportElement;
			// True for any index above 0. The first section, at index 0, cannot move up.
			return (parentReportElement.Sections.IndexOf(Identifier as IReportDefinitionSectionElement)) > 0;
		}

		public override bool ShiftUp()
		{
			return ShiftUp(this);
		}

		public override bool ShiftUp(ITreeNodeModel node)
		{
			return ((ReportTreeNodeModelBase)Parent).ShiftUp(node);
		}

		public override bool AllowShiftDown()
		{
			IReportElement parentReportElement = ((ReportTreeNodeModelBase)Parent).Identifier as IReportElement;
			int sectionCount = parentReportElement.Sections.Count;
			// With 3 sections the last one is at index 2, and 2 < 3 - 1 is false, so it cannot
			// move down.
			return (parentReportElement.Sections.IndexOf(Identifier as IReportDefinitionSectionElement)) < (sectionCount - 1);
		}

		public override bool ShiftDown()
		{
			return ShiftDown(this);
		}

		public override bool ShiftDown(ITreeNodeModel node)
		{
			return ((ReportTreeNodeModelBase)Parent).ShiftDown(node);
		}

		public int ScenarioID
		{
			// Only one level is checked. A section directly under a scenario gets that scenario's
			// ID, deeper nodes get 0, and a node with no parent returns 0 before its Type is read.
			get 
			{
				if (Parent == null)
				{
					return 0;
				}

				if(Type == SectionTreeNodeModel.SCENARIO_SECTION_TYPE)
				{
					// A scenario-typed node's element is cast directly to ScenarioSectionElement
					// to read the ID.
					return ((ScenarioSectionElement)ReportDefinitionSectionElement).ScenarioID;	
				}
				if(Parent.Type == SectionTreeNodeModel.SCENARIO_SECTION_TYPE)
				{
					return ((SectionTreeNodeModel)Parent).ScenarioID;	
				}
				return 0;
			}
		}

		protected IReportDefinitionSectionElement ReportDefinitionSectionElement
		{
			get
			{
				return Identifier as IReportDefinitionSectionElement;
			}
		}




    }
}
