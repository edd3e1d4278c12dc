/*
 * Builds the tree of IDF storm event nodes for the editor. The abstract base keeps the domain data
 * set, parent node, project, an expanded flag, a NewReturnEvent number and two engineering GUIDs.
 * It stores the node type as the int Type of TreeNodeModelBase. The root subclass builds its
 * children on demand. It reads every storm event group ID from the group manager. Each group whose
 * StormEventGroupType equals the root's own type is wrapped in a new
 * IDFStormEventGroupTreeNodeModel that points back to the root. Labels come from TextManager keys
 * chosen by node type.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.StormEvents
{
	public abstract class IDFStormEventTreeNodeModelBase : TreeNodeModelBase, ISynchronizableTreeNodeModel
	{
        /// <summary>
        /// Editing is refused for every node. Unlike the other Allow members, this one is neither
        /// abstract nor virtual, so subclasses cannot change the answer.
        /// </summary>
        public bool AllowEdit( )
        {
            return false;
        }

		public override int CompareTo(Object aobject)
		{
			return base.CompareTo(aobject); 
		}

		public abstract bool AllowNew();
		public abstract bool AllowLabelEdit();
		public abstract bool AllowRemove();
		public abstract int GetIndexOfImage( );
		public abstract Syrofen.Framework.Adapting.ITreeNodeModel [] GetNodeModelPath( );
		public abstract bool GetHasChildren( );
		public abstract Syrofen.Framework.Adapting.ITreeNodeModel [] GetChildTreeNodeModels( );
		public abstract Syrofen.Framework.Adapting.ITreeNodeModel AddElement(int atype);
		public abstract bool RemoveElement( );

		public abstract bool CanImport
		{
			get;
		}

		/// <summary>
		/// Turns the int that the constructor passed to the base back into the enum. It always
		/// holds the same value as Type.
		/// </summary>
		public Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType NodeType
		{
			get { return (Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType) base.Type; } 
		}

		/// <summary>
		/// Placeholder text with a setter that discards the value. A subclass that needs a real
		/// label overrides both accessors, as the root does.
		/// </summary>
		public virtual string Label
		{
			get { return "Need to store a label..."; } 
			set { }
		}

		private bool m_boolExpanded; 
		public bool Expanded
		{
			get { return m_boolExpanded; }
			set { m_boolExpanded = value; } 
		}

		private IDomainDataSet m_domainDataSet; 
		private IDFStormEventTreeNodeModelBase m_parent; 
		
		public IDFStormEventTreeNodeModelBase(IDFStormEventTreeNodeType type, 
		                                      object id, 
		                                      IDomainDataSet domainDataSet, 
		                                      IDFStormEventTreeNodeModelBase parent,
		                                      Syrofen.Framework.Application.IProject project)
			: base((int) type, id)
		{
			m_project = project;
			m_parent = parent;
			m_domainDataSet = domainDataSet;

			// The expanded state starts as the result of TestUnitPermission.IsTestUnitRunning.
			// After that it changes only through the Expanded setter.
			Expanded = TestUnitPermission.IsTestUnitRunning( );
		}

		public IDFStormEventTreeNodeModelBase Parent
		{
			get { return m_parent; }
		}

		private double m_doubleNewReturnEvent; 
		public double NewReturnEvent
		{
			get { return m_doubleNewReturnEvent; }
			set { m_doubleNewReturnEvent = value; } 
		}

		public bool IsSynchronizable
		{
			get { return true; }
		}

		public int ElementID
		{
			get { return (int) Identifier; } 
			set { Identifier = value; } 
		}

		/// <summary>
		/// Both engineering GUIDs stay Guid.Empty until a caller assigns them.
		/// </summary>
		private Guid m_guidEngineeringLibrary = Guid.Empty; 
		public Guid EngineeringLibraryGuid
		{
			get { return m_guidEngineeringLibrary; }
			set { m_guidEngineeringLibrary = value; } 
		}

		private Guid m_guidEngineeringReference = Guid.Empty; 
		public Guid EngineeringReferenceGuid
		{
			get { return m_guidEngineeringReference; }
			set { m_guidEngineeringReference = value; } 
		}

		protected IDomainDataSet DomainDataSet
		{
			get { return m_domainDataSet; } 
		}

		/// <summary>
		/// Looked up from the data set on every access rather than cached.
		/// </summary>
		protected ISupportElementManager StormEventGroupManager
		{
			get { return DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup); } 
		}

		public abstract void PostSynchronization(int id);

		private IProject m_project;
		protected IProject Project
		{
			get { return m_project; }
		}
	} 

	public class IDFStormEventRootTreeNodeModel : IDFStormEventTreeNodeModelBase
	{
		public IDFStormEventRootTreeNodeModel(IDFStormEventTreeNodeType type, 
		                                      object id, 
		                                      IDomainDataSet domainDataSet, 
		                                      IDFStormEventTreeNodeModelBase parent,
		                                      IProject project)
			: base(type, id, domainDataSet, parent, project)
		{

		}

        public override void PostSynchronization(int id )
        {
            System.Console.WriteLine( "PostSynchronization" );
        }

		public override bool AllowNew()
		{
			return true;
		}

		public override bool AllowLabelEdit()
		{
			return false;
		}

		public override bool AllowRemove()
		{
			return false; 
		}

		/// <summary>
		/// Builds the complete child array just to test its length. Each call therefore repeats the
		/// full scan of group IDs done by GetChildTreeNodeModels.
		/// </summary>
		public override bool GetHasChildren()
		{
			return ( GetChildTreeNodeModels( ).Length != 0 ); 
		}

		public override int GetIndexOfImage()
		{
			return 0; 
		}

		public override ITreeNodeModel [] GetChildTreeNodeModels()
		{
			ISupportElementManager groupManager = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
			IEditField typeField = (IEditField) groupManager.SupportElementField( "StormEventGroupType" );
			HmIDCollection ids = groupManager.ElementIDs( ); 

			System.Collections.Generic.List<ITreeNodeModel> children = new System.Collections.Generic.List<ITreeNodeModel>( ); 

			for ( int i = 0; i < ids.Count; i ++ )
			{
				int type = (int) typeField.GetValue( ids[i] ); 

				// A group becomes a child only when its stored type number equals this node's
				// Type. For example, a root built with the Hydro35 value lists only groups whose
				// StormEventGroupType holds that same number.
				if ( type == Type )
				{
					// New node objects are created on every call, so per-node state such as
					// Expanded is not kept between calls. Each child gets null as its fourth
					// argument and this root as its parent.
					children.Add( new IDFStormEventGroupTreeNodeModel( ( IDFStormEventTreeNodeType ) type, 
						ids[i], DomainDataSet, null, this, Project ) ); 						
				}
			}

			return children.ToArray( ); 

		}

		/// <summary>
		/// The root has no ancestors, so its path holds only itself.
		/// </summary>
		public override ITreeNodeModel [] GetNodeModelPath()
		{
			return new ITreeNodeModel[] { this } ; 
		}

		/// <summary>
		/// Makes another root node of the requested type with id 0 and no parent. No group is
		/// created in the data set.
		/// </summary>
		public override ITreeNodeModel AddElement(int atype)
		{
			IDFStormEventTreeNodeType nodeType = ( IDFStormEventTreeNodeType ) atype; 

			return new IDFStormEventRootTreeNodeModel( 
				nodeType, 0, DomainDataSet, null, Project ); 
		}

		public override bool RemoveElement()
		{
			return true; 
		}

		/// <summary>
		/// Only Hydro35 and TableEquation roots accept imports; every other type returns false.
		/// </summary>
		public override bool CanImport
		{
			get { return ( Type == ( int ) IDFStormEventTreeNodeType.Hydro35 || 
						   Type == ( int ) IDFStormEventTreeNodeType.TableEquation ); }
		}
		
		/// <summary>
		/// Each listed node type maps to a fixed text key. The setter discards assignments, which
		/// matches AllowLabelEdit returning false.
		/// </summary>
		public override string Label
		{
			get 
			{
                switch ( ( IDFStormEventTreeNodeType )  Type )
                {
                    case IDFStormEventTreeNodeType.Depth:
                        return TextManager.Current[ "menuItemTimeDepth" ];

                    case IDFStormEventTreeNodeType.Hydro35:
                        return TextManager.Current[ "menuItemHydro35" ];

                    case IDFStormEventTreeNodeType.IdfCurveEquation:
                        return TextManager.Current[ "menuItemIDFCurveEquation" ];

                    case IDFStormEventTreeNodeType.IdfLogPolynomial:
                        return TextManager.Current[ "menuItemIDFLogPolynomial" ];

                    case IDFStormEventTreeNodeType.IdfTable:
                        return TextManager.Current[ "menuItemIDFTable" ];

                    case IDFStormEventTreeNodeType.Intensity:
                        return TextManager.Current[ "menuItemTimeIntensity" ];

                    case IDFStormEventTreeNodeType.TableEquation:
                        return TextManager.Current[ "menuItemTableEquation" ];

                    default:
                        // Any other type uses its enum name as the text key.
                        return TextManager.Current[ ( ( IDFStormEventTreeNodeType  ) Type ).ToString( ) ];
                }
            }
			set { } 
		}
	}
}
