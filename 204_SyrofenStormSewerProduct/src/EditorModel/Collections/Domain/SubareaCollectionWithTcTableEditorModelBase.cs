/*
 * Extends the subarea table with Tc method fields and keeps a read-only composite Tc value for
 * each row. The constructor fills that value for every position up front. The per-row editor
 * command recomputes it for the current position after its dialog closes with OK. Both paths read
 * the element's rainfall curve in the active scenario, build the row's Tc method through
 * TcDataListReader, compute it and write its TcSegment into the composite field in minutes. In an
 * alternative both computations are skipped, and the editor path writes NaN instead. The
 * TcMethodType choice is registered twice: plainly, and as an "Editor" variant that carries the
 * command and a one-item choice list.
 */
namespace Syrofen.StormSewerProduct.EditorModel.Collections.Domain
{
	public abstract class SubareaCollectionWithTcTableEditorModelBase : SubareaCollectionTableEditorModelBase
	{
		public SubareaCollectionWithTcTableEditorModelBase(Syrofen.Domain.ICollectionFieldListManager aicflm,
			string stringName, Syrofen.Framework.Manager.NumericPresentationManager anpm,
			Syrofen.Framework.Adapting.CollectionEventArgs arguments)
			: base(aicflm, stringName, anpm, arguments)
		{
			// Runs once the base constructor has finished, so composite values are written as soon
			// as the model exists. When CollectionFieldListManager.Count is zero, the loop inside
			// does nothing.
			UpdateCompositeTc();
		}

