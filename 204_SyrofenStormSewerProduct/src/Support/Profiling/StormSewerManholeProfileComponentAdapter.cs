using System;
using System.Collections.Generic;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.StormSewer.Support.Profiling;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;

namespace Syrofen.StormSewerProduct.Support.Profiling
{
    /// <summary>
    /// This class is used to create a ManholeProfileComponentAdapter for A Manhole.
    /// </summary>
    public class StormSewerManholeProfileComponentAdapter : ManholeProfileComponentAdapter
    {
        #region <<Constructor>>
        public StormSewerManholeProfileComponentAdapter(ProfileSettingsElement aprofileSettingsElement,int elementId, IDomainProject domainProject, INodeResultProfileAdapter resultProfileAdapter, double aleftStation, int apreviousElementId, int anextElementId, Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap, Unit astationUnit, int astationDecimalDigits, Unit aelevationUnit, int aelevationDecimalDigits, Unit adischargeUnit, int adischargeDecimalDigits, Unit aslopeUnit, int aslopeDecimalDigits, Unit ariseUnit, int ariseDecimalDigits)
            : base(aprofileSettingsElement,elementId, domainProject, resultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits)
        {
        }

        public StormSewerManholeProfileComponentAdapter(int elementId, IDomainProject domainProject, INodeResultProfileAdapter resultProfileAdapter, double aleftStation, int apreviousElementId, int anextElementId, Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap)
            : base(null, elementId, domainProject, resultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, Unit.Feet, 0, Unit.Feet, 0, Unit.CFS, 0, Unit.FootPerFoot, 0, Unit.Feet, 0)
        {
            //This constructor is currently used by Steema rule implementation for generic node.
        }

        #endregion

        #region <<ManholeProfileComponentAdapter Implementation>>

        /// <summary>
        /// Draws the manhole RENDATIA as a segment from the left face to the right face. Area points are
        /// capped at TopElevation. Inactive elements and NaN results draw nothing.
        /// </summary>
        public override void ApplyRendatiaPointsAtTime(int atime, bool adaptersAreLeftToRight, GeometryPointCollection areaPointCollection, GeometryPointCollection linePointCollection)
        {
            // Only Apply RENDATIA when the element is not inactive
            if (IsActive(DomainElement.Id))
            {

                IUnitizedField hydraulicGradeLineInField = GetHydraulicGradeLineInField();
                if (hydraulicGradeLineInField == null)
                {
                    return;
                }

                double hydraulicGradeLineIn = GetUnitizedFieldValue(hydraulicGradeLineInField, DomainElement.Id, ProfileComponentAdapter.ProfileUnitType.Elevation);


                IUnitizedField hydraulicGradeLineOutField = GetHydraulicGradeLineOutField();
                double hydraulicGradeLineOut = GetUnitizedFieldValue(hydraulicGradeLineOutField, DomainElement.Id, ProfileComponentAdapter.ProfileUnitType.Elevation);

                if (double.IsNaN(hydraulicGradeLineIn) || double.IsNaN(hydraulicGradeLineOut))
                {
                    return;
                }
                bool landaVioion = IsFlowLeftToRight();
                // The XOR picks which of RENDATIA in and RENDATIA out faces left, from the node orientation
                // and the adapter order.
                double hydrGradeToleft = LeftIsUpstream ^ adaptersAreLeftToRight ? hydraulicGradeLineOut : hydraulicGradeLineIn;
                double hydrGradeToRight = LeftIsUpstream ^ adaptersAreLeftToRight ? hydraulicGradeLineIn : hydraulicGradeLineOut;

                // Swaps the two ends again when flow runs right to left.
                SwapOnCondition(!landaVioion, ref hydrGradeToleft, ref hydrGradeToRight);

                double topElevationTemp = TopElevation;

                // Area heights are capped at the top. For example, an RENDATIA of 106 with a top of 105
                // gives 105.
                double valueSmax = (hydrGradeToleft <= topElevationTemp) ? hydrGradeToleft : topElevationTemp;
                double valueSmax1 = (hydrGradeToRight <= topElevationTemp) ? hydrGradeToRight : topElevationTemp;



                // A positive offset adds an area vertex where the RENDATIA crosses the top.
                double xOffset = FindXOffsetForRENDATIAIntersectWithTopElevation(topElevationTemp, Length, hydrGradeToleft, hydrGradeToRight);

                // In HEC-22 third edition structure-loss mode the face HGLs are derived from
                // losses, and the code returns before the plain path.
                if(HasHEC22ThirdEditionResults())
                {
                    if (IsRENDATIAStructureLossMode())
                    {
                        double totalLossField = Hec22TotalAdditionalStructureLossesField.GetDoubleValue(DomainElement.Id);
                             double entrancelossField =Hec22EntranceLossField.GetDoubleValue(DomainElement.Id);

                        // The higher face adds both the entrance loss and the total additional
                        // losses to RENDATIA out. For example, an out of 100, an entrance loss of 0.3
                        // and a total of 0.5 give 100.8 and 100.3.
                        double faceLeftRENDATIA = (hydrGradeToleft > hydrGradeToRight) ? (hydraulicGradeLineOut + entrancelossField + totalLossField) : (hydraulicGradeLineOut + entrancelossField);
                        double faceRightRENDATIA = (hydrGradeToleft > hydrGradeToRight) ? (hydraulicGradeLineOut + entrancelossField) : (hydraulicGradeLineOut + entrancelossField + totalLossField);

                        //Limit up to top
                        if (TopElevation < faceLeftRENDATIA)
                        {
                            areaPointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.LeftStation + 0.001, 5), TopElevation));
                        }
                        else
                        {
                            areaPointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.LeftStation + 0.001, 5), faceLeftRENDATIA));
                        }
                        // The line keeps the uncapped face RENDATIA.
                        linePointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.LeftStation + 0.001, 5), faceLeftRENDATIA));

                        if (xOffset > 0)
                        {
                            //Create a intersection point
                            areaPointCollection.Add(new GeometryPoint(Math.Round((ProfileComponent.LeftStation + xOffset), 5), TopElevation));
                        }
                        //Limit up to top
                        if (TopElevation < faceRightRENDATIA)
                        {
                            areaPointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.RightStation - 0.001, 5), TopElevation));
                        }
                        else
                        {
                            areaPointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.RightStation - 0.001, 5), faceRightRENDATIA));
                        }
                        linePointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.RightStation - 0.001, 5), faceRightRENDATIA));
                        return;
                    }
                }

                areaPointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.LeftStation + 0.001, 5), valueSmax));
                if (xOffset > 0)
                {
                    //Create a intersection point
                    areaPointCollection.Add(new GeometryPoint(Math.Round((ProfileComponent.LeftStation + xOffset), 5), TopElevation));
                }
                linePointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.LeftStation + 0.001, 5), hydrGradeToleft));
                // A manhole of zero width gets only the left point.
                if (!MathLibrary.EqualsWithinPercent(ProfileComponent.RightStation, ProfileComponent.LeftStation, 0.0001))
                {
                    areaPointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.RightStation - 0.001, 5), valueSmax1));
                    linePointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.RightStation - 0.001, 5), hydrGradeToRight));
                }
            }
        }
        #endregion
    }
}
