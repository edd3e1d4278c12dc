/*
 * Shows one table row per unit sanitary load element. Each row pairs a read-only unit load column
 * with a pick-only pattern reference column. Users cannot add or remove rows through the table.
 * Populate instead rebuilds or reconciles the rows against the ids returned by the static
 * UnitSanitaryLoadManager, so that manager must be assigned before Populate is called.
 * ParentFormUIModel must be assigned before a pattern edit runs. The three static managers are
 * shared by every instance of this model.
 */
using System.Collections;
using System.Data;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using TextManager = Syrofen.Support.Support.TextManager;

namespace Syrofen.StormSewer.EditorModel.Collections
{
	public class PatternSetupCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		public PatternSetupCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs e)
			: base(aicflm, stringName, anpm, e)
		{
		}
		public void Populate(bool isNew)
		{
			PopulateImpl(isNew);
		}
		static ISupportElementManager m_managerPattern = null;
		public static ISupportElementManager PatternManager
		{
			set{m_managerPattern = value;}
			get{return m_managerPattern;}
		}

		/// <summary>
		/// Static, so every instance reads the same manager; PopulateImpl takes its load ids from
		/// it and throws if it is still null.
		/// </summary>
		static ISupportElementManager m_managerUnitSanitaryLoad = null;
		public static ISupportElementManager UnitSanitaryLoadManager
		{
			set { m_managerUnitSanitaryLoad = value; }
			get { return m_managerUnitSanitaryLoad; }
		}

		static IParentFormUIModel m_parentFormUIModel = null;
		public static IParentFormUIModel ParentFormUIModel
		{
			set{m_parentFormUIModel = value;}
			get{return m_parentFormUIModel;}
		}
		public override bool AllowNew
		{
			get
			{
				return false;
			}
		}

		public override bool AllowEdit
		{
			get
			{
				return true;
			}
		}


		public override bool AllowRemove
		{
			get
			{
				return false;
			}           
		}

		protected override void InitializeFieldDefinitions()
		{
			// The unit load column identifies the load each row belongs to; it is made read-only
			// and its set-values support is switched off, since Populate alone decides which loads
			// have rows.
			IEditField workingField = (IEditField)CollectionFieldListManager.Field("PatternSetupCollection_SetupUnitLoad");
			FieldDefinitions.Add(GenericFieldDefinitionFactory.NewDomainFieldDefinition(this, NumericPresentationManager, (CollectionArguments.ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject, workingField as IDomainField, new CommandItemCollection()));
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);


			CollectionReferenceField workingCollectionReferenceField = new CollectionReferenceField(CollectionFieldListManager.Field("PatternSetupCollection_SetupPattern") as IEditField);
			IReferenceField workingReferenceField = workingCollectionReferenceField;
			IElementType elementType = ((IDomainField)workingCollectionReferenceField).FieldType.GetReferenceElementType();
			// The ElementId delegate is evaluated only when a command runs, so the commands act on
			// whichever row is current at that moment rather than the row current during setup.
			CommandItemCollection editCommands = GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(workingCollectionReferenceField, CollectionArguments.ApplicationModel, delegate() { return ElementId; }, this);
			IFieldDefinition fd = new ChoiceDomainFieldDefinition(this, workingCollectionReferenceField, workingCollectionReferenceField.Name, workingCollectionReferenceField.DefaultValue);
			((ChoiceDomainFieldDefinition)fd).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)fd).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)fd).PickOnly = true;
			((ChoiceDomainFieldDefinition)fd).ChoicesDelegate = delegate(IFieldDefinition fieldDefinition, int id)
			{
				// Choices are recomputed on every call from the current project: pattern ids whose
				// PatternCategory equals 0 are selected and wrapped together with one extra entry
				// labelled by the "fixed" text and holding 0, and the id collection is disposed
				// once the wrapper has been built.
				IDomainProject domainProject = (CollectionArguments.ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject as IDomainProject;
				IDomainDataSet domainDataSet = domainProject.DomainDataSet;
				ISupportElementManager sem = domainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);
				
				IField workingSupportField = sem.SupportElementField("PatternCategory");
				FilterContextCollection fcc = new FilterContextCollection();
				FilterContext fc = new FilterContext(workingSupportField, ComparisonOperator.EqualTo, 0);
				fcc.Add(fc);
				HmIDCollection choiceids = (HmIDCollection)sem.SelectElementIDs(new SortContextCollection(), fcc);
				ModelingElementManagerWrapper emm = new ModelingElementManagerWrapper(choiceids, sem, true, new DictionaryEntryEx(TextManager.Current["fixed"], 0, DictionaryEntryExStringType.DisplayString), domainProject.Options.ElementIdentifierFormat);
				DisposeLibrary.SafeDispose<HmIDCollection>(ref choiceids);
				return emm.AvailableChoices(fd , id);
			};
			foreach (ICommandItem command in editCommands)
			{
				fd.ExtraEditCommands.Add(command);
			}


			FieldDefinitions.Add(fd);
		}
		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PatternSetupCollection_SetupUnitLoad"), 25));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PatternSetupCollection_SetupPattern"), 25));
		}
		private void PopulateImpl(bool isNew)
		{
			
			// Load ids that the rows must match; every branch below compares against this list.
			HmIDCollection usetIdCollection = UnitSanitaryLoadManager.ElementIDs();

			// An empty table or an explicit new request rebuilds everything: all existing rows are
			// removed (for three rows, indices 0, 1 and 2), then one row per load id is added with
			// values id, 0, null and null.
			if (Count == 0 || isNew)
			{
				if (Count > 0)
				{
					IList removalList = new ArrayList();
					for (int removeCount = 0; removeCount < Count; removeCount++)
					{
						removalList.Add(removeCount);
					}
					RemoveIndices(removalList);
				}
				
				BeginBatchEdit();
				foreach (int id in usetIdCollection)
				{
					BatchAddNew(new object[] { id, 0, null, null });
				}                   
				EndBatchEdit();
				return;
			}
		
			// Otherwise the rows are reconciled. usetIdList maps each row index to the unit load
			// id stored in that row, and it is read before any row is added.
			IField usetIdField = CollectionFieldListManager.Field("PatternSetupCollection_SetupUnitLoad");
			IList removeList = new ArrayList(Count);
			IDictionary usetIdList = usetIdField.GetValues();
			bool exist = false;
			BeginBatchEdit();
			// A load id gets a new row only when no existing row holds it, and exist is reset for
			// the next id. Example: loads 5 and 7 against rows holding 5 and 9 add a row for 7.
			foreach (int addId in usetIdCollection)
			{
				for (int i = 0; i < Count; i++)
				{
					if (usetIdList.Contains(i))
					{
						object o = usetIdList[i];
						if (o is int)
						{
							int ele = (int)usetIdList[i];
							if (ele == addId)
							{
								exist = true;
								break;
							}
						}
					}
				}
				
				if (!exist)
				{
					BatchAddNew(new object[] { addId, null });
				}
				exist = false;
			}
			

			EndBatchEdit();

			// A row is removed when its value is not an int or its id is no longer among the load
			// ids; in the example the row holding 9 goes. Rows added above are absent from the
			// earlier snapshot, so this loop never removes them.
			for (int i = 0; i < Count; i++)
			{
				if (usetIdList.Contains(i))
				{
					object o = usetIdList[i];
					if (o is int)
					{
						int ele = (int)usetIdList[i];
						if (usetIdCollection.IndexOf(ele) == -1)
						{
							removeList.Add(i);
						}
					}
					else
					{
						removeList.Add(i);
					}
				}
			}
			if (removeList.Count>0)
			{
				RemoveIndices(removeList);	
		   }
		}

		/// <summary>
		/// Commits pending edits first so that the pattern read at the current Position is the
		/// stored value. It then asks the parent form to run the EditPattern command on that
		/// pattern.
		/// </summary>
		private void EditPatterns()
		{
			Commit();

			IPositioningFieldDefinition patternFd = (IPositioningFieldDefinition)FieldDefinitionNamed("PatternSetupCollection_SetupPattern");
			
			ParentFormUIModel.ExecuteCommand(Syrofen.Framework.Application.CommandType.EditPattern, patternFd.GetValueAt(Position));
		}

	}
}