		protected override void InitializeFieldDefinitions()
		{
			// Base definitions go in first, so everything added here follows them in
			// FieldDefinitions.
			base.InitializeFieldDefinitions();
			Syrofen.Support.Support.IField importedField = CollectionFieldListManager.Field("TcMethodType");
			FieldDefinitions.Add(Framework.Adapting.ChoiceFieldDefinitionFactory.New(
				importedField.Name,
				this,
				(Syrofen.Domain.IEnumeratedField)importedField,
				true,
				string.Empty));
			// The same field is registered again under its name plus "Editor", which is the name
			// the concrete tables use for their Tc method column. All the setup below targets this
			// second definition through FieldDefinitions[Count - 1], so nothing may be added
			// between these statements.
			importedField = CollectionFieldListManager.Field("TcMethodType");
			FieldDefinitions.Add(Framework.Adapting.ChoiceFieldDefinitionFactory.New(
				importedField.Name + "Editor",
				this,
				(Syrofen.Domain.IEnumeratedField)importedField,
				true,
				string.Empty));
			((Framework.Adapting.IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
				new Syrofen.Framework.Support.CommandItem(string.Empty,
					new Syrofen.Framework.Support.SimpleCommand(
						new Syrofen.Framework.Support.CommandDelegate(OpenSubareaTcEditor))));

			((Framework.Adapting.ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).
				ChoiceDisplayMember = "Key";
			((Framework.Adapting.ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).
				ChoiceValueMember = "Value";

			((Framework.Adapting.ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).
				ChoicesDelegate =
				new Framework.Adapting.ChoicesDelegate(GetTcMethodList);

			AddUnitizedFieldDefinition("SubareaCollection_TcValue");
			AddUnitizedFieldDefinition("TcMethodType_HydraulicLength");
			AddUnitizedFieldDefinition("TcMethodType_Slope");
			AddUnitizedFieldDefinition("TcMethodType_ManningsN");
			AddUnitizedFieldDefinition("TcMethodType_HydraulicRadius");
			AddUnitizedFieldDefinition("FaaType_OverlandQLength");
			AddUnitizedFieldDefinition("FaaType_RationalMethodC");
			AddUnitizedFieldDefinition("TcMethodType_TcMultiplier");
			AddUnitizedFieldDefinition("LengthAndVelocityType_Velocity");
			AddUnitizedFieldDefinition("ScsLagType_ScsCN");
			AddUnitizedFieldDefinition("Tr55SheetFlowType_TwoYearTwentyFourHourPrecip");
			AddChoiceFieldDefinition("ShallowConcFlowType");
			AddUnitizedFieldDefinition("OtherType_KCoefficient");
			AddUnitizedFieldDefinition("TcMethodType_FlowArea");
			AddUnitizedFieldDefinition("TcMethodType_WettedPerimeter");
			AddUnitizedFieldDefinition("EspeyWinslowType_ChannelFactor");
			AddUnitizedFieldDefinition("EspeyWinslowType_PercentImpervious");
			AddUnitizedFieldDefinition("FriendsType_HortonsRoughness");
			AddUnitizedFieldDefinition("TcMethodType_AdditionalTime");
			AddUnitizedFieldDefinition("Hec22ShallowConcType_InterceptCoefficient");
			// The composite value is computed, never typed. It is marked read-only and filled only
			// by UpdateCompositeTc and OpenSubareaTcEditor.
			Framework.Adapting.UnitizedDomainFieldDefinition ufd = AddUnitizedFieldDefinition("TcMethodType_CompositeTc");
			ufd.ReadOnly = true;
		}

		/// <summary>
		/// Supplies the Editor column's choices: only the member whose EnumerationValue equals the
		/// row's current value, shown by its label. The drop-down therefore cannot switch methods,
		/// and changes go through the editor command. For example, a current value of 2 gives a
		/// one-entry list holding member 2's label and value. With no matching member, or with no
		/// position, the list is empty.
		/// </summary>
		private System.Collections.IList GetTcMethodList(Framework.Adapting.IFieldDefinition fd, int id)
		{
			if (this.Position == Framework.Adapting.ElementEditorModelBase.NO_POSITION)
			{
				return new System.Collections.ArrayList();
			}

			int currentVal = (int)((Framework.Adapting.IDomainFieldDefinition)fd).GetValue(id);

			Syrofen.Domain.IEnumeratedField efield = ((Framework.Adapting.DomainFieldDefinition)fd).GetAttribute() as Syrofen.Domain.IEnumeratedField;

			Syrofen.Domain.IEnumeratedMember[] elist = efield.GetEnumeratedMembers();

			System.Collections.IList dictList = new System.Collections.ArrayList();

			for (int i = 0; i < elist.Length; i++)
			{
				if (elist[i].EnumerationValue == currentVal)
				{
					dictList.Add(new Syrofen.Support.Support.DictionaryEntryEx(
						elist[i].Label,
						elist[i].EnumerationValue,
						Syrofen.Support.Support.DictionaryEntryExStringType.Key));

					break;
				}
			}
			return dictList;
		}

		/// <summary>
		/// Commits pending edits before the dialog so the form model sees them. On OK it commits
		/// again, recomputes the current row's composite value, and commits a third time so the
		/// recomputed value is kept as well.
		/// </summary>
		private void OpenSubareaTcEditor()
		{
			if (this.Position == Framework.Adapting.ElementEditorModelBase.NO_POSITION)
			{
				return;
			}

			Commit();

			Application.Collections.Domain.SubareaCollectionTcEditorFormModel eModel = new Syrofen.StormSewerProduct.Application.Collections.Domain.SubareaCollectionTcEditorFormModel(CollectionArguments.ApplicationModel, this);

			Syrofen.StormSewerProduct.Forms.Collections.Domain.SubareaCollectionTcEditorForm tcEditorForm = new Syrofen.StormSewerProduct.Forms.Collections.Domain.SubareaCollectionTcEditorForm(eModel);

			using (tcEditorForm)
			{
				if (Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(tcEditorForm, null, false) == System.Windows.Forms.DialogResult.OK)
				{
					this.Commit();
					Syrofen.Support.Support.IEditField editComposite = CollectionFieldListManager.Field("TcMethodType_CompositeTc") as Syrofen.Support.Support.IEditField;
					((Syrofen.Domain.IUnitizedField)editComposite).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Minutes;

					if (!this.Arguments.IsAlternative)
					{
						Syrofen.Domain.IDomainDataSet dds = (((Syrofen.Framework.Application.IProjectApplicationModel)Arguments.ApplicationModel).ProjectManager.CurrentProject as Syrofen.Framework.Application.IDomainProject).DomainDataSet;
						Syrofen.Calculations.StormDerivedEngine.IRainfallReader rainfallReader = new Calculations.StormDerivedEngine.RainfallReader(dds);

						Calculations.HHSolver.Domain.IRainfallCurve rainfall = rainfallReader.ReadRainfall(Arguments.ElementID, dds.ScenarioManager.ActiveScenarioID);

						Calculations.HHSolver.Domain.ITcMethod currTcMethod = Calculations.StormDerivedEngine.TcDataListReader.GetTcMethodFor(Arguments.ElementID, CollectionFieldListManager, Position, rainfall as Calculations.HHSolver.Domain.IIntensityRainfallCurve, dds, 0);

						currTcMethod.Compute();
						editComposite.SetValue(Position, currTcMethod.TcSegment);
					}
					else
					{
						// Alternatives get NaN in place of a computed composite value.
						editComposite.SetValue(Position, double.NaN);
					}
					// Raises ItemsModified for this one position so the shown row picks up the new
					// composite value.
					OnItemsChanged(new Syrofen.Framework.Adapting.ItemsChangedEventArgs(
						Syrofen.Framework.Adapting.ItemChangeType.ItemsModified,
						new System.Collections.ArrayList(new int[] { Position })));

					this.Commit();
				}
			}
		}

		/// <summary>
		/// Performs the same computation as the editor path, but for every position from 0 to
		/// CollectionFieldListManager.Count - 1. Unlike that path, it writes nothing in an
		/// alternative and raises no change event or commit.
		/// </summary>
		private void UpdateCompositeTc()
		{
			if (!this.Arguments.IsAlternative)
			{
				Syrofen.Domain.IDomainDataSet dds = (((Syrofen.Framework.Application.IProjectApplicationModel)Arguments.ApplicationModel).ProjectManager.CurrentProject as Syrofen.Framework.Application.IDomainProject).DomainDataSet;
				Syrofen.Calculations.StormDerivedEngine.IRainfallReader rainfallReader = new Calculations.StormDerivedEngine.RainfallReader(dds);

				// Rainfall is read once and shared by every position. The as-cast passes null to
				// GetTcMethodFor when the curve is not an IIntensityRainfallCurve.
				Calculations.HHSolver.Domain.IRainfallCurve rainfall = rainfallReader.ReadRainfall(Arguments.ElementID, dds.ScenarioManager.ActiveScenarioID);
				Syrofen.Support.Support.IEditField editComposite = CollectionFieldListManager.Field("TcMethodType_CompositeTc") as Syrofen.Support.Support.IEditField;
				((Syrofen.Domain.IUnitizedField)editComposite).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Minutes;

				for (int i = 0; i < CollectionFieldListManager.Count; i++)
				{
					Calculations.HHSolver.Domain.ITcMethod currTcMethod = Calculations.StormDerivedEngine.TcDataListReader.GetTcMethodFor(Arguments.ElementID, CollectionFieldListManager, i, rainfall as Calculations.HHSolver.Domain.IIntensityRainfallCurve, dds, 0);

					currTcMethod.Compute();
					editComposite.SetValue(i, currTcMethod.TcSegment);
				}
			}
		}

		private bool ShallowConcFlowTypeReadOnlyDelegate(Syrofen.Framework.Adapting.IFieldDefinition aifd,
			int aintIdOrPosition)
		{
			Syrofen.Framework.Adapting.IPositioningFieldDefinition idfd = FieldDefinitionNamed("ShallowConcFlowType") as
				Syrofen.Framework.Adapting.IPositioningFieldDefinition;
			if (((int)idfd.GetValueAt(aintIdOrPosition)) != (int)Syrofen.Domain.StormSewer.TcMethodTypeEnum.Hec22ShallowConc)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
