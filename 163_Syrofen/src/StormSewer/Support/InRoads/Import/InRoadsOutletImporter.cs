/*
 * Supplies the import project's outfall map as the enumerator for the base importer and writes
 * each InRoads outlet onto the current domain element. Both SetData overloads add an information
 * notification, store the outlet's point as geometry and store its invert and ground elevations.
 */
using Syrofen.Domain;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Support.InRoads.Import
{
    public class InRoadsOutletImporter : InRoadsDomainElementImporter
    {
        public InRoadsOutletImporter(InRoadsImportProject pProj, InRoadsElementProcessor processorData, DomainElementType domType) 
            : base(pProj, processorData, domType) 
        {

        }

        protected override System.Collections.IDictionaryEnumerator GetEnumerator() 
        {
            return ImportProject.OutfallMap.GetEnumerator();
        }

        /// <summary>
        /// The flag picks the target fields: true writes Physical_Elevation and
        /// Physical_TopElevation, false writes Physical_InvertElevation and
        /// Physical_GroundElevation. linkType is not used here, and base always receives false.
        /// </summary>
        protected override void SetData(InRoadsElement pElement, bool flag, bool linkType) 
        {
            bool x = true;
            base.SetData(pElement, flag, false);
            InRoadsOutlet out1 = pElement as InRoadsOutlet;
            this.ImportProject.AddNotification(5, this.CurrentId, NotificationLevel.Information, "InRoadsOutfallGroundElevation", "InRoads");
            this.SetValue("HMIGeometry", this.CurrentId, out1.Point);
            string[] strArray = new string[0x0];
            // Notes gets the localized text for this key, with an empty argument array.
            this.SetValue("Notes", this.CurrentId, TextManager.Current["InRoadsImportedNode", strArray]);
            // The value -99999 counts as an unset elevation and becomes 0. This changes the outlet
            // object itself, so later readers see 0 rather than -99999.
            if (out1.InvertElevation == -99999) 
            {
                out1.InvertElevation = 0;
            }
            if (out1.Elevation == -99999) 
            {
                out1.Elevation = 0;
            }
            if (flag == x) 
            {
                this.SetValue("Physical_Elevation", this.CurrentId, out1.InvertElevation);
                this.SetValue("Physical_TopElevation", this.CurrentId, out1.Elevation);
            }
            else 
            {
                this.SetValue("Physical_InvertElevation", this.CurrentId, out1.InvertElevation);
                this.SetValue("Physical_GroundElevation", this.CurrentId, out1.Elevation);
            }
        }

        /// <summary>
        /// Does the same as the three-argument overload with flag false, but sets no Notes.
        /// </summary>
        protected override void SetData(InRoadsElement pElement) 
        {
            base.SetData(pElement);
            InRoadsOutlet out1 = pElement as InRoadsOutlet;
            this.ImportProject.AddNotification(5, this.CurrentId, NotificationLevel.Information, "InRoadsOutfallGroundElevation", "InRoads");
            this.SetValue("HMIGeometry", this.CurrentId, out1.Point);
            if (out1.InvertElevation == -99999) 
            {
                out1.InvertElevation = 0;
            }
            if (out1.Elevation == -99999) 
            {
                out1.Elevation = 0;
            }
            this.SetValue("Physical_InvertElevation", this.CurrentId, out1.InvertElevation);
            this.SetValue("Physical_GroundElevation", this.CurrentId, out1.Elevation);
        }
    }
}
