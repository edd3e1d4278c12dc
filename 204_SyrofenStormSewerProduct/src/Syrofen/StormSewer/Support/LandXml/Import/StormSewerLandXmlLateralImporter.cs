/*
 * Imports LandXML pipes that are flagged as laterals into lateral link elements, reusing the whole
 * link import flow of its base class and changing only what differs for laterals. It registers the
 * lateral physical fields and names the lateral Manning's n and material fields that the base
 * SetData writes to. It creates lateral link elements and turns a circular pipe's diameter into
 * the lateral diameter. A pipe is accepted only when its treatlinkaslateral value is true.
 */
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
        /// <summary>
        /// The base SetData writes both set-invert flags, both inverts and the fields named by
        /// ManningsFieldLabel and MaterialFieldLabel through AlternativeFields, so each of those
        /// keys must be registered here before any element is imported. All of them go into the
        /// physical alternative.
        /// </summary>
        protected override void InitializeFields()
        {
            base.InitializeFields();

            int altPhys = GetAlternativeID(AlternativeType.PhysicalAlternative);

            AddField(
                "Physical_LateralManningsN",
                DomainElementType.LateralLinkElementManager,
                AlternativeType.PhysicalAlternative,
                altPhys);
            AddField(
                "Physical_LateralDiameter",
                DomainElementType.LateralLinkElementManager,
                AlternativeType.PhysicalAlternative,
                altPhys);
            AddField(
                "Physical_SetInvertToDownstream",
                DomainElementType.LateralLinkElementManager,
                AlternativeType.PhysicalAlternative,
                altPhys);
            AddField(
                "Physical_SetInvertToUpstream",
                DomainElementType.LateralLinkElementManager,
                AlternativeType.PhysicalAlternative,
                altPhys);
            AddField(
                "Physical_UpstreamInvert",
                DomainElementType.LateralLinkElementManager,
                AlternativeType.PhysicalAlternative,
                altPhys);
            AddField(
                "Physical_DownstreamInvert",
                DomainElementType.LateralLinkElementManager,
                AlternativeType.PhysicalAlternative,
                altPhys);
            AddField(
                "Physical_LateralMaterial",
                DomainElementType.LateralLinkElementManager,
                AlternativeType.PhysicalAlternative,
                altPhys);
        }
         
        /// <summary>
        /// The base SetData stores the pipe's mannings value under this name, so it must match a
        /// field registered in InitializeFields.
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
        /// A missing treatlinkaslateral value counts as false, so only pipes explicitly marked as
        /// laterals are imported here.
        /// </summary>
        protected override bool IsValid()
        {
            return IsLateral();
        }

        protected override bool CreateElement()
        {
            return CreateDomainElement(DomainElementType.LateralLinkElementManager);
        }

        protected override DomainElementType BaseDomainElementType
        {
            get
            {
                return DomainElementType.LateralLinkElementManager;
            }
        }

        /// <summary>
        /// Only a circular pipe gives a diameter. For any other shape a warning is raised for the
        /// current element and no diameter is written.
        /// </summary>
        protected override void SetShapeData()
        {
            PipeLandXmlElement.PipeShape pipeShape = (PipeLandXmlElement.PipeShape)LandXmlElement.GetValue("pipeShape");
            if (pipeShape == PipeLandXmlElement.PipeShape.Circle)
            {
                SetValue("Physical_LateralDiameter", "diameter");
            }
            else
            {
                CreateUserNotification(
                    (int)DomainElementType.LateralLinkElementManager,
                    NotificationLevel.Warning,
                    CurrentID,
                    "LandXML.Import.LateralNotCircular");
            }
        }

        /// <summary>
        /// The base sets units for the inverts and the user-defined length. The lateral diameter is
        /// read in the diameter unit.
        /// </summary>
        protected override void EstablishUnits()
        {
            base.EstablishUnits();
            SetUnit("Physical_LateralDiameter", Units.DiameterUnit); 
        }

        #endregion
    }
}
