/*
 * Read-only checkbox tree of scenarios. Nodes carry only a scenario ID, and labels, children,
 * icons and paths are looked up in the data set's ScenarioManager when needed. The only state is
 * the list of checked IDs: the constructor or SetCheckedScenarios seeds it, SetCheckedBasic
 * changes it, and GetCheckedScenarios reads it back. Adding, removing, dropping, label editing and
 * committing are all disabled, and expansion is neither stored nor changed.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Mapping.Adapting
{
	/// <summary>
	/// Summary description for PostCalculationProcessorScenarioTreeEditorModel.
	/// </summary>
	public class PostCalculationProcessorScenarioTreeEditorModel : TreeEditorModelBase
	{
		/// <summary>
		/// Stores the data set and builds its own list of checked IDs from the collection passed
		/// in; a null selectedScenarios throws a NullReferenceException when ToArray is called on
		/// it.
		/// </summary>
		public PostCalculationProcessorScenarioTreeEditorModel( IDomainDataSet domainDataSet, HmIDCollection selectedScenarios )
			: base( null )
		{
			this.DomainDataSet = domainDataSet;
			this.CheckedScenarioIDs = new List<int>( selectedScenarios.ToArray() );
		}

		/// <summary>
		/// Walks every scenario in ScenarioManager order and keeps those whose ID is checked.
		/// Checked IDs that no longer match a scenario are therefore dropped, and the result
		/// follows manager order, not the order in which scenarios were checked.
		/// </summary>
		public HmIDCollection GetCheckedScenarios()
		{
			ModelingElementCollection scenarios = this.DomainDataSet.ScenarioManager.Elements();

			HmIDCollection ids = new HmIDCollection();

			for( int i = 0; i < scenarios.Count; i++ )
			{
				if( this.CheckedScenarioIDs.Contains( scenarios[i].Id ) )
				{
					ids.Add( scenarios[i].Id );
				}
			}

			return ids;
		}

		public void SetCheckedScenarios( HmIDCollection ids )
		{
			// Replaces the whole checked set without checking that the IDs exist.
			this.CheckedScenarioIDs = new List<int>( ids.ToArray() );
		}

		#region ITreeEditorModel Implementation

		public override bool AllowNew( ITreeNodeModel aparentNodeModelOrNull )
		{
			return false;
		}

		public override ICommandItem CommandItemForAdd( ITreeNodeModel aparentNodeModelOrNull )
		{
			return null;
		}

		public override bool AllowDrop( ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel )
		{
			return false;
		}

		public override bool AllowEdit( ITreeNodeModel anodeModel )
		{
			return false;
		}

		public override bool AllowLabelEdit( ITreeNodeModel anodeModel )
		{
			return false;
		}

		public override bool AllowRemove( ITreeNodeModel anodeModel )
		{
			return false;
		}

		public override int Commit()
		{
			return 0;
		}

		public override bool GetChecked( ITreeNodeModel anodeModel )
		{
			// The node's Identifier must be a boxed int scenario ID; any other type throws
			// InvalidCastException.
			int datasetid = (int)anodeModel.Identifier;

			return this.CheckedScenarioIDs.Contains( datasetid );
		}

		public override bool GetHasChildren( ITreeNodeModel anodeModel )
		{
			int id = (int)anodeModel.Identifier;

			return this.DomainDataSet.ScenarioManager.ChildrenOfElement( id ).Count > 0 ;
		}

		public override ITreeNodeModel[] GetChildTreeNodeModels( ITreeNodeModel aparentNodeModel )
		{
			int id = (int)aparentNodeModel.Identifier;

			List<ITreeNodeModel> treenodemodels = new List<ITreeNodeModel>();

			ModelingElementCollection scenariocollection = this.DomainDataSet.ScenarioManager.ChildrenOfElement( id );
			for( int i = 0; i < scenariocollection.Count; i++ )
			{
				// A new node of type 0 is built for each child on every call.
				treenodemodels.Add( new ScenarioTreeNodeModel( 0, scenariocollection[i].Id ) );
			}
			return treenodemodels.ToArray();
		}

		public override int GetIndexOfImage( ITreeNodeModel anodeModel )
		{
			int scenarioID = (int)anodeModel.Identifier;

			// The active scenario is tested first and always gets icon 1, whatever its results
			// are.
			if( this.DomainDataSet.ScenarioManager.ActiveScenarioID == scenarioID )
			{
				return 1;
			}

			INumericalEngine numericalEngine = this.DomainDataSet.NumericalEngine(this.DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());

			// A scenario that has no results from the main engine, or results at exactly one time
			// step, gets icon 2. With 24 time steps it falls through to icon 0.
			if ((!numericalEngine.ResultDataConnection.HasResults(scenarioID)) || (numericalEngine.ResultDataConnection.TimeStepsInSeconds(scenarioID).Length == 1))
			{
				return 2;
			}

			return 0;
		}

		public override bool GetInitiallyExpanded( ITreeNodeModel anodeModel )
		{
			return true;
		}

		public override string GetLabel( ITreeNodeModel anodeModel )
		{
			// ElementAt returns null for an ID that no longer exists, so this line then throws
			// NullReferenceException.
			return this.ElementAt( (int)anodeModel.Identifier ).Label;
		}

		public override ITreeNodeModel[] GetNodeModelPathBasic( ITreeNodeModel anodeModel )
		{
			return this.GetNodeModelPath( (int)anodeModel.Identifier );
		}

		public override ITreeNodeModel[] GetRootTreeNodeModels()
		{
			List<ITreeNodeModel> treenodemodels = new List<ITreeNodeModel>();

			ModelingElementCollection scenariocollection = this.DomainDataSet.ScenarioManager.BaseElements();
			for( int i = 0; i < scenariocollection.Count; i++ )
			{
				treenodemodels.Add( new ScenarioTreeNodeModel( 0, scenariocollection[i].Id ) );
			}
			return treenodemodels.ToArray();
		}

		public override void SetExpanded( ITreeNodeModel anodeModel, bool aboolexpanded )
		{
			// Do Nothing
		}

		public override bool IsDirty
		{
			get
			{
				return false;
			}
		}

		public override string Label
		{
			get
			{
				return string.Empty;
			}
		}

		public override bool SupportsCheckBoxes
		{
			get
			{
				return true;
			}
		}

		public override bool SupportsDragDrop
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region Abstract Method Implementations
		protected override ITreeNodeModel AddElementBasic( ITreeNodeModel aparentNodeModel, int atype )
		{
			return null;
		}

		protected override void DropElementBasic( ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel )
		{
			// Do Nothing
		}

		protected override ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel)
		{
			int scenarioID = (int)anodeModel.Identifier;

			// Builds a new node for the parent ID and asks for that node's path. For a base
			// scenario ParentID is 0, the path loop never runs, and the result is empty.
			ScenarioTreeNodeModel parent = new ScenarioTreeNodeModel(0, ((IScenario)this.DomainDataSet.ScenarioManager.Element(scenarioID)).ParentID);

			return this.GetNodeModelPathBasic(parent);
		}

		protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
		{
			return false;
		}

		protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
		{
			// The ID is added or removed only when the state actually changes, so the list never
			// holds an ID twice.
			if( !aboolchecked && this.CheckedScenarioIDs.Contains( (int)anodeModel.Identifier ) )
			{
				this.CheckedScenarioIDs.Remove( (int)anodeModel.Identifier );
			}
			else if( aboolchecked && !this.CheckedScenarioIDs.Contains( (int)anodeModel.Identifier ) )
			{
				this.CheckedScenarioIDs.Add( (int)anodeModel.Identifier );
			}
		}

		protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
		{
			return false;
		}

		protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
		{
			return true;
		}
		#endregion

		#region Private Methods

		private ITreeNodeModel NewTreeNodeModel( IScenario scenario, int type )
		{
			return new ScenarioTreeNodeModel( type, scenario.Id );
		}

		private ITreeNodeModel NewActiveScenarioTreeNodeModel()
		{
			// ID -1 marks the current-scenario node, which GetNodeModelPath inserts when it
			// reaches -1.
			return new CurrentScenarioTreeNodeModel( 0, -1 );
		}

		private int GetParentID( int id )
		{
			// Maps -1 and unknown IDs to 0, the value at which the path walk stops.
			if( id == -1 )
			{
				return 0;
			}
			else if( this.ElementAt( id ) != null )
			{
				return this.ElementAt( id ).ParentID;
			}
			else
			{
				return 0;
			}
		}

		private IScenario ElementAt( int id )
		{
			if( this.DomainDataSet.ScenarioManager.Exists( id ) )
			{
				return (IScenario)this.DomainDataSet.ScenarioManager.Element( id );
			}
			else
			{
				return null;
			}
		}

		private ITreeNodeModel[] GetNodeModelPath( int aid )
		{
			List<ITreeNodeModel> arrayListModels = new List<ITreeNodeModel>();

			int parentid = aid;
			// Climbs from the given ID through ParentID until it reaches 0, inserting each node at
			// the front so the path runs from the root. For example, scenario 7 under scenario 3,
			// whose parent is 0, gives [3, 7]. Reaching -1 inserts the current-scenario node and
			// ends the walk.
			while( parentid != 0 )
			{
				if( parentid == -1 )
				{
					arrayListModels.Insert( 0, this.NewActiveScenarioTreeNodeModel() );
					parentid = 0;
				}
				else
				{
					arrayListModels.Insert( 0, this.NewTreeNodeModel( (IScenario)this.DomainDataSet.ScenarioManager.Element( parentid ), 0 ) );
					parentid = ((IScenario)this.DomainDataSet.ScenarioManager.Element( parentid )).ParentID;
				}
			}

			return arrayListModels.ToArray();
		}
		#endregion

		#region Properties
		private IDomainDataSet DomainDataSet
		{
			get;
			set;
		}

		private List<int> CheckedScenarioIDs
		{
			get;
			set;
		}
		#endregion
	}
} // namespace Syrofen.Mapping.Adapting
