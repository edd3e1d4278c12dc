using System;
using System.Collections;
using System.Globalization;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// Single-row editor model behind a global edit: one operation and one new value applied to
	/// every element in SelectedIDs; rows cannot be added or removed.
	/// </summary>
	public class GlobalEditEditorModel : ElementEditorModelBase, ICommitModel, IEditorModel
	{
	
		#region Methods & Constructors

		public int AddNew()
		{
			throw new NotSupportedException();
		}
		
		public bool AllowRemove { get { return false; } }
		public bool AllowEdit { get { return true; } }
		public bool AllowNew { get { return false; } }

		public int Count { get { return 1; } }

		public void RemoveIndices(IList indices)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Without an undo manager the values are applied directly with no undo record; the return
		/// is always 1, the single row.
		/// </summary>
		public int Commit()
		{
			if (UndoManager != null)
			{
				CommitUndoableGlobalEdit();
			}
			else
			{
				DomainFieldDefinition.SetValues(SetValuesOperation, NewValue);
			}

			return 1;
		}


		/// <summary>
		/// This method is for the undoable case.  The underlying action will call SetValues going forward and reverse, but ONLY if
		/// the value has actually changed. Also, even though the calculation engine is not erroring out on alteration, it still has a hard time
		/// putting the proper inpaths back as we go backwards through the engine... thus there are cases where the CE forgets to reset
		/// some outpaths - so we lose too.  So to get a clean solution we also store an explicit copy of the proper inpaths as well whenever
		/// they change.
		/// </summary>
		private void CommitUndoableGlobalEdit()
		{
			UndoableGlobalEditAction loGlobalAction = new UndoableGlobalEditAction(TargetEditorModel, DomainFieldDefinition, SetValuesOperation, NewValue, DomainElementEventChannel, Project, SelectedIDs);

			// Data Inheritance changes are not undoable.  The undoable solution is to store the previous inpaths, etc which means
			// we would have to reliably store the entire collection - but the method for setting the inpath property for the entire
			// collection is not reliable because it has do deal with composite inpaths.
			// To allow this to work without storing that entire Inheritance Collection with full fidelity (type, inpath, name) we
			// must let the data inheritance change persist - even if that means that no undo information can be kept.
			if (DomainFieldDefinition is Syrofen.Framework.EditorModel.DataInheritanceFieldDefinition)
			{
				// Data inheritance edits only run after the user accepts the not-undoable warning;
				// declining applies nothing.
				if (MessageQuestionHandler.ShowQuestion(TextManager.Current["confirmOperationNotUndoable"], TextManager.Current["globalEdit"], false) == MessageHandlerResult.Yes)
				{
					loGlobalAction.DoAction(UndoManager);
					// The whole undo history is cleared after this edit, so earlier actions can no
					// longer be undone past a change that was not recorded.
					Project.UndoManager.Reset();
				}
			}
			else
			{
				loGlobalAction.DoAction(UndoManager);
			}
		}





		#endregion Methods & Constructors

		#region IEditableObject Members

		/// <summary>
		/// Always reports dirty so a commit is never skipped for lack of changes.
		/// </summary>
		public bool IsDirty {get { return true;}}

		public void BeginEdit()
		{
			// do nothing 
		}

		public void EndEdit()
		{
			// do nothing
		}

		public void CancelEdit()
		{
			// do nothing
		}

		#endregion IEditableObject Members

		#region Properties



		private int position;

		public override int Position
		{
			get { return position; }
			set { position = value; }
		}

		string m_sqlWhereClause;
		public string SqlWhereClause
		{
			get{ return m_sqlWhereClause; }
			set{ m_sqlWhereClause = value; }
		}

		HmIDCollection m_selectedIDs;
		public HmIDCollection SelectedIDs
		{
			get{ return m_selectedIDs; }
			set{ m_selectedIDs = value; }
		}

		SetValuesOperation setValuesOperation = SetValuesOperation.Set;
		public SetValuesOperation SetValuesOperation
		{
			get
			{
				return setValuesOperation;
			}
			set
			{
				setValuesOperation = value;
			}
		}
		private object newValue;
		public object NewValue
		{
			get
			{
				// Lazily seeds a default of the domain field's data type; e.g. Double gives 0.0,
				// Choice gives 0. Unlisted types stay null and are re-evaluated on each read.
				if (newValue == null)
				{
					switch (DomainFieldDefinition.FieldDataType)
					{
						case FieldDataType.Real:
							newValue = 0.0;
							break;
						case FieldDataType.Text:
						case FieldDataType.LongText:
							newValue = String.Empty;
							break;
						case FieldDataType.Boolean:
							newValue = false;
							break;
						case FieldDataType.DBNull:
							newValue = DBNull.Value;
							break;
						case FieldDataType.Integer:
						case FieldDataType.Enumerated:
							newValue = 0;
							break;
						case FieldDataType.DateTime:
							newValue = DateTime.Now;
							break;
						default:
							newValue = null;
							break;
					}
				}
				return newValue;
			}
			set
			{
				object loValue = value;
				if (value is string)
				{
					bool lbStringParsingFailed;
					// The current value is passed as the fallback for parsing, and parse failure
					// does not reject the input; Validate in the new value field definition is
					// where failures are reported.
					loValue = TypeLibrary.DeserializeFromString(DomainFieldDefinition.FieldDataType, (string)value, newValue, CultureInfo.CurrentCulture, out lbStringParsingFailed);
					
					if (lbStringParsingFailed)
					{
						string lsErrorType = TextManager.Current["hfag.error." + DomainFieldDefinition.FieldDataType.ToString()];
					}
				}
				newValue = loValue;
			}
		}
		#endregion Properties
		
		#region Constructors

		public GlobalEditEditorModel(NumericPresentationManager anpm, IDomainFieldDefinition domainFieldDefinition, IDomainElementEditorModel targetEditorModel, IUndoableActionManager undoManager, DomainElementEventChannel domainEventChannel, IDomainProject project) : base("GlobalEditEditorModel", anpm)
		{
			this.domainFieldDefinition = domainFieldDefinition;
			this.targetEditorModel = targetEditorModel;
			this.undoManager = undoManager;			
			this.domainEventChannel = domainEventChannel;
			this.project = project;
			// The domain field definition must be assigned before this call, since the field
			// definitions chosen depend on its data type.
			InitializeFieldDefinitions();
		}

		#endregion Constructors

		#region Methods

		protected override void InitializeFieldDefinitions()
		{
			// Position 0 is the operation field; the new value field follows it.
			FieldDefinitions.Add(new GlobalEditOperationFieldDefinition(this));

			switch (DomainFieldDefinition.FieldDataType)
			{
				case FieldDataType.DateTime:
					FieldDefinitions.Add(new GlobalEditNewValueDateTimeFieldDefinition(this));
					break;
				// DBNull and Choice types, and any domain field that itself offers choices, get a
				// choice-backed new value field so the editor picks from the domain's list.
				case FieldDataType.DBNull:
				case FieldDataType.Enumerated:
					FieldDefinitions.Add(new GlobalEditNewValueChoiceFieldDefinition(this));
					break;
				default:
					if (DomainFieldDefinition is IChoiceFieldDefinition)
					{
						FieldDefinitions.Add(new GlobalEditNewValueChoiceFieldDefinition(this));
					}
					else
					{
						FieldDefinitions.Add(new GlobalEditNewValueFieldDefinition(this));
					}
					break;
			}
			
		}
		
		#endregion Methods
		
		#region Overriden implementation

		protected override bool IsEditStatusModified()
		{
			return false;
		}

		#endregion Overriden implementation
		
		#region  Framework Label Lookup

		protected override string LabelKey { get { return string.Empty; } }
        public IMessageQuestionHandler MessageQuestionHandler
        {
            get { return m_messageQuestionHandler; }
            set { m_messageQuestionHandler = value; }
        }
        IMessageQuestionHandler m_messageQuestionHandler;

		#endregion Framework Label Lookup
	
		#region Private


		internal IDomainFieldDefinition DomainFieldDefinition
		{
			get{ return domainFieldDefinition; }
		}
		private IDomainFieldDefinition domainFieldDefinition;
		
		private IDomainElementEditorModel TargetEditorModel
		{
			get{ return targetEditorModel; }
		}
		private IDomainElementEditorModel targetEditorModel;
		
		private IUndoableActionManager UndoManager
		{
			get{ return undoManager; }
		}
		private IUndoableActionManager undoManager;

		private DomainElementEventChannel DomainElementEventChannel
		{
			get{ return domainEventChannel; }
		}
		private DomainElementEventChannel domainEventChannel;

		private IDomainProject Project
		{
			get{ return project; }
		}
	
		private IDomainProject project;
	

		#endregion Private
	}
}
