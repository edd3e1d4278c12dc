/*
 * Keeps the table of roughness segments for an irregular section editor. Each segment's
 * StartingStation and EndingStation hold indices into the point list of the section manager passed
 * in, not station values. Editing runs through the base table model, and every value set or
 * appended segment raises SegmentDefinitionChanged. InsertOrAppend extends the coverage toward the
 * last point. IsSegmentOverlap and IsSegmentsMissing check the table by sorting a copy by start
 * index, and they throw a localized message on the first problem they find. The station columns
 * are pick lists built from the current points, and the roughness column can be filled from an
 * engineering library once a selector is assigned.
 */
using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Support;

namespace Syrofen.FlowMaster.Adapting
{
	public delegate void SegmentDefinitionChangedHandler(object sender, EventArgs e);

	/// <summary>
	/// The segments of an irregular section: each from one point to a later one, with the
	/// roughness of that stretch. Together they must run from the first point to the last without
	/// gaps or overlaps.
	/// </summary>
	public class IrregularChannelEditorSegmentDefinitionModel : ObjectListTableEditorModelBase
	{
		/// <summary>
		/// When InitializeEditor builds this model, this is the same manager the section table
		/// edits. The station pick lists and the coverage checks read its current points, so edits
		/// to the points show up here without copying.
		/// </summary>
		private IrregularSectionDefinitionManager m_sectionDefinitionManager;
		/// <summary>
		/// The constructor does not set this; while it stays null, the roughness ellipsis command
		/// does nothing.
		/// </summary>
		private IEngineeringLibrarySelector m_engineeringLibrarySelector;
		private IApplicationModel m_applicationModel;

		public event SegmentDefinitionChangedHandler SegmentDefinitionChanged;

		public IrregularChannelEditorSegmentDefinitionModel(IrregularSegmentDefinitionManager manager, IrregularSectionDefinitionManager sectionDefinitionManager, NumericPresentationManager npm,
			IApplicationModel applicationModel)
			: base("IrregularChannelEditorSegmentDefinitionModel", manager, npm)
		{
			m_sectionDefinitionManager = sectionDefinitionManager;
			m_applicationModel = applicationModel;
			AllowNew = true;
			AllowRemove = true;
		}

		public IrregularSegmentDefinitionManager IrregularSegmentDefinitionManager
		{
			get { return (IrregularSegmentDefinitionManager)ElementManager; }
		}

		public IEngineeringLibrarySelector EngineeringLibrarySelector
		{
			get { return m_engineeringLibrarySelector; }
			set { m_engineeringLibrarySelector = value; }
		}

		/// <summary>
		/// A new segment from where the last one ends to the section's last point.
		/// </summary>
		public void InsertOrAppend()
		{
			// The last point index. For example, with 5 points lastPoint is 4.
			int lastPoint = m_sectionDefinitionManager.Count - 1;
			int start = 0;
			foreach (IrregularSegmentDefinitionElement segment in Elements)
				start = Math.Max(start, segment.EndingStation);
			// With fewer than two points there is nothing to span. With rows present, reaching the
			// last point means the section is already covered. With no rows, start stays 0, so a
			// 5-point section gets a 0→4 segment; if the rows reach at most index 2, the new
			// segment is 2→4.
			if (lastPoint < 1 || (Count > 0 && start >= lastPoint))
				throw new Exception(TextManager.Current["fmSegmentsAlreadyCoverSection"]);
			// AddNew appends, so the new row is read back from the last position before its ends
			// are set.
			AddNew();
			IrregularSegmentDefinitionElement added = (IrregularSegmentDefinitionElement)Elements[Count - 1];
			added.StartingStation = start;
			added.EndingStation = lastPoint;
			OnSegmentDefinitionChanged();
		}

		/// <summary>
		/// Throws when two segments share a stretch of the section.
		/// </summary>
		public void IsSegmentOverlap()
		{
			// Sorted by start index, each row is compared only with the row before it. Rows 0→2
			// and 1→4 throw because 1 < 2, while rows 0→2 and 2→4 only touch and pass.
			ArrayList segments = SortedSegments();
			for (int i = 1; i < segments.Count; i++)
			{
				if (((IrregularSegmentDefinitionElement)segments[i]).StartingStation < ((IrregularSegmentDefinitionElement)segments[i - 1]).EndingStation)
					throw new Exception(TextManager.Current["fmSegmentsOverlap"]);
			}
		}

