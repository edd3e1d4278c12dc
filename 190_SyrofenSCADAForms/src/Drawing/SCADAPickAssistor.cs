/*
 * Runs single and multiple element picks in the drawing and writes the results into rows of a
 * domain element editor model. A single pick sets the published attribute type on the row at
 * Position, adding a row first when Position is negative. A multiple pick adds one row per
 * selected element, holding its target element id and the first published attribute for its
 * element type, then commits once. Both methods enable the owner window and announce
 * StartDrawingSelection before the pick starts; when it ends they refocus the dialog, announce
 * ProjectDataChanged and disable the owner window again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Mapping;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.SCADA.Domain.OPC;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;

namespace Syrofen.SCADA.Forms.Drawing
{
	public class SCADAPickAssistor
	{
		#region Constructors

		/// <summary>
		/// Position is the editor-model row that a single pick writes to; a negative value means a
		/// row is added on the first successful pick.
		/// </summary>
		public SCADAPickAssistor(IFeatureManager featureManager,
			IDomainProject project,
			IDomainDataSet domainDataSet,
			IDomainElementEditorModel editorModel,
			string fieldName,
			int[] validElementTypeIDs,
			bool useFind,
			object ownerWindow,
			bool isAutoCADObserving,
			int position,
			ApplicationEventChannel applicationEventChannel)
		{
			this.Project = project;
			this.FeatureManager = featureManager;
			this.DomainDataSet = domainDataSet;
			this.ElementEditorModel = editorModel;
			this.FieldName = fieldName;
			this.ValidElementTypeIDs = validElementTypeIDs;
			this.UseFind = useFind;
			this.OwnerWindow = ownerWindow;
			this.IsAutoCADObserving = isAutoCADObserving;
			this.Position = position;
			this.ApplicationEventChannel = applicationEventChannel;
		}
		#endregion Constructors

		#region Public Methods

		#region Single Pick Methods

		public void DoSinglePick(object dialog)
		{
			//Create a single pick
			SelectionSinglePick singlePick = new SelectionSinglePick(DomainDataSet, ElementEditorModel,
				FieldName, ValidElementTypeIDs);

			SelectFromDrawingAssistanceForm selectFromDrawingAssistanceForm = new
				SelectFromDrawingAssistanceForm(singlePick, FeatureManager);
			if (UseFind)
			{
				selectFromDrawingAssistanceForm.UseFind(ValidElementTypeIDs);
			}
			selectFromDrawingAssistanceForm.Show();

			// The handler is attached before FeatureManager.DoSinglePick starts the pick, and each
			// call attaches to its own new pick object.
			singlePick.SelectionEnded += delegate(object sender, SelectionEndedEventArgs e)
			{
				// An id of 0 or less means nothing usable was picked. The row is then left alone,
				// but the dialog is still refocused and the events are still raised.
				if (e.Id > 0)
				{
                    if (Position < 0)
                    {
                        // This is a new one... Add a new item to the collection and set the value.
                        //
                        Position = ElementEditorModel.AddNew();
                    }

					// Attempt to set the typeID.
					int typeID = DomainDataSet.DomainElementTypeID(e.Id);
					IPositioningFieldDefinition publishedAttributeFieldDefinition = ElementEditorModel.FieldDefinitionNamed(
						"PublishedAttributeType") as IPositioningFieldDefinition;

					// An element type with no published attributes gives -1, and the row's
					// attribute is then left unchanged.
					int attributeType = GetFirstAttributeForId(e.Id);
					if (attributeType > -1)
					{
						publishedAttributeFieldDefinition.SetValueAt(Position, attributeType);
					}
				}

				//Bring dialog to the front after pick
				FormLibrary.BringToFrontAndFocus(dialog);
				// Outside subscribers hear about the end only after the dialog has been brought
				// back to the front.
				if (SelectionEnded != null)
				{
					SelectionEnded(sender, e);
				}

				ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ProjectDataChanged);

                FormLibrary.DisableOwnerWindow(OwnerWindow);
			};

			// The owner window stays enabled for the length of the pick, and the handler disables
			// it again.
			FormLibrary.EnableOwnerWindow(OwnerWindow);
			//Notify that we are about to do a single pick
			ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.StartDrawingSelection);

			FeatureManager.DoSinglePick(singlePick, false, TextManager.Current["SinglePickSelectionLabel"]);

		}

		#endregion Single Pick Methods

		#region Multiple Pick Methods

		public void DoMultiplePick(object dialog)
		{
			//Setup the GIS to ingore the current selection set to eliminate problems in our user selection.
			FeatureManager.SelectElements(Project, new SelectionSetItemCollection(), true);

			//Create a multiple pick
			
            IMultipleSelectEx multipleSelect = 
				new StandardMultiSelectEx(DomainDataSet, new HmIDCollection(), new HmIDCollection(ValidElementTypeIDs));
			
            MultiPickAssistWithQueriesFormModel model = 
				new MultiPickAssistWithQueriesFormModel(FeatureManager, multipleSelect, new HmIDCollection(ValidElementTypeIDs));

			MultiPickAssistWithQueriesForm form = new MultiPickAssistWithQueriesForm(model);
			form.Show(OwnerWindow as System.Windows.Forms.IWin32Window);

			multipleSelect.SelectionEnded += delegate(object sender, MultiSelectExSelectionEndedEventArgs e)
			{
				// The try/finally ensures BatchAddEnded, the end of the animation and the cleared
				// selection all happen even when adding a row or Commit throws.
				AnimationFormManager.Current.StartAnimation(TextManager.Current["OPCPublishingAddingSelectedElements"], OwnerWindow);
				if (BatchAddStarted != null)
				{
					BatchAddStarted(this, EventArgs.Empty);
				}

				try
				{
					//Only set the element if it is appropriate to do so.  
					//If anything was selected do the following.
					if (e.Ids != null)
					{
						// A null or empty selection adds no rows and skips Commit, but the
						// refocus, the notification and the form close below still run.
						if (e.Ids.Count > 0)
						{
							for (int i = 0; i < e.Ids.Count; ++i)
							{
								AddElement(e.Ids[i].ElementTypeId, e.Ids[i].Ids);
							}
							// Commit runs once for the whole batch, after every row is filled.
							ElementEditorModel.Commit();
						}
					}
				}
				finally
				{
					if (BatchAddEnded != null)
					{
						BatchAddEnded(this, EventArgs.Empty);
					}
                    AnimationFormManager.Current.StopAnimation();

                    // Deselect all of the features that are selected.
                    // Otherwise an in-place edit window may open when the feature is selected.
                    FeatureManager.SelectElements(Project, new SelectionSetItemCollection(), true);
				}

				//Bring dialog to the front after pick
                //
                FormLibrary.BringToFrontAndFocus(dialog);

				ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ProjectDataChanged);

                FormLibrary.DisableOwnerWindow(OwnerWindow);

				//Get rid of the multiple pick form if it is still open.
				if (form != null && !form.IsDisposed)
				{
					// The form is closed only if the user has not already closed it.
					form.Close();
				}
			};

			FormLibrary.EnableOwnerWindow(OwnerWindow);
			ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.StartDrawingSelection);

			FeatureManager.DoMultipleSelect(
				multipleSelect, 
				false, 
				TextManager.Current["OPCPublishingSelectElements"]);

		}

		#endregion Multiple Pick Methods

		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// The attribute type is looked up once per element type and written to every new row,
		/// including -1 when that type has none. If either definition is not an
		/// IPositioningFieldDefinition, the as-cast yields null and the first SetValueAt throws.
		/// </summary>
		private void AddElement(int elementTypeID, HmIDCollection ids)
		{
			string standardDomainElementTypeName = StandardDomainElementTypeName.GetStandardDomainElementTypeName(elementTypeID);
			int attributeType = GetFirstAttributeForElementType(standardDomainElementTypeName);

			IPositioningFieldDefinition resultElementIDFieldDefinition = ElementEditorModel.FieldDefinitionNamed(
						"OPCPublishingResult_TargetElementID") as IPositioningFieldDefinition;
			IPositioningFieldDefinition publishedAttributeFieldDefinition = ElementEditorModel.FieldDefinitionNamed(
						"PublishedAttributeType") as IPositioningFieldDefinition;

			for (int i = 0; i < ids.Count; ++i)
			{
				int newItem = ElementEditorModel.AddNew();
				resultElementIDFieldDefinition.SetValueAt(newItem, ids[i]);
				publishedAttributeFieldDefinition.SetValueAt(newItem, attributeType);
			}
		}

		/// <summary>
		/// An id of 0 or less, or one missing from the data set, is passed on as an empty type
		/// name.
		/// </summary>
		private int GetFirstAttributeForId(int elementID)
		{
			string standardDomainElementTypeName = String.Empty;
			if (elementID > 0 && DomainDataSet.Exists(elementID))
			{
				standardDomainElementTypeName = StandardDomainElementTypeName.GetStandardDomainElementTypeName(
					DomainDataSet.DomainElementTypeID(elementID));
			}
			return GetFirstAttributeForElementType(standardDomainElementTypeName);
		}

		/// <summary>
		/// Reads the enumerated PublishedAttributeType field of OPCPublishingResult and takes the
		/// attributes listed for the type name. Returns the first entry's value as an int, or -1
		/// when the list is empty.
		/// </summary>
		private int GetFirstAttributeForElementType(string domainElementTypeName)
		{
			IEnumeratedField publishedAttributeField = DomainDataSet.FieldManager.SupportElementField(
						"PublishedAttributeType",
						"OPCPublishingResult") as IEnumeratedField;
			IList attributesFor = OPCPublishingLibrary.GetAttributesFor(publishedAttributeField, domainElementTypeName);
			if (attributesFor.Count > 0)
			{
				return (int)((DictionaryEntryEx)attributesFor[0]).Value;
			}
			return -1;
		}

		#endregion

		#region Private Properties

		private IFeatureManager FeatureManager { get; set; }
		private ISinglePick SinglePick { get; set; }
		private IDomainProject Project { get; set; }
		private IDomainDataSet DomainDataSet { get; set; }
		private IDomainElementEditorModel ElementEditorModel { get; set; }
		private string FieldName { get; set; }
		private int[] ValidElementTypeIDs { get; set; }
		private bool UseFind { get; set; }
		private object OwnerWindow { get; set; }
		private bool IsAutoCADObserving { get; set; }
		private SelectFromDrawingAssistanceForm SelectFromDrawingAssistanceForm { get; set; }
		/// <summary>
		/// The single-pick handler changes this when it adds a row, so later single picks reuse
		/// that row.
		/// </summary>
		private int Position { get; set; }
		private ApplicationEventChannel ApplicationEventChannel { get; set; }

		#endregion Private Properties

		#region Events

		/// <summary>
		/// Raised after each single pick, whether or not an element was chosen.
		/// </summary>
		public event SelectionEndedEventHandler SelectionEnded;
		/// <summary>
		/// BatchAddStarted and BatchAddEnded bracket the row additions of a multiple pick; the end
		/// event fires even when adding fails.
		/// </summary>
		public event EventHandler BatchAddStarted;
		public event EventHandler BatchAddEnded;

		#endregion Events
	}
}
