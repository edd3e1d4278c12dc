/*
 * Builds a read-only rating table for a single structure in which rows cannot be added or removed.
 * The constructor records whether the table is for reporting and sets the initialized flag, then
 * builds the field definitions and columns itself; both builders return early until that flag is
 * set. Field definitions come from a fixed list of ten named fields when the field list supports
 * exactly ten, and otherwise from walking the supported fields by data type. Column widths are
 * then chosen from how many definitions were made and from the reporting flag.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.StormSewer.Adapting;

namespace Syrofen.StormSewer.EditorModel.Collections.Components.Hydraulics
{
	public class SingleStructureRatingTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		//**********************************************************************
		// Private Members
		//**********************************************************************
		bool m_boolIsReporting;
		/// <summary>
		/// Stays false until the constructor body sets it; while it is false,
		/// InitializeFieldDefinitions and InitializeColumnDefinitions return without adding
		/// anything.
		/// </summary>
		bool m_boolInitialized;

		//**********************************************************************
		// Constructor
		//**********************************************************************
		public SingleStructureRatingTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, bool isReporting)
			: base(aicflm, stringName, anpm)
		{
			// The reporting flag must be stored before InitializeColumnDefinitions runs, because
			// it picks the narrow or wide widths for the ten-field layout.
			m_boolIsReporting = isReporting;

			// Any call to the two builders before this line, including one made during base
			// construction, finds the flag false and returns early, so definitions are first built
			// by the calls just below.
			IsInitialized = true;
			// Field definitions are built first, because the column builder reads
			// FieldDefinitions.Count and looks definitions up by name.
			InitializeFieldDefinitions();
			InitializeColumnDefinitions();
		}

		//**********************************************************************
		// Overridden Properties
		//**********************************************************************
		public override bool AllowNew
		{
			get
			{
				// Rows cannot be added through this table.
				return false;
			}
		}

		public override bool AllowEdit
		{
			get
			{
				// Editing defers to the base, though every definition made here is marked
				// read-only.
				return base.AllowEdit;
			}
		}

		public override bool AllowRemove
		{
			get
			{
				// Rows cannot be removed either.
				return false;
			}
		}

		//**********************************************************************
		// Overridden Methods
		//**********************************************************************
		protected override void InitializeFieldDefinitions()
		{
			if (!IsInitialized)
			{
				// we're not done initializing
				return;
			}

			// The count of supported fields picks the layout: exactly 10 gives the fixed named
			// list, and any other count gives the generic walk.
			FieldCollection fc = CollectionFieldListManager.SupportedFields();
			IField f = null;

			if (fc.Count == 10)
			{
				f = this.CollectionFieldListManager.Field("SingleStructureInSeriesRatingCurve_PondWaterSurfaceElevation");
				// Each definition in the fixed list starts from a default of 0 and takes its
				// formatter from the field's own type; the statement after each Add marks the
				// just-added definition, found at Count - 1, as read-only.
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
					this,
					f,
					f.Name,
					0d,
					NumericPresentationManager[(f as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;
				f = this.CollectionFieldListManager.Field("SingleStructureInSeriesRatingCurve_Flow");
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
					this,
					f,
					f.Name,
					0d,
					NumericPresentationManager[(f as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;
				f = this.CollectionFieldListManager.Field("SingleStructureInSeriesRatingCurve_HeadwaterRENDATIA");
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
					this,
					f,
					f.Name,
					0d,
					NumericPresentationManager[(f as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;
				// The ConvergeDSHGL and NextDownstreamRENDATIA columns use the tailwater field
				// definition rather than the plain unitized one.
				f = this.CollectionFieldListManager.Field("SingleStructureInSeriesRatingCurve_ConvergeDSHGL");
				this.FieldDefinitions.Add(new OutletStructureTailwaterFieldDefinition(
					this,
					f,
					f.Name,
					0d,
					NumericPresentationManager[(f as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;
				f = this.CollectionFieldListManager.Field("SingleStructureInSeriesRatingCurve_NextDownstreamRENDATIA");
				this.FieldDefinitions.Add(new OutletStructureTailwaterFieldDefinition(
					this,
					f,
					f.Name,
					0d,
					NumericPresentationManager[(f as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;
				f = this.CollectionFieldListManager.Field("SingleStructureInSeriesRatingCurve_DownstreamRENDATIAError");
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
					this,
					f,
					f.Name,
					0d,
					NumericPresentationManager[(f as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;
				f = this.CollectionFieldListManager.Field("SingleStructureInSeriesRatingCurve_FlowSumError");
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
					this,
					f,
					f.Name,
					0d,
					NumericPresentationManager[(f as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;
				f = this.CollectionFieldListManager.Field("SingleStructureInSeriesRatingCurve_TailwaterElevation");
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
					this,
					f,
					f.Name,
					0d,
					NumericPresentationManager[(f as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;
				f = this.CollectionFieldListManager.Field("SingleStructureInSeriesRatingCurve_Error");
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
					this,
					f,
					f.Name,
					0d,
					NumericPresentationManager[(f as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;
				f = this.CollectionFieldListManager.Field("SingleStructureInSeriesRatingCurve_Message");
				// Message is the only text field in the fixed list, so it uses a plain
				// DomainFieldDefinition with an empty-string default and no formatter.
				this.FieldDefinitions.Add(new DomainFieldDefinition(
					this,
					f,
					f.Name,
					string.Empty));
				((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;
			}
			else
			{
				// Fields are taken in the field list's order. Only Real and Text fields get
				// definitions and any other data type is skipped, so there can be fewer
				// definitions than supported fields.
				for (int x = 0; x < fc.Count; x++)
				{
					f = fc[x];

					switch (f.FieldDataType)
					{
						case FieldDataType.Real:
							// The generic path gives the tailwater definition only to
							// ConvergeDSHGL, not to NextDownstreamRENDATIA.
							if (f.Name == "SingleStructureInSeriesRatingCurve_ConvergeDSHGL")
							{
								this.FieldDefinitions.Add(new OutletStructureTailwaterFieldDefinition(
									this,
									f,
									f.Name,
									0d,
									NumericPresentationManager[(f as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
							}
							else
							{
								this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
									this,
									f,
									f.Name,
									0d,
									NumericPresentationManager[(f as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
							}

							((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;
							break;
						case FieldDataType.Text:
							// Text fields get a plain domain definition without a formatter and
							// are marked read-only like the Real ones.
							this.FieldDefinitions.Add(new DomainFieldDefinition(
								this,
								f,
								f.Name,
								0d));
							((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;
							break;
						default:
							break;
					}
				}
			}

			// After either path, every definition that is a DomainFieldDefinition has set-values
			// support switched off.
			for (int i = 0; i < FieldDefinitions.Count; i++)
			{
				if (FieldDefinitions[i] is DomainFieldDefinition)
				{
					((DomainFieldDefinition)FieldDefinitions[i]).SetSupportsSetValues(false);
				}
			}
		}

		protected override void InitializeColumnDefinitions()
		{
			// This is the same guard as in the field builder, so columns are built only from the
			// constructor's call onward.
			if (!IsInitialized)
			{
				return;
			}

			// 15 is the width for columns that are not given a width of their own.
			int columnWidth = 15;

			// The layout is chosen by how many definitions were built, not by the supported field
			// count.
			switch (FieldDefinitions.Count)
			{
				// With five definitions, the first four get width 15 and the fifth, at index 4,
				// gets 25.
				case 5:
					// The loop bound Count - 1 stops before index 4, so the last definition can be
					// added with the wider width.
					for (int x = 0; x < FieldDefinitions.Count - 1; x++)
					{
						IFieldDefinition f = FieldDefinitions[x] as IFieldDefinition;
						ColumnDefinitions.Add(new ColumnDefinition(f, columnWidth));
					}

					IFieldDefinition m = FieldDefinitions[4] as IFieldDefinition;
					ColumnDefinitions.Add(new ColumnDefinition(m, 25));

					break;

				// With ten definitions, columns are placed by name in a fixed order and the
				// reporting flag picks the widths.
				case 10:
					if (IsReporting)
					{
						// The reporting widths are narrow: 7+6+8+9+9+9+9+9+7+25 adds to 98,
						// against 9×15+25 = 160 for the non-reporting layout below.
						ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SingleStructureInSeriesRatingCurve_PondWaterSurfaceElevation"), 7));
						ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SingleStructureInSeriesRatingCurve_Flow"), 6));
						ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SingleStructureInSeriesRatingCurve_HeadwaterRENDATIA"), 8));
						ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SingleStructureInSeriesRatingCurve_ConvergeDSHGL"), 9));
						ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SingleStructureInSeriesRatingCurve_NextDownstreamRENDATIA"), 9));
						ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SingleStructureInSeriesRatingCurve_DownstreamRENDATIAError"), 9));
						ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SingleStructureInSeriesRatingCurve_FlowSumError"), 9));
						ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SingleStructureInSeriesRatingCurve_TailwaterElevation"), 9));
						ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SingleStructureInSeriesRatingCurve_Error"), 7));
						ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SingleStructureInSeriesRatingCurve_Message"), 25));
					}
					else
					{
						ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SingleStructureInSeriesRatingCurve_PondWaterSurfaceElevation"), columnWidth));
						ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SingleStructureInSeriesRatingCurve_Flow"), columnWidth));
						ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SingleStructureInSeriesRatingCurve_HeadwaterRENDATIA"), columnWidth));
						ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SingleStructureInSeriesRatingCurve_ConvergeDSHGL"), columnWidth));
						ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SingleStructureInSeriesRatingCurve_NextDownstreamRENDATIA"), columnWidth));
						ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SingleStructureInSeriesRatingCurve_DownstreamRENDATIAError"), columnWidth));
						ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SingleStructureInSeriesRatingCurve_FlowSumError"), columnWidth));
						ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SingleStructureInSeriesRatingCurve_TailwaterElevation"), columnWidth));
						ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SingleStructureInSeriesRatingCurve_Error"), columnWidth));
						// Message keeps width 25 in both layouts.
						ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SingleStructureInSeriesRatingCurve_Message"), 25));
					}
					break;

				default:
					for (int x = 0; x < FieldDefinitions.Count - 1; x++)
					{
						IFieldDefinition field = FieldDefinitions[x] as IFieldDefinition;
						ColumnDefinitions.Add(new ColumnDefinition(field, columnWidth));
					}
					break;
			}

		}

		//*****************************************************************
		// Private Properties
		//*****************************************************************
		private bool IsInitialized
		{
			// Backs onto m_boolInitialized; within the shown code it is set only in the
			// constructor.
			get
			{
				return m_boolInitialized;
			}
			set
			{
				m_boolInitialized = value;
			}
		}

		private bool IsReporting
		{
			get
			{
				// Read only by the ten-definition column layout.
				return m_boolIsReporting;
			}
		}

		}
}
