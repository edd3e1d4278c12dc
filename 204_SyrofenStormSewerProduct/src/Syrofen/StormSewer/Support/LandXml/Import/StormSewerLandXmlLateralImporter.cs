using System.Collections.Generic;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewer.Support.LandXml.Import
{
   /// <summary>
   /// Imports pipes that are flagged as laterals, creating them as flap gates with their own
   /// diameter, Manning's n and material fields.
   /// </summary>
   public class StormSewerLandXmlLateralImporter : StormSewerLandXmlLinkImporter
    {
        #region Constructor Methods

       public StormSewerLandXmlLateralImporter(
           IDomainDataSet dataSet, 
           List<IUserNotification> notificationList, 
           StormSewerLandXmlNodeImporter nodeImporter,
           HmiProductBeta productBeta)
           : base(dataSet, notificationList, nodeImporter, productBeta)
        {
        }
        #endregion

        #region Protected Methods
        protected override void InitializeFields()
        {
            base.InitializeFields();

            // These fields are added to the lateral (flap gate) type, so the shared link code can
            // write inverts and material through the same labels.
            int altPhys = GetAlternativeID(AlternativeType.PhysicalParameters);

            AddField(
                "Physical_LateralManningsN",
                HmiDomainElementType.FlapGate,
                AlternativeType.PhysicalParameters,
                altPhys);
            AddField(
                "Physical_LateralDiameter",
                HmiDomainElementType.FlapGate,
                AlternativeType.PhysicalParameters,
                altPhys);
            AddField(
                "Physical_SetInvertToDownstream",
                HmiDomainElementType.FlapGate,
                AlternativeType.PhysicalParameters,
                altPhys);
            AddField(
                "Physical_SetInvertToUpstream",
                HmiDomainElementType.FlapGate,
                AlternativeType.PhysicalParameters,
                altPhys);
            AddField(
                "Physical_UpstreamInvert",
                HmiDomainElementType.FlapGate,
                AlternativeType.PhysicalParameters,
                altPhys);
            AddField(
                "Physical_DownstreamInvert",
                HmiDomainElementType.FlapGate,
                AlternativeType.PhysicalParameters,
                altPhys);
            AddField(
                "Physical_LateralMaterial",
                HmiDomainElementType.FlapGate,
                AlternativeType.PhysicalParameters,
                altPhys);
        }
         
        /// <summary>
        /// Points the shared SetData at the lateral-specific Manning's n field instead of the
        /// conduit one.
        /// </summary>
        protected override string ManningsFieldLabel
        {
            get { return "Physical_LateralManningsN"; }
        }

        protected override string MaterialFieldLabel
        {
            get { return "Physical_LateralMaterial"; }
        }

        /// <summary>
        /// This replaces the base end-node check entirely. A lateral is accepted even when its
        /// start or stop node cannot be found.
        /// </summary>
        protected override bool IsValid()
        {
            return IsLateral();
        }

        protected override bool CreateElement()
        {
            return CreateDomainElement(HmiDomainElementType.FlapGate);
        }

        protected override DomainElementType BaseDomainElementType
        {
            get
            {
                return HmiDomainElementType.FlapGate;
            }
        }

        protected override void SetShapeData()
        {
            PipeLandXmlElement.PipeShape pipeShape = (PipeLandXmlElement.PipeShape)LandXmlElement.GetValue("pipeShape");
            // Only circular shapes carry a diameter. Any other shape is imported without a
            // diameter and raises a warning.
            if (pipeShape == PipeLandXmlElement.PipeShape.Circular)
            {
                SetValue("Physical_LateralDiameter", "diameter");
            }
            else
            {
                CreateUserNotification(
                    (int)HmiDomainElementType.FlapGate,
                    NotificationLevel.Warning,
                    CurrentID,
                    "LandXML.Import.LateralNotCircular");
            }
        }

        protected override void EstablishUnits()
        {
            base.EstablishUnits();
            SetUnit("Physical_LateralDiameter", Units.DiameterUnit); 
        }

        #endregion
    }
}
