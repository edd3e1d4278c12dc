/*
 * Builds the property-grid view of one storm event group library entry. The constructor binds the
 * model to a single library element, and FilteredFieldDefinitions returns the common fields plus
 * the fields that belong to the group's current StormEventGroupType. Building that list also
 * changes stored data: for most types it rewrites the StormEventType of every row in the entry's
 * StormEventsCollection through UpdateStormEventType. As a result, each time the grid asks for its
 * fields, the stored rows are brought into line with the selected group type. AllowEdit, AllowNew
 * and AllowRemove all follow IsReadOnly.
 */
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary;
using System.Collections;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary
{
	[System.ComponentModel.TypeConverter(typeof(Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter))]
	public class StormEventGroupLibraryPropertyGridEditorModel : StormEventGroupLibraryEditorModel, IPropertyGridEditorModel
	{
		#region Constructors

		public StormEventGroupLibraryPropertyGridEditorModel(int referenceID, IModelingElementManager amanager, NumericPresentationManager anpm,
			DomainElementEventChannel achannel, UndoManager aundomanager, Syrofen.Framework.Application.IDomainProject project, 
			Syrofen.Framework.Application.IApplicationModel aapplicationModel, bool isReadOnly)
			: base(amanager, anpm, achannel, aundomanager, project, aapplicationModel, isReadOnly)
		{
			// The model edits the one library element named by referenceID, held in the
			// HmIDCollection that InitializeElementIds creates. The ID is added before
			// InitializePosition, so the position is set up over a list that already holds this
			// element.
			this.ElementIds.Add(referenceID);
			this.InitializePosition();
		}

		/// <summary>
		/// Returns the definitions the grid should show, in display order: four common fields, then
		/// the type selector, then the fields of the selected type. Calling it also writes to the
		/// stored event rows through UpdateStormEventType, so it is not free of changes.
		/// </summary>
		public virtual IList FilteredFieldDefinitions()
		{
			IList flist = new System.Collections.ArrayList();
			flist.Add(this.FieldDefinitionNamed("EngineeringReferenceField"));
			flist.Add(this.FieldDefinitionNamed("EngineeringLibrarySourceField"));
			flist.Add(this.FieldDefinitionNamed("Label"));
			flist.Add(this.FieldDefinitionNamed("Notes"));

			// The selector definition is added itself so the user can change the type; its current
			// Value decides which fields follow it.
			IBindingFieldDefinition bFieldDef = this.BindingFieldDefinitionNamed("StormEventGroupType");
			flist.Add(bFieldDef);
			// Value is unboxed to int before the enum cast, so the boxed value must be an int or
			// the unboxing throws InvalidCastException. A value that matches no case leaves only
			// the five common entries in the list.
			switch ((StormEventGroupType)(int)bFieldDef.Value)
			{
				case StormEventGroupType.Hydro35:                            
                            flist.Add(this.FieldDefinitionNamed("Hydro35Type_TwoYearFiveMinuteDepth"));
                            flist.Add(this.FieldDefinitionNamed("Hydro35Type_TwoYearFifteenMinuteDepth"));
                            flist.Add(this.FieldDefinitionNamed("Hydro35Type_TwoYearSixtyMinuteDepth"));
                            flist.Add(this.FieldDefinitionNamed("Hydro35Type_OneHundredYearFiveMinuteDepth"));
                            flist.Add(this.FieldDefinitionNamed("Hydro35Type_OneHundredYearFifteenMinuteDepth"));
                            flist.Add(this.FieldDefinitionNamed("Hydro35Type_OneHundredYearSixtyMinuteDepth"));

                            // Hydro35, TableEquation, the IDF curve, IDF table, log polynomial and
                            // both UK types all mark the existing rows as IDF events, whatever
                            // they held before.
                            UpdateStormEventType(Syrofen.Domain.LibraryObjects.StormEventType.IDFStormEvent);
					break;
				case StormEventGroupType.TableEquation:
                            flist.Add(this.FieldDefinitionNamed("TableEquationType_DurationUnit"));

                            flist.Add(this.FieldDefinitionNamed("TableEquationType_CoeffA"));
                            flist.Add(this.FieldDefinitionNamed("TableEquationType_CoeffB"));
                            flist.Add(this.FieldDefinitionNamed("TableEquationType_ExponM"));
                            flist.Add(this.FieldDefinitionNamed("TableEquationType_ExponN"));

                            UpdateStormEventType(Syrofen.Domain.LibraryObjects.StormEventType.IDFStormEvent);

					break;
				case StormEventGroupType.IdfCurveEquation:
                            flist.Add(this.FieldDefinitionNamed("IDFCurveEquation"));
                            UpdateStormEventType(Syrofen.Domain.LibraryObjects.StormEventType.IDFStormEvent);

					break;
				case StormEventGroupType.IdfTable:
					flist.Add(this.FieldDefinitionNamed("IDFUserDefinedCollection"));
                    UpdateStormEventType(Syrofen.Domain.LibraryObjects.StormEventType.IDFStormEvent);

						    break;
                case StormEventGroupType.FloodEstimationHandbookUKIDFType:
					flist.Add(this.FieldDefinitionNamed("IDFUserDefinedCollection"));
                    UpdateStormEventType(Syrofen.Domain.LibraryObjects.StormEventType.IDFStormEvent);

						    break;

                case StormEventGroupType.IdfLogPolynomial:
					flist.Add(this.FieldDefinitionNamed("IDFPolynomialLog"));
                            
                            UpdateStormEventType(Syrofen.Domain.LibraryObjects.StormEventType.IDFStormEvent);
						    break;
				case StormEventGroupType.Depth:
                    flist.Add(this.FieldDefinitionNamed("StormEventsCollection"));

						    // Depth and Intensity share one table editor. The StormEventType set
						    // through the DepthStormEventCollectionTableEditorModel type tells
						    // that editor which kind of row it shows, and it is set before the
						    // stored rows are updated to match.
						    DepthStormEventCollectionTableEditorModel.StormEventType = Syrofen.Domain.LibraryObjects.StormEventType.DepthStormEvent;

						    UpdateStormEventType(Syrofen.Domain.LibraryObjects.StormEventType.DepthStormEvent);
						    break;
				case StormEventGroupType.Intensity:
                    flist.Add(this.FieldDefinitionNamed("StormEventsCollection"));

						    DepthStormEventCollectionTableEditorModel.StormEventType = Syrofen.Domain.LibraryObjects.StormEventType.IntensityStormEvent;

						    UpdateStormEventType(Syrofen.Domain.LibraryObjects.StormEventType.IntensityStormEvent);
						    break;
				// RainFile is the one case that calls neither UpdateStormEventType nor the table
				// setting, so existing rows keep whatever event type they already had.
				case StormEventGroupType.RainFile:
					flist.Add(this.FieldDefinitionNamed("RainDataFileType_RainFile"));
                    flist.Add(this.FieldDefinitionNamed("RainDataFileType"));
                            flist.Add(this.FieldDefinitionNamed("RainUnits"));

					flist.Add(this.FieldDefinitionNamed("RainFileStormEventsCollection"));
					break;
				case StormEventGroupType.UKStandard:

					flist.Add(this.FieldDefinitionNamed("UKStandardType_R"));
					flist.Add(this.FieldDefinitionNamed("UKStandardType_M560"));
					flist.Add(this.FieldDefinitionNamed("UKStandardLocation"));


					UpdateStormEventType(Syrofen.Domain.LibraryObjects.StormEventType.IDFStormEvent);

					flist.Remove(this.FieldDefinitionNamed("StormEventsCollection"));
					break;
				case StormEventGroupType.FloodEstimationUK:

					flist.Add(this.FieldDefinitionNamed("FloodEstimationHandbookUKType_C"));
					flist.Add(this.FieldDefinitionNamed("FloodEstimationHandbookUKType_d1"));
					flist.Add(this.FieldDefinitionNamed("FloodEstimationHandbookUKType_d2"));
					flist.Add(this.FieldDefinitionNamed("FloodEstimationHandbookUKType_d3"));
					flist.Add(this.FieldDefinitionNamed("FloodEstimationHandbookUKType_e"));
					flist.Add(this.FieldDefinitionNamed("FloodEstimationHandbookUKType_f"));


					UpdateStormEventType(Syrofen.Domain.LibraryObjects.StormEventType.IDFStormEvent);

					flist.Remove(this.FieldDefinitionNamed("StormEventsCollection"));
					break;
			}
			
			return flist;
		}


		#endregion //Constructors

		#region Properties

		/// <summary>
		/// All three permissions simply mirror IsReadOnly from the base editor model.
		/// </summary>
		public override bool AllowEdit
		{
			get
			{
				return (!this.IsReadOnly);
			}
		}
		public override bool AllowNew
		{
			get
			{
				return (!this.IsReadOnly);
			}
		}

		public override bool AllowRemove
		{
			get
			{
				return (!this.IsReadOnly);
			}
		}

		#endregion //Properties

		#region Methods
		/// <summary>
		/// This is perfectly designed to be overriden
		/// </summary>
		protected override void InitializeElementIds()
		{
			this.ElementIds = new HmIDCollection();
		}

		#endregion //Methods

		#region Private Methods

		/// <summary>
		/// Writes stormEventType, as its int value, into the StormEventType column of every row in
		/// the StormEventsCollection of the current element. The collection is read from the
		/// library field by ElementId, and each row is set by index from 0 to Count - 1, so an
		/// empty collection is left unchanged. Example: with three rows and DepthStormEvent, rows
		/// 0, 1 and 2 all get (int)DepthStormEvent.
		/// </summary>
		private void UpdateStormEventType(Syrofen.Domain.LibraryObjects.StormEventType stormEventType)
		{
			IEditField ef = this.EngineeringLibrary.EngineeringLibraryField("StormEventsCollection") as IEditField;
			// The library must define both StormEventsCollection and its StormEventType column. If
			// either lookup fails, ef or newEf is null and the next call on it throws
			// NullReferenceException.
			ICollectionFieldListManager enumerationField = (ICollectionFieldListManager)ef.GetValue(this.ElementId);
			IEditField newEf = enumerationField.Field("StormEventType") as IEditField;
			for (int i = 0; i < enumerationField.Count; i++)
			{
				newEf.SetValue(i, (int)stormEventType);
			}
		}
		#endregion //Private Methods


	}
}
