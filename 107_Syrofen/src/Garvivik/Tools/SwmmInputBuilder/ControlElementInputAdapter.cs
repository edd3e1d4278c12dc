/*
 * Writes the SWMM link for a conduit that carries a control structure. BuildSwmmInputSections
 * reads StructureID, StartID and IsDummy, which the caller sets; a StructureID of -1 writes a
 * culvert weir and stops there. Otherwise it runs the start-conduit control structure validator,
 * reads the structure type from a support element field, and hands the conduit ID to the orifice,
 * outlet or weir adapter. After building, ApplyOutlet appends an entry to the builder's matching
 * list. The three adapters are created in the constructor with this object as their owner.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.SwmmInputBuilder;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology;
using Syrofen.Domain.StormSewer;
using OMNI = Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using System.Collections;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	public class ControlElementInputAdapter : GarvivikSupportElementInputAdapter
	{
		#region Fields
		private WeirSwmmInputAdapater m_WeirSwmmInputAdapter;
		private OutletLinkInputAdapter m_OutletLinkInputAdapter;
		private OrificeSwmmInputAdapter m_OrificeSwmmInputAdapter;
		private IField m_StructureTypeField;
		private DomainElementBase m_ConduitElement;
		private CsControlStructureEnum m_StructureEnum;
		#endregion
		
		#region Constructor
		public ControlElementInputAdapter(DynamicDomainDataSet proj, Syrofen.SwmmInputBuilder.SwmmInputFile file, GarvivikSwmmInputBuilder builder, DomainElementBase element)
			: base(proj, file, builder)
		{
			// The routing method comes from the calculation option SwmmRoutingMethod and is passed
			// to the start structure validator.
			RouteMethod = (CivilStormDynamicEngine_SwmmRoutingMethodEnum)SwmmDataHelper.Instance.GetCalcOptionsValue("SwmmRoutingMethod");
			m_ConduitElement = element;
			InitializeAdapters();
		}
		#endregion

		#region Properties
		private CivilStormDynamicEngine_SwmmRoutingMethodEnum RouteMethod { get; set; }
		public int StartID {get; set;}
		public int StopID {get;set;}
		/// <summary>
		/// The reported ID is the conduit's own ID, not the structure's, so validation and the
		/// builder lists refer to the conduit.
		/// </summary>
		public override int CurrentID {get{return m_ConduitElement.Id;}}
		/// <summary>
		/// An unset StructureID is 0, not -1, so it does not take the culvert weir path.
		/// </summary>
		public int StructureID {get;set;}
		public CsControlStructureEnum StructureEnum {get {return m_StructureEnum;}}
		public string StartLabel {get;set;}
		public string StopLabel {get;set;}
		public enum StructureConfigurationEnum
		{
			StartStructure,
			StopStructure,
			Both,
			None
		}
		public bool IsDummy {get;set;}
		public StructureConfigurationEnum Configuration{get;set;}
		protected override int ElementType { get { return 9; } }
		#endregion
		#region Methods
		#region PublicMethods

		#region BuildSwmmInputSections
		public override void BuildSwmmInputSections()
		{
			// A StructureID of -1 marks a conduit with no structure record; it is written as a
			// culvert weir at StartID, with no validation and no entry in a builder list.
			if (StructureID == -1)
			{
				m_StructureEnum = CsControlStructureEnum.CsWeirStructureType;
				m_WeirSwmmInputAdapter.BuildCulvertWeir(m_ConduitElement, StartID);
				return;
			}
			NetworkNode map = SwmmDataHelper.Instance.NetworkMap.GetNodeIfExists(StartID);
			OMNI.Validator val = OMNI.SwmmValidatorLibrary.Instance[Syrofen.Support.User.MessageKeys.SWMMStartConduitControlStructureValidator];
			bool res = 
				val.Validate(new OMNI.SWMMStartConduitControlStructureValidatorArgs(CurrentID,ElementType,map,RouteMethod));
		
			// A structure type that no case names still sets StructureEnum but writes no link and
			// adds nothing to any builder list.
			m_StructureEnum = (CsControlStructureEnum)m_StructureTypeField.GetValue(StructureID);
			switch (m_StructureEnum)
			{
				case CsControlStructureEnum.CsOrificeStructureType:
					ApplyOutlet(m_OrificeSwmmInputAdapter, Builder.Orifices);
					break;
				case CsControlStructureEnum.Pump:
				case CsControlStructureEnum.CsOutletRatingCurveType:
				case CsControlStructureEnum.Valve:		
					ApplyOutlet(m_OutletLinkInputAdapter, Builder.Outlets);
					break;
				case CsControlStructureEnum.CsWeirStructureType:
					ApplyOutlet(m_WeirSwmmInputAdapter, Builder.Weirs);
					break;
			}
		}
		#endregion
		#endregion
		#region PrivateMethods
		
		/// <summary>
		/// Adds CurrentID to the builder list when IsDummy is true and -1 otherwise, so the list
		/// gains exactly one entry per built structure.
		/// </summary>
		private void ApplyOutlet(OutletSwmmInputAdapter adapter, IList elements)
		{
			adapter.BuildSwmmInputSections(m_ConduitElement.Id);
			if (IsDummy)
			{
				elements.Add(CurrentID);
			}
			else
			{
				elements.Add(-1);
			}
		}

		protected override void InitalizeMapsAndFields()
		{
			// Structure types are read by StructureID from this support element field.
			m_StructureTypeField = DynamicDomainDataSet.FieldManager.SupportElementField("CsControlStructure", 9);
			
		}
		private void InitializeAdapters()
		{
			// Each adapter gets this object as its owner, along with the same data set, input file
			// and builder.
			m_OrificeSwmmInputAdapter = new OrificeSwmmInputAdapter(DynamicDomainDataSet, InputFile, this, Builder);
			m_OutletLinkInputAdapter = new OutletLinkInputAdapter(DynamicDomainDataSet, InputFile, this, Builder);
			m_WeirSwmmInputAdapter = new WeirSwmmInputAdapater(DynamicDomainDataSet, InputFile, this,  Builder);
		}
		# endregion
		#endregion
	}
}
