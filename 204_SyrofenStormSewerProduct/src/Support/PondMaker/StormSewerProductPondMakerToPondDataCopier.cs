/*
 * Gives the pond maker copier its product-specific parts: the alternative type IDs that the base
 * class asks for, and the step that writes a pond maker's design composite outlet structure onto a
 * pond outlet element. The base class holds the data set and the factory, and this class only
 * fills in those hooks.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Support.PondMaker;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.PondMaker
{
	public class StormSewerProductPondMakerToPondDataCopier : PondMakerToPondDataCopierBase , IPondMakerToPondDataCopier
	{
		public StormSewerProductPondMakerToPondDataCopier(IDomainDataSet domainDataSet, IPondMakerFactory pondMakerFactory)
			: base(domainDataSet, pondMakerFactory)
		{
		}

		public StormSewerProductPondMakerToPondDataCopier(IDomainProject domainProject, DomainElementEventChannel domainChannel , IPondMakerFactory pondMakerFactory)
			: base(domainProject, domainChannel , pondMakerFactory)
		{
		}

		/// <summary>
		/// Each of these three hooks returns the matching value of the product's AlternativeType
		/// enum.
		/// </summary>
		protected override int GetPhysicalAlternativeTypeID()
		{
			return (int)AlternativeType.PhysicalAlternative;
		}

		protected override int GetInitialConditionAlternativeTypeID()
		{
			return (int)AlternativeType.InitialConditionAlternative;
		}

		protected override int GetInfiltrationAndInflowAlternativeTypeID()
		{
			return (int)AlternativeType.InfiltrationAndInflowAlternative;
		}

		/// <summary>
		/// Makes the pond outlet a composite outlet type and points it at the pond maker's design
		/// outlet structure, writing both values in the physical alternative of the design's
		/// default phase.
		/// </summary>
		protected override void CopyPondOutletConfigurationToPondOutletElement(int pondOutletId , int pondMakerId)
		{
			int defaultPhaseId, geometryAltTypeId, initalConditionAltTypeId, infiniltrationAltTypeId;
			// A calculator is built with no engine wrapper only to read the design alternative
			// IDs, and only the default phase ID is used below.
			IPondMakerCalculator calculator=PondMakerFactory.NewPondMakerCalculator(DomainDataSet,pondMakerId,null);
			calculator.GetDesignAltIds(out defaultPhaseId, out geometryAltTypeId, out initalConditionAltTypeId, out infiniltrationAltTypeId);

			
			// Both edit fields are resolved in the physical alternative for the default phase, so
			// both writes land in that phase.
			IEditField outletTypeField = (IEditField)DomainDataSet.FieldManager.AlternativeField("PondOutletDataType",(int)AlternativeType.PhysicalAlternative,(int)DomainElementType.PondOutletStructureElementManager,defaultPhaseId);
			IEditField compositeOutletStructureField = (IEditField)DomainDataSet.FieldManager.AlternativeField("PondCompositeOutletType_CompositeOutletStrucuteID",(int)AlternativeType.PhysicalAlternative,(int)DomainElementType.PondOutletStructureElementManager,defaultPhaseId);
	
			int elementType=(int)(DomainElementType.PondOutletStructureElementManager);
			// The outlet type is switched to composite before the structure ID is written into the
			// composite-type field.
			SetFieldData(outletTypeField, elementType, pondOutletId, PondOutletDataTypeEnum.PondCompositeOutletType);

			IField compositeOutletStructureIDField = DomainDataSet.FieldManager.SupportElementField("PondMaker_DesignOutletStructureID", (int)SupportElementType.PondMaker);
			// The design outlet structure ID is read from the PondMaker support element and
			// written as it is, without conversion.
			object compositeOutletObject = compositeOutletStructureIDField.GetValue(pondMakerId);
			SetFieldData(compositeOutletStructureField, elementType, pondOutletId,compositeOutletObject);
		}
	}
}
