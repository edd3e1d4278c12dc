/*
 * Shared base for outlet links placed between the start and stop nodes of a control structure. It
 * fills a row with the invert offset, the flap gate setting and the connectivity, then registers
 * the row under its label. Callers use BuildSwmmInputSections(ownerID), which records the owning
 * link, derives the label from it and then runs the section build; the label depends on
 * OwnerLinkID, so that order matters. Crest elevation and flap gate flags come from a
 * control-structure data chunk that is loaded lazily on first use and that subclasses extend with
 * their own fields. Whether SWMM control sets apply is read once, in the constructor.
 */
using System;
using Syrofen.SwmmInputBuilder;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Support = Syrofen.Calculations.SWMM5.InputBuilder;
using Syrofen.Calculations.SWMM5.InputBuilder;
using static Syrofen.SwmmInputBuilder.SwmmDataHelper;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	public abstract class OutletSwmmInputAdapter : GarvivikSwmmInputAdapter
	{
		#region Constructor
		public OutletSwmmInputAdapter( DynamicDomainDataSet proj,
									   SwmmInputFile file,
									   ControlElementInputAdapter elementAdapter,
									   GarvivikSwmmInputBuilder builder )
			: base( proj, file, builder )
		{
			m_ControlElementInputAdapter = elementAdapter;
			_HasControls = ( bool ) SwmmDataHelper.Instance.GetCalcOptionsValue( "SwmmCalcOptionsType_ApplySWMMControlSet" );
		}
		public void BuildSwmmInputSections( int ownerID )
		{
			this.OwnerLinkID = ownerID;
			InitializeLabel();
			BuildSwmmInputSections();
		}


		#endregion Constructor
		private void InitializeLabel()
		{
			_CurrentLabel = GetSwmmElementLabel();
		}

		override public void BuildSwmmInputSections()
		{
			// CurrentRow is never created in this class, so a subclass must assign it before this
			// runs. The invert is passed in feet and converted to the file's unit system.
			CurrentRow.SetValue( "Invert", GetInvertHeight(), Unit.Feet, InputFile.UnitSystem );
			SetFlapGate();
			SetConnectivityData();
			MapValueToSection( CurrentLabel, CurrentRow, "Name" );
		}

		protected double GetInvertHeight()
		{
			// The reference node is the start node when the structure is configured as a start
			// structure, and the stop node otherwise. For a cross-structure node that has a
			// target, the target's bottom elevation is used instead. The result is the crest
			// height above that invert, so a crest of 105.0 ft over a node bottom of 100.0 ft
			// gives 5.0.
			int nodeID = (m_ControlElementInputAdapter.Configuration == ControlElementInputAdapter.StructureConfigurationEnum.StartStructure ? m_ControlElementInputAdapter.StartID : m_ControlElementInputAdapter.StopID);
			Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology.NetworkNode node = SwmmDataHelper.Instance.NetworkMap.GetNodeIfExists( nodeID );

			double nodeInvert = ( node.DomType == DomainElementType.GarvivikCrossStructureElement && node.HasATarget
									? node.GetTargetNode().BottomElevation
									: node.BottomElevation );


			double crestElev = (double)this.ControlStructureDataChunk.GetValue( "ControlStructureElement_CsCrestElevation", this.CurrentID );
			return crestElev - nodeInvert;
		}

		protected void InitializeData()
		{
			DataManager dManager = new DataManager();
			dManager.AddEntry( "ControlStructureElement_CsCrestElevation", SupportElementType.ControlStructureElementElementManager, true, DataChunkletType.Bulk );
			dManager.AddEntry( "ControlStructureElement_CsHasFlapGate", SupportElementType.ControlStructureElementElementManager, true, DataChunkletType.Bulk );
			_ControlStructureDataChunk = SwmmDataHelper.Instance.GetDataChunk( dManager );
			// Subclasses receive the chunk after the two shared fields are registered, so they can
			// add their outlet-specific fields.
			this.ApplyOutletFieldsToDataChunk( _ControlStructureDataChunk );
		}

		protected abstract void ApplyOutletFieldsToDataChunk( DataChunk dataChunk );


		protected override string GetSwmmElementLabel()
		{
			// When control sets are off, or the structure ID is already mapped, the owning link's
			// label is appended; for example, a base label OR1 with owner label L5 becomes OR1_L5.
			if( !_HasControls || IdToLabelMap.ContainsKey( this.CurrentID ) )
				return String.Format( "{0}_{1}", base.GetSwmmElementLabel(), this.GetElementLabel( this.OwnerLinkID ) );
			return base.GetSwmmElementLabel();
		}

		#region Data Field Calls

		protected DataChunk ControlStructureDataChunk
		{
			get
			{
				if( _ControlStructureDataChunk == null )
					this.InitializeData();
				return _ControlStructureDataChunk;
			}
		}

		#endregion Data Field Calls

		protected void SetConnectivityData()
		{
			CurrentRow.SetValue( "InletNode", this.m_ControlElementInputAdapter.StartLabel );
			CurrentRow.SetValue( "OutletNode", this.m_ControlElementInputAdapter.StopLabel );
		}

		protected void SetFlapGate()
		{
			bool flapGate = ( bool ) this.ControlStructureDataChunk.GetValue( "ControlStructureElement_CsHasFlapGate",this.CurrentID );
			if (flapGate )
			{
				CurrentRow.SetValue("FlapGate", "YES");
			}
			else
			{
				CurrentRow.SetValue("FlapGate", "NO");
			}
		}

		protected SwmmInputRow CurrentRow
		{
			get { return m_CurrentRow; }
			set { m_CurrentRow = value; }
		}

		#region Abstracts
		public override int CurrentID
		{
			get { return m_ControlElementInputAdapter.StructureID; }
		}

		protected override int ElementType
		{
			get { return 9; }
		}

		protected override string CurrentLabel
		{
			get { return _CurrentLabel; }
		}
		private int OwnerLinkID
		{
			get;
			set;
		}
		#endregion Abstracts

		#region Unit Conversion Calls
		public double NodeInvert
		{
			get { return m_doubleNodeInvert; }
			set { m_doubleNodeInvert = value; }
		}
		#endregion Unit Conversion Calls

		#region Variables
		private bool _HasControls;
		private string _CurrentLabel;
		protected Syrofen.SwmmInputBuilder.SwmmInputRow m_CurrentRow;
		protected ControlElementInputAdapter m_ControlElementInputAdapter;
		private double m_doubleNodeInvert;
		private DataChunk _ControlStructureDataChunk;
		#endregion Variables



    }

}
