/*
 * Extends the FlowMaster element editor model with two table models for the section editor: one
 * over the section's points and one over the roughness segments between them. InitializeEditor
 * must run before the two properties are read. It copies the collections of the given model's
 * current irregular worksheet into fresh managers and builds both table models over them. The
 * segment model gets the same point manager as the section model, so its station choices and
 * coverage checks follow edits made to the points.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Domain;

namespace Syrofen.FlowMaster.Adapting
{
	/// <summary>
	/// Editor model of the irregular section worksheets: besides the worksheet's fields, the
	/// tables its section editor edits (the section's points, and the segments between them with
	/// their roughness). The irregular worksheets' tabular report creates it as it is.
	/// </summary>
	public class IrregularElementEditorModelBase : FlowMasterElementEditorModel
	{
		/// <summary>
		/// Both stay null until InitializeEditor runs, and each later call replaces them.
		/// </summary>
		private IrregularChannelEditorSectionDefinitionModel m_sectionDefinitionModel;
		private IrregularChannelEditorSegmentDefinitionModel m_segmentDefinitionModel;

		/// <summary>
		/// Protected, so only derived worksheet models use the form without the report flag.
		/// </summary>
		protected IrregularElementEditorModelBase(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel)
		{
		}

		public IrregularElementEditorModelBase(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel, bool isReportTable)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel, isReportTable)
		{
		}

		public IrregularChannelEditorSectionDefinitionModel IrregularEditorSectionDefinitionModel
		{
			get { return m_sectionDefinitionModel; }
		}

		public IrregularChannelEditorSegmentDefinitionModel IrregularEditorSegmentDefinitionModel
		{
			get { return m_segmentDefinitionModel; }
		}

		/// <summary>
		/// Loads the section and segment tables from the worksheet at the model's position.
		/// </summary>
		public void InitializeEditor(FlowMasterElementEditorModel elementEditorModel)
		{
			// Reads the current element of the model passed in, which need not be this one; the
			// cast throws if that element is not an irregular worksheet.
			IrregularWorksheetElement element = (IrregularWorksheetElement)elementEditorModel.CurrentElement;

			// New managers on every call: earlier tables are not reused, so any reference to the
			// previous models stays on the old data.
			IrregularSectionDefinitionManager sectionManager = new IrregularSectionDefinitionManager();
			ICollectionFieldListManager sections = element.SectionDefinitions;
			for (int i = 0; i < sections.Count; i++)
			{
				// Add with no arguments appends a blank point, whose fields are then filled from
				// row i.
				IrregularSectionDefinitionElement point = (IrregularSectionDefinitionElement)sectionManager.Add(new object[0]);
				point.Station = Convert.ToDouble(sections.Field("Station").GetValue(i));
				point.Elevation = Convert.ToDouble(sections.Field("Elevation").GetValue(i));
			}

			// Built over the point manager because segments refer to points by index.
			IrregularSegmentDefinitionManager segmentManager = new IrregularSegmentDefinitionManager(sectionManager);
			ICollectionFieldListManager segments = element.SegmentDefinitions;
			for (int i = 0; i < segments.Count; i++)
			{
				IrregularSegmentDefinitionElement segment = (IrregularSegmentDefinitionElement)segmentManager.Add(new object[0]);
				// The stored fields are indices into the point list, so they are read as integers.
				segment.StartingStation = Convert.ToInt32(segments.Field("StartingStationIndex").GetValue(i));
				segment.EndingStation = Convert.ToInt32(segments.Field("EndingStationIndex").GetValue(i));
				segment.RoughnessCoefficient = Convert.ToDouble(segments.Field("RoughnessCoefficient").GetValue(i));
				segment.RoughnessHeight = Convert.ToDouble(segments.Field("RoughnessHeight").GetValue(i));
			}

			// Created only after both managers are filled; the segment model gets the same point
			// manager as the section model.
			m_sectionDefinitionModel = new IrregularChannelEditorSectionDefinitionModel(sectionManager, NumericPresentationManager);
			m_segmentDefinitionModel = new IrregularChannelEditorSegmentDefinitionModel(segmentManager, sectionManager, NumericPresentationManager, ApplicationModel);
		}
	}
}