		/// <summary>
		/// Throws when the segments leave a stretch of the section without a roughness.
		/// </summary>
		public void IsSegmentsMissing()
		{
			ArrayList segments = SortedSegments();
			// reached is the furthest point index covered so far; a row that starts beyond it
			// leaves a gap. For example, rows 0→2 then 3→4 throw because 3 > 2.
			int reached = 0;
			foreach (IrregularSegmentDefinitionElement segment in segments)
			{
				if (segment.StartingStation > reached)
					throw new Exception(TextManager.Current["fmSegmentsMissing"]);
				reached = Math.Max(reached, segment.EndingStation);
			}
			// The rows must reach the last point index. An empty table over two or more points
			// fails here, while a single point with no rows passes.
			if (reached < m_sectionDefinitionManager.Count - 1)
				throw new Exception(TextManager.Current["fmSegmentsMissing"]);
		}

		/// <summary>
		/// The ends of a segment are chosen among the section's points, by their stations.
		/// </summary>
		protected override IFieldDefinition NewFieldDefinition(IField field)
		{
			if (field.Name == "StartingStation" || field.Name == "EndingStation")
			{
				// The stored value is the point index (Value) and the shown text is the station
				// (Key); PickOnly keeps typed entries out.
				ChoiceFieldDefinition choice = new ChoiceFieldDefinition(this, field, field.Name);
				choice.ChoicesDelegate = new ChoicesDelegate(StationChoices);
				choice.ChoiceDisplayMember = "Key";
				choice.ChoiceValueMember = "Value";
				choice.PickOnly = true;
				return choice;
			}
			IFieldDefinition fieldDefinition = base.NewFieldDefinition(field);
			// The ellipsis command opens the library picker through SelectRoughnessFromLibrary.
			if (field.Name == "RoughnessCoefficient")
				fieldDefinition.ExtraEditCommands.Add(new CommandItem(TextManager.Current["ellipsis"], new SimpleCommand(new CommandDelegate(SelectRoughnessFromLibrary))));
			return fieldDefinition;
		}

		protected override void HandleValueSet(FieldDefinitionBase afielddefinitionbase)
		{
			// Runs the base handling first, then raises the change event for every value set in
			// this table.
			base.HandleValueSet(afielddefinitionbase);
			OnSegmentDefinitionChanged();
		}

		/// <summary>
		/// Ignores both arguments: every row and both station columns get the same list, one entry
		/// per current point in point order. Two points on one station give two entries with the
		/// same text but different indices.
		/// </summary>
		private IList StationChoices(IFieldDefinition fieldDefinition, int position)
		{
			ArrayList choices = new ArrayList();
			IList points = m_sectionDefinitionManager.Elements();
			for (int i = 0; i < points.Count; i++)
			{
				choices.Add(new DictionaryEntryEx(((IrregularSectionDefinitionElement)points[i]).Station.ToString(), i, DictionaryEntryExStringType.Key));
			}
			return choices;
		}

		private ArrayList SortedSegments()
		{
			// Copies the rows so that sorting leaves the table's own order untouched.
			ArrayList segments = new ArrayList(Elements);
			segments.Sort(new SegmentStartComparer());
			return segments;
		}

		private void SelectRoughnessFromLibrary()
		{
			// The friction method is fixed to Manning's. The cast requires the application model
			// to be a DomainApplicationModel and throws otherwise.
			if (m_engineeringLibrarySelector != null)
				m_engineeringLibrarySelector.SelectFromLibrary((FieldDefinition)FieldDefinitionNamed("RoughnessCoefficient"), SelectedFrictionMethod.Mannings, m_applicationModel,
					((DomainApplicationModel)m_applicationModel).SupportElementEventChannel);
		}

		private void OnSegmentDefinitionChanged()
		{
			if (SegmentDefinitionChanged != null)
				SegmentDefinitionChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Orders rows by start index only; ArrayList.Sort is not stable, so rows with equal starts
		/// come out in no set order.
		/// </summary>
		private class SegmentStartComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				return ((IrregularSegmentDefinitionElement)x).StartingStation.CompareTo(((IrregularSegmentDefinitionElement)y).StartingStation);
			}
		}
	}
}
