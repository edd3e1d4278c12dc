/*
 * Drives a wizard that turns each row of pump and storage choices into simple logical controls in
 * the project's domain data set. Rows live in a table editor model that is created on first use
 * and is built on a wizard element manager, which is also created on first use.
 * DoSelectionSinglePick and SetValue fill row fields with element ids, either picked from the
 * drawing or set directly. Validate reports rows that lack a pump or storage id. Execute does not
 * check rows itself: for every row it builds two conditions, two actions and two controls, then
 * marks the current project dirty. The pick that DoSelectionSinglePick stores is cleared when that
 * pick's SelectionEnded fires, and the end is then re-raised as this model's SelectionEnded.
 */
using System;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Water.Forms.EditorModel.Components;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;
using Syrofen.Water.Forms.Support.Components.LogicalControls;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Support.User;

namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
	/// <summary>
	/// The model associated with the ControlWizardForm class.
	/// </summary>
	public class ControlWizardFormModel
		: SyrofenFormModel
	{
		/// <summary>
		/// Initializes a new instance of the ControlWizardFormModel class. 
		/// </summary>
		public ControlWizardFormModel(
			IApplicationModel aapplicationModel, 
			IFeatureManager featureManager,
			IDomainProject associatedProject
			)
			: base("ControlWizardFormModel", aapplicationModel)
		{
			// The project supplies the domain data set, the numeric presentation manager for the
			// table model and the target of selection calls, and it is kept for the model's
			// lifetime.
			m_associatedProject = associatedProject;
			m_featureManager = featureManager;
		}
		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		public override void Dispose()
		{
			// Nulling the field after Dispose means a later read of ControlWizardTableModel would
			// build a fresh table model.
			if(m_tableModelControlWizard != null)
			{
				m_tableModelControlWizard.Dispose();
			}
			m_tableModelControlWizard = null;

			base.Dispose ();
		}

		/// <summary>
		/// Starts an interactive single-element pick bound to field astringFieldname of the wizard
		/// table model. domainElementTypeID limits the element types that can be picked, and a
		/// one-element array holding -1 asks for the product's default types. The outcome is
		/// reported later through SinglePick_SelectionEnded and the SelectionEnded event.
		/// </summary>
		public void DoSelectionSinglePick(string astringFieldname, int[] domainElementTypeID)
		{
			if( FeatureManager == null || ApplicationModel == null )
			{
				// The drawing is in the process of being closed, or some other situation
				// has caused the drawing link to exit.
				return;
			}
			
			
			// special code to deal with AutoCAD network drawing.
			if(domainElementTypeID.Length == 1 && domainElementTypeID[0] == -1 )
			{
				// The -1 marker is resolved by product. SewerCad overwrites the caller's array
				// element with SewerNode. WaterCAD substitutes a new two-type array of sink and
				// storage nodes, so the caller's array keeps -1. Any other product overwrites the
				// element with WaterNode.
				switch( ApplicationModel.Description.HmiProduct )
				{
					case (int)HmiProductBeta.SewerCad:
						domainElementTypeID[0] = StandardDomainElementTypeID.SewerNode;
						break;

					case HmiProduct.WaterCAD:
					{
						domainElementTypeID = new int[]{StandardDomainElementTypeID.WaterSinkNode,
														   StandardDomainElementTypeID.WaterStorageNode};								
						break;
					}
					default:
						domainElementTypeID[0] = StandardDomainElementTypeID.WaterNode;
						break;
				}
			}

			// Position -1 means no row is current, so a new row is added before the pick is bound
			// to the table model.
			if( ControlWizardTableModel.Position == -1 )
			{
				ControlWizardTableModel.AddNew();
			}

			SingleSelectFieldName = astringFieldname;

			// Clear the select set, in case they have some elements selected
			FeatureManager.SelectElements( AssociatedProject, 
										   new SelectionSetItemCollection(), 
										   true );

			// The pick is bound to the data set, the wizard table model, the target field and the
			// resolved type list. It is stored in a field so the end handler can detach from it.
			SinglePick = new SelectionSinglePick( AssociatedProject.DomainDataSet, 
				                                  ControlWizardTableModel, 
				                                  astringFieldname, 
				                                  0, 
				                                  domainElementTypeID);

			SinglePick.SelectionEnded += new SelectionEndedEventHandler(SinglePick_SelectionEnded);

			// The assistance form gets the same pick, and its find is limited to the same element
			// types. It is shown owned by the application's window and given focus.
			SelectFromDrawingForm = new SelectFromDrawingAssistanceForm(SinglePick, FeatureManager );
			SelectFromDrawingForm.UseFind( domainElementTypeID );
			FormLibrary.Show(SelectFromDrawingForm,ApplicationModel.UserInterface.OwnerWindow);			
			FormLibrary.BringToFrontAndFocus(SelectFromDrawingForm);

			// If we're using AutoCAD, BeginSingePick the drawing as well
			if( ApplicationModel.Context.IsAutoCADObserving )
			{
				// EnterSnapPick is announced only on the AutoCAD path, while
				// SinglePick_SelectionEnded announces ExitSnapPick on either path.
				DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EnterSnapPick);
				FeatureManager.DoSinglePick(SinglePick, false, string.Empty);
			}
			else
			{
				((StandAloneFeatureManagerBase) FeatureManager ).DoSingleElementPick(SinglePick);
			}
		}

		/// <summary>
		/// Writes element id into field fieldName of the current wizard row, adding a row when none
		/// is current (Position -1). The write goes to the table model's Position as read after any
		/// AddNew, not to the local positionRecord. The named field must be an
		/// IPositioningFieldDefinition, or the cast throws.
		/// </summary>
		public void SetValue(string fieldName, int id)
		{
			// if we're adding a new row or typing over the last row
			int positionRecord = ControlWizardTableModel.Position;
			if( positionRecord == -1 )
			{
				positionRecord = ControlWizardTableModel.AddNew();
			}

			IPositioningFieldDefinition fieldDefinition = (IPositioningFieldDefinition) ControlWizardTableModel.FieldDefinitionNamed( fieldName );
			fieldDefinition.SetValueAt( ControlWizardTableModel.Position, id ); 
		}

		/// <summary>
		/// Returns the element types a storage pick may use for this product: SewerNode for
		/// Zendadex, storage and sink nodes for WaterCAD, and storage nodes otherwise. Validate
		/// names element [0] in its messages, so under WaterCAD the messages name the storage node
		/// type.
		/// </summary>
		public int[] GetStorageElementTypeID()
		{
			switch( (HmiProductBeta)ApplicationModel.Description.HmiProduct )
			{
				case HmiProductBeta.Zendadex:
					return new int[]{ StandardDomainElementTypeID.SewerNode };
				case HmiProductBeta.WaterCAD:
				{
					return new int[]{ StandardDomainElementTypeID.WaterStorageNode, StandardDomainElementTypeID.WaterSinkNode };
				}
				default:
					return new int []{ StandardDomainElementTypeID.WaterStorageNode };
			}
		}

		/// <summary>
		/// Created on first read from the wizard element manager, the project's numeric
		/// presentation manager, the application model, the feature manager and the project. The
		/// same instance is returned until Dispose clears it.
		/// </summary>
		public Syrofen.Water.Forms.EditorModel.Components.LogicalControls.ControlWizardTableEditorModel ControlWizardTableModel
		{ 
			get 
			{
				if ( m_tableModelControlWizard == null)
				{
					m_tableModelControlWizard =
						new ControlWizardTableEditorModel( ControlWizardManager, AssociatedProject.NumericPresentationManager, DomainApplicationModel, FeatureManager, AssociatedProject);
				}
				return m_tableModelControlWizard; 
			}
		}

		public object OwnerWindow
		{
			get
			{
				return DomainApplicationModel.UserInterface.OwnerWindow; 
			}
		}

		/// <summary>
		/// -1 means unset. CreateControls replaces it with the number of controls that existed
		/// before the first wizard control was added; for example, 4 existing controls gives 4.
		/// </summary>
		public int StartingIndex
		{
			get
			{
				return m_intStartIndex;
			}
			set
			{
				m_intStartIndex = value;
			}
		}

		/// <summary>
		/// Returns null when every row has both a pump and a storage id, and otherwise returns the
		/// accumulated messages. An empty table returns the no-items message without checking any
		/// rows. Row numbers in messages start at 1. Only an id of exactly 0 counts as missing, so
		/// a negative id adds no message.
		/// </summary>
		public string Validate()
		{
			if( ControlWizardTableModel.Count == 0 )
				return TextManager.Current["ControlWizard_NoItemsDefined"];

			string errorMessage = string.Empty;
			for (int i = 0; i < ControlWizardManager.Count; i++)
			{
				ControlWizardElement elemControlWizard = (ControlWizardElement)ControlWizardManager.Elements()[i];
				int pumpID = elemControlWizard.PumpID;
				int storageID = elemControlWizard.StorageID;

				// Once any message exists, each later row adds a separator before its own check.
				// So if rows 1 and 3 fail and row 2 is valid, the result is the first message, two
				// newlines, then the third message.
				if (i > 0 && errorMessage != string.Empty)
				{
					errorMessage += "\n";
				}

				if (pumpID == 0 && storageID == 0)
				{
					errorMessage += TextManager.Current["ControlWizard_NoPumpNoStorageAtRow", 
						TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(GetStorageElementTypeID()[0])],
						(i + 1).ToString()];
				}
				else if (pumpID == 0 && storageID > 0)
				{
					errorMessage += TextManager.Current["ControlWizard_NoPumpAtRow", (i + 1).ToString()];
				}
				else if (pumpID > 0 && storageID == 0)
				{
					errorMessage += TextManager.Current["ControlWizard_NoStorageAtRow", 
						TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(GetStorageElementTypeID()[0])],
						(i + 1).ToString()];
				}
			}

			// Null, not an empty string, signals that no row failed.
			return (errorMessage == string.Empty)? null : errorMessage;
		}

		/// <summary>
		/// Creates 2 logical controls, each consisting of 1 condition and 1 action,
		///  based upon the data established through the input data editor.
		/// </summary>
		public void Execute(IProgressIndicator progress)
		{
			// Each row gets its own progress task of 6 steps: four here for the two conditions and
			// two actions, and two inside CreateControls, one per control.
			for (int i = 0; i < ControlWizardManager.Count; i++)
			{
				progress.AddTask(TextManager.Current["ControlWizard_ConditionActionControl"]);
				progress.IncrementTask();
				progress.BeginTask(6);

				int onConditionID = CreateCondition1((ControlWizardElement)ControlWizardManager.Elements()[i]);
				progress.IncrementStep();
				int offConditionID = CreateCondition2((ControlWizardElement)ControlWizardManager.Elements()[i]);
				progress.IncrementStep();
				int offActionID = CreateOffAction((ControlWizardElement)ControlWizardManager.Elements()[i]);
				progress.IncrementStep();
				int onActionID = CreateOnAction((ControlWizardElement)ControlWizardManager.Elements()[i]);
				progress.IncrementStep();
				// By the argument order of CreateControls, the first control pairs the On
				// condition with the action from CreateOffAction, and the second pairs the Off
				// condition with the action from CreateOnAction.
				CreateControls(onConditionID, offConditionID, offActionID, onActionID, progress);
				progress.EndTask();
			}

			// The project is marked dirty only when one is current, and the cast requires it to
			// derive from ProjectBase.
			if( DomainApplicationModel.ProjectManager.CurrentProject != null )
			{
				((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject)
					.MakeDirty();
			}

			progress.Done();
		}
		
		/// <summary>
		/// CreateCondition1 and CreateCondition2 differ only in using the row's On or Off level and
		/// operator against the same storage id.
		/// </summary>
		private int CreateCondition1(ControlWizardElement element)
		{
			return CreateCondition(
				element.StorageID, 
				element.OnRENDATIA, 
				element.OnOperator);
		}

		private int CreateCondition2(ControlWizardElement element)
		{
			return CreateCondition(
				element.StorageID, 
				element.OffRENDATIA, 
				element.OffOperator);
		}

		/// <summary>
		/// CreateOnAction passes on=false and CreateOffAction passes on=true, so CreateAction
		/// writes status 1 for the former and 0 for the latter.
		/// </summary>
		private int CreateOnAction(ControlWizardElement element)
		{
			return CreateAction(element.PumpID, false);
		}

		private int CreateOffAction(ControlWizardElement element)
		{
			return CreateAction(element.PumpID, true);
		}

		/// <summary>
		/// Creates a new condition object and returns its ID
		/// </summary>
		private int CreateCondition(int storageID, double rendatia, ComparisonOperator compareOperator)
		{
			// create the new condition
			ISupportElementManager conditionManager = DomainDataSet.SupportElementManager(StandardDomainSupportElementTypeID.Condition);
			// Adds a new condition record, whose id is embedded in its label and keys every field
			// write below.
			int conditionID = conditionManager.Add();					// create the condition
			
			IEditField labelField = conditionManager.ModelingElementField( Syrofen.Water.Forms.Library.StandardModelingElementFieldID.Label ) as IEditField;
			labelField.SetValue( conditionID, TextManager.Current["SimpleConditionLabel", conditionID.ToString()] );
			IEditField conditionTypeField = conditionManager.SupportElementField(StandardDomainSupportFields.ConditionType) as IEditField;
			conditionTypeField.SetValue( conditionID, (int)ConditionTypeEnum.SimpleConditionType);
			IEditField simpleConditionTypeField = conditionManager.SupportElementField(StandardDomainSupportFields.SimpleConditionType) as IEditField;
			simpleConditionTypeField.SetValue( conditionID, (int)SimpleConditionTypeEnum.ElementType);
			IEditField	tagField = conditionManager.SupportElementField( StandardDomainSupportFields.ElementType_Element ) as IEditField;
			tagField.SetValue( conditionID, storageID );
			// The element type is always written as WaterStorageNode, whatever types
			// GetStorageElementTypeID allowed for the pick.
			IEditField storageTypeField = conditionManager.SupportElementField( StandardDomainSupportFields.ControlConditionElementType ) as IEditField;
			storageTypeField.SetValue( conditionID, StandardDomainElementTypeID.WaterStorageNode);
			IEditField storageAttributeField = conditionManager.SupportElementField("TankAttribute") as IEditField;
			storageAttributeField.SetValue( conditionID, (int)TankAttributeEnum.TankHydraulicGradeType );
			// The working unit is set to feet before the write, so rendatia is taken as a value in
			// feet; for example, 120.0 is read as 120 ft.
			IEditField storageRENDATIAField = conditionManager.SupportElementField( StandardDomainSupportFields.ElementType_HydraulicGrade ) as IEditField;
			((IUnitizedField)storageRENDATIAField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			storageRENDATIAField.SetValue(conditionID, rendatia ); 
			IEditField opField = conditionManager.SupportElementField("CompareOperator") as IEditField;
			// Each of the six ComparisonOperator values maps to its CompareOperatorEnum
			// counterpart, and any other value leaves the operator field unwritten.
			switch (compareOperator)
			{ 
				case ComparisonOperator.EqualTo:
					opField.SetValue( conditionID, (int)CompareOperatorEnum.EqualsType);
					break;
				case ComparisonOperator.GreaterThan:
					opField.SetValue( conditionID, (int)CompareOperatorEnum.GreaterThanType);
					break;
				case ComparisonOperator.GreaterThanOrEqualTo:
					opField.SetValue( conditionID, (int)CompareOperatorEnum.GreaterThanEqualType);
					break;
				case ComparisonOperator.LessThan:
					opField.SetValue( conditionID, (int)CompareOperatorEnum.LessThanType);
					break;
				case ComparisonOperator.LessThanOrEqualTo:
					opField.SetValue( conditionID, (int)CompareOperatorEnum.LessThanEqualType);
					break;
				case ComparisonOperator.NotEqualTo:
					opField.SetValue( conditionID, (int)CompareOperatorEnum.NotEqualType);
					break;
			}
			return conditionID;
		}

		/// <summary>
		/// Creates a new action object and returns its ID.
		/// </summary>
		private int CreateAction(int pumpID, bool on)
		{
			// Adds a new action record aimed at pump pumpID and sets it up as a simple pump-status
			// action whose label embeds the new id.
			ISupportElementManager actionManager = DomainDataSet.SupportElementManager(StandardDomainSupportElementTypeID.Action);
			int actionID = actionManager.Add();
 
			IEditField labelField = actionManager.ModelingElementField( Syrofen.Water.Forms.Library.StandardModelingElementFieldID.Label ) as IEditField;
			labelField.SetValue( actionID, TextManager.Current["SimpleActionLabel", actionID.ToString()] );
			IEditField actionTypeField = actionManager.SupportElementField(StandardDomainSupportFields.ControlActionType) as IEditField;
			actionTypeField.SetValue( actionID, (int)ControlActionTypeEnum.SimpleActionType);
			IEditField tagField = actionManager.SupportElementField(StandardDomainSupportFields.SimpleActionType_Element) as IEditField;
			tagField.SetValue( actionID, pumpID );
			IEditField pumpTypeField = actionManager.SupportElementField(StandardDomainSupportFields.ElementType) as IEditField;
			pumpTypeField.SetValue( actionID, StandardDomainElementTypeID.WaterPump ); 
			IEditField pumpAttributeField = actionManager.SupportElementField("PumpAttribute") as IEditField;
			pumpAttributeField.SetValue( actionID, (int)PumpAttributeEnum.ActionPumpStatusType ); 
			IEditField newStatusField = actionManager.SupportElementField("ActionPumpStatus") as IEditField;
			
			if (on)
			{
				newStatusField.SetValue( actionID, 0 ); 
			}
			else
			{
				newStatusField.SetValue( actionID, 1 );
			}

			return actionID;
		}

		/// <summary>
		/// Creates a new control with the specified condition and action ID's.
		/// </summary>
		private void CreateControls(int condition1ID, int condition2ID, int onActionID, int offActionID, IProgressIndicator progress)
		{
			// Adds two simple controls, the first linking condition1ID with onActionID and the
			// second linking condition2ID with offActionID, then announces both in one
			// modification event.
			HmIDCollection idSet = new HmIDCollection();
			HmIDCollection designStormIDs = new HmIDCollection();
			ISupportElementManager designStormManager = DomainDataSet.SupportElementManager(StandardDomainSupportElementTypeID.Control);
			// StartingIndex is set only while it is still -1, so across an Execute run it keeps
			// the control count seen before the first row's controls were added.
			if( StartingIndex == -1 )
			{
				StartingIndex = designStormManager.Count;
			}
			int designStormID = designStormManager.Add();
			designStormIDs.Add(designStormID);
			IEditField controlTypeField = designStormManager.SupportElementField("ControlType") as IEditField;
			controlTypeField.SetValue( designStormID, (int)ControlTypeEnum.SimpleType );
			IEditField nameField = designStormManager.ModelingElementField( Syrofen.Water.Forms.Library.StandardModelingElementFieldID.Label ) as IEditField;
			nameField.SetValue( designStormID, TextManager.Current["LogicalControlLabel", designStormID.ToString()] ); 
			IEditField conditionIDField = designStormManager.SupportElementField("IdahoControl_ControlCondition") as IEditField;
			conditionIDField.SetValue( designStormID, condition1ID ); 
			IEditField actionIDField = designStormManager.SupportElementField("IdahoControl_ControlAction") as IEditField;
			actionIDField.SetValue( designStormID, onActionID ); 

			progress.IncrementStep();

			// The field objects fetched for the first control are reused for the second, since
			// both controls belong to the same manager.
			designStormID = designStormManager.Add();
			designStormIDs.Add(designStormID);
			controlTypeField.SetValue( designStormID, (int)ControlTypeEnum.SimpleType );
			nameField.SetValue( designStormID, TextManager.Current["LogicalControlLabel", designStormID.ToString()] );
			conditionIDField.SetValue( designStormID, condition2ID ); 
			actionIDField.SetValue( designStormID, offActionID ); 

			// idSet lists the ids of the type, condition and action fields written for both
			// controls, and the label field is not included.
			idSet.Add(controlTypeField.Id);
			idSet.Add(conditionIDField.Id);
			idSet.Add(actionIDField.Id);

			IMappingApplicationModel mappingModel = DomainApplicationModel as IMappingApplicationModel;

			// The notification runs between BeginUpdateFeatures and EndUpdateFeatures on the
			// current project. EndUpdateFeatures sits in finally, so it runs even if the
			// notification throws.
			mappingModel.FeatureManager.BeginUpdateFeatures( DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject );

			try
			{
				DomainApplicationModel.SupportElementEventChannel.NotifyElementsModified(
					StandardDomainSupportElementTypeID.Control, designStormIDs, 
					idSet,
					DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject );
			}
			finally
			{
				mappingModel.FeatureManager.EndUpdateFeatures( DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject, true );
			}

			progress.IncrementStep();
		}

		/// <summary>
		/// Created on first use with the product id and kept for the model's lifetime. Validate and
		/// Execute read rows from it, and the table model is built on it.
		/// </summary>
		private ControlWizardElementManager ControlWizardManager 
		{
			get 
			{
				if ( m_managerControlWizard == null )
				{
					m_managerControlWizard =
						new ControlWizardElementManager( (HmiProductBeta)DomainApplicationModel.Description.HmiProduct );
				}
				return m_managerControlWizard;
			}
		}

		public event EventHandler SelectionEnded;

		private IFeatureManager FeatureManager
		{
			get
			{
				return m_featureManager;
			}
		}

		private string SingleSelectFieldName
		{
			get
			{
				return m_stringSingleSelectFieldName;
			}
			set
			{
				m_stringSingleSelectFieldName = value;
			}
		}

		private SelectionSinglePick SinglePick
		{
			get
			{
				return m_selectionSinglePick;
			}
			set
			{
				m_selectionSinglePick = value;
			}
		}

		private SelectFromDrawingAssistanceForm SelectFromDrawingForm
		{
			get
			{
				return m_formSelectFromDrawing;
			}
			set
			{
				m_formSelectFromDrawing = value;
			}
		}

		private IDomainDataSet DomainDataSet { get { return AssociatedProject.DomainDataSet; } }
		private IDomainProject AssociatedProject { get { return m_associatedProject; } }

		/// <summary>
		/// Detaches from the finished pick, clears it, announces ExitSnapPick and re-raises the end
		/// as this model's SelectionEnded.
		/// </summary>
		void SinglePick_SelectionEnded(object sender, SelectionEndedEventArgs e)
		{
			SinglePick.SelectionEnded -= new SelectionEndedEventHandler(SinglePick_SelectionEnded);
			SinglePick = null;
			DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ExitSnapPick);
			OnSelectionEnded();
		}

		void OnSelectionEnded()
		{
			if (SelectionEnded != null)
			{
				SelectionEnded(this, EventArgs.Empty);
			}
		}

		private ControlWizardTableEditorModel			m_tableModelControlWizard;
		private ControlWizardElementManager m_managerControlWizard;
		private IFeatureManager								m_featureManager;
		private IDomainProject								m_associatedProject;
		private string                                      m_stringSingleSelectFieldName;
		private SelectionSinglePick							m_selectionSinglePick;
		private SelectFromDrawingAssistanceForm				m_formSelectFromDrawing;
		private int											m_intStartIndex = -1;
	}
}
