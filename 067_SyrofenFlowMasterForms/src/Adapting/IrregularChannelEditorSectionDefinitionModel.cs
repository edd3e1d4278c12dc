using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Domain;

namespace Syrofen.FlowMaster.Adapting
{
	public delegate void SectionDefinitionChangedHandler(object sender, EventArgs e);

	/// <summary>
	/// The points (station, elevation) of an irregular section, as its section editor edits them.
	/// </summary>
	public class IrregularChannelEditorSectionDefinitionModel : ObjectListTableEditorModelBase
	{
		public event SectionDefinitionChangedHandler SectionDefinitionChanged;

		public IrregularChannelEditorSectionDefinitionModel(IrregularSectionDefinitionManager manager, NumericPresentationManager npm)
			: base("IrregularChannelEditorSectionDefinitionModel", manager, npm)
		{
			AllowNew = true;
			AllowRemove = true;
			ItemsChanged += new ItemsChangedEventHandler(HandleItemsChanged);
		}

		public IrregularSectionDefinitionManager IrregularSectionDefinitionManager
		{
			get { return (IrregularSectionDefinitionManager)ElementManager; }
		}

		/// <summary>
		/// A new point before the current one (at the end when there is none).
		/// </summary>
		public void InsertNew()
		{
			if (Position == NO_POSITION)
				AddNew();
			else
				InsertNewCore();
			OnSectionDefinitionChanged();
		}

		/// <summary>
		/// Throws when the section is only two points on one station.
		/// </summary>
		public void CheckForSingleVerticalLine()
		{
			if (Count == 2 && Point(0).Station == Point(1).Station)
				throw new Exception(TextManager.Current["fmSectionIsASingleVerticalLine"]);
		}

		/// <summary>
		/// Throws when a closed section (its last point on its first) has too few points to
		/// enclose an area.
		/// </summary>
		public void IsValidClosedSegment()
		{
			if (Count > 1 && Point(0).Station == Point(Count - 1).Station && Point(0).Elevation == Point(Count - 1).Elevation && Count < 4)
				throw new Exception(TextManager.Current["fmClosedSectionNeedsFourPoints"]);
		}

		protected override void HandleValueSet(FieldDefinitionBase afielddefinitionbase)
		{
			base.HandleValueSet(afielddefinitionbase);
			OnSectionDefinitionChanged();
		}

		private IrregularSectionDefinitionElement Point(int index)
		{
			return (IrregularSectionDefinitionElement)Elements[index];
		}

		private void HandleItemsChanged(object sender, ItemsChangedEventArgs e)
		{
			if (e.ItemChangeType == ItemChangeType.ItemsRemoved)
				OnSectionDefinitionChanged();
		}

		private void OnSectionDefinitionChanged()
		{
			if (SectionDefinitionChanged != null)
				SectionDefinitionChanged(this, EventArgs.Empty);
		}
	}
}
