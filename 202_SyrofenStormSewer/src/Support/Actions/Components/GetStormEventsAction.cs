/*
 * Builds a dictionary of storm event data keyed by each storm's identifier text. It reads rows
 * from the storm event group support elements, then fills in more values from the rainfall-runoff
 * alternative records. The first pass walks the cross-element field list by row index until the
 * element ID reads DBNull. It gives an identifier to any row that lacks one and creates one
 * StormEventData per distinct identifier, with return period, duration and depth. The second pass
 * matches each runoff alternative's system storm event ID to an entry and sets its source and
 * either its average or its maximum intensity. An optional busy animation runs around the whole
 * process.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewer.Support.StormEvents;

#endregion

namespace Syrofen.StormSewer.Support.Actions.Components
{

    public class GetStormEventsAction : Framework.Support.Actions.ActionBase<IDictionary<string, StormEventData>,
        IQueryApplicationState>
    {
        #region Constructors
        /// <summary>
        /// showStatus decides whether ExecuteImpl shows a loading animation on the owner window
        /// while it reads the data.
        /// </summary>
        public GetStormEventsAction(IQueryApplicationState queryApplicationState, bool showStatus) :
            base("GetStormEventsAction", queryApplicationState)
        {
            ShowStatus = showStatus;
        }

        #endregion

        #region Implementation of ActionImpl

        /// <summary>
        /// Rows of the field list are addressed by index in the first loop, and runoff alternative
        /// element IDs are used in the second, so the two passes index their fields differently.
        /// </summary>
        protected override IDictionary<string, StormEventData> ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            IDomainDataSet domainDataSet = project.DomainDataSet;
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();

            if (ShowStatus)
                AnimationFormManager.Current.StartAnimation(TextManager.Current["loadGlobalStormData"], applicationModel.UserInterface.OwnerWindow);

            ISupportElementManager stormEventManager = domainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);

            // Every row field below comes from this one list manager and is read with the same
            // index i, so the values read at one index describe the same storm event.
            ICrossElementFieldListManager feidListManager = stormEventManager.CrossElementFieldListManager("StormEventsCollection",
                new SortContextCollection(), new FilterContextCollection());
            IField idField = feidListManager.Field("ElementID");

            IField ArgsGuIdField = feidListManager.Field("StormEventsCollection_StormIdentifier");

            IUnitizedField ArgsreturnEventField = (IUnitizedField)feidListManager.Field("StormEventsCollection_ReturnEvent");
            // Working units are set before any value is read, so GetDoubleValue returns years,
            // minutes and inches; the average intensity computed later is depth over duration in
            // inches per minute, e.g. 2 in over 60 min gives about 0.033.
            ArgsreturnEventField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;

            // This computed field is read with runoff alternative IDs in the second pass, not with
            // the row indexes of the field list.
            IField ArgsStormEventSourceField = new StormEventSourceField(domainDataSet, (HmiProductBeta)applicationModel.Description.HmiProduct);

            IUnitizedField ArgsDurationField = (IUnitizedField)feidListManager.Field("StormEvent_EndTime");
            ArgsDurationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;

            IUnitizedField ArgsDepthField = (IUnitizedField)feidListManager.Field("StormEvent_StormEventDepth");
            ArgsDepthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

            // Capacity is taken from the list manager's count; the dictionary can end up smaller
            // when identifiers repeat.
            IDictionary<string, StormEventData> stormData = DictionaryLibrary.NewDictionary<string, StormEventData>(feidListManager.Count);

            //Loop through the storms and add them to the dictionary
            for (int i = 0; idField.GetValue(i) != DBNull.Value; i++)
            {
                // The loop stops only when the element ID reads DBNull, so it relies on a read
                // past the last row returning DBNull rather than on a count.
                double returnPeriod = ArgsreturnEventField.GetDoubleValue(i);
                string idGuid = (string)ArgsGuIdField.GetValue(i);
                double duration = ArgsDurationField.GetDoubleValue(i);
                double depth = ArgsDepthField.GetDoubleValue(i);

                // A row with no identifier gets a new GUID that is written back into the data set,
                // so this query also edits project data; the value is then reread so the key
                // matches the stored text.
                if (string.IsNullOrEmpty(idGuid))
                {
                    ((IEditField)ArgsGuIdField).SetValue(i, Guid.NewGuid().ToString()); //generate storm ID
                    idGuid = (string)ArgsGuIdField.GetValue(i);
                }

                // When identifiers repeat, the first row wins and later rows with the same
                // identifier are skipped.
                if (!stormData.ContainsKey(idGuid))
                {
                    // new Guid throws a FormatException if the stored identifier text is not a
                    // valid GUID.
                    StormEventData stormEventData = new StormEventData((int)idField.GetValue(i), new Guid(idGuid));
                    stormEventData.ReturnPeriod = returnPeriod;
                    stormEventData.Duration = duration;
                    stormEventData.Depth = depth;
                    // The key is the parsed Guid's ToString() text, the standard lowercase
                    // hyphenated form; the ContainsKey check above and the lookups below use the
                    // raw stored text, so they match only when the stored text is already in that
                    // form.
                    stormData.Add(stormEventData.Identifier.ToString(), stormEventData);
                }
            }

            //run set the Average and Max Intensitity
            IAlternativeManager runoffManager = domainDataSet.AlternativeManager("RainfallRunoff");
            // Each rainfall-runoff alternative record links to at most one storm event through its
            // system storm event ID.
            HmIDCollection runoffIDs = runoffManager.ElementIDs();
            IField stormGroup = stormEventManager.SupportElementField("StormEventGroupType");
            StormEventAverageIntensityField AveStormField = new StormEventAverageIntensityField(domainDataSet);
            StormEventMaxIntensityField MaxStormField = new StormEventMaxIntensityField(domainDataSet);

            IField stormSystemRecordID = domainDataSet.FieldManager.SystemRecordField("SystemStormEventID", "RainfallRunoff");

            for (int i = 0; i < runoffIDs.Count; i++)
            {
                // Entries that no alternative references keep no source and no intensity values.
                string systemStormEventID = (string)stormSystemRecordID.GetValue(runoffIDs[i]);
                if (!string.IsNullOrEmpty(systemStormEventID) && stormData.ContainsKey(systemStormEventID))
                {
                    StormEventData storeventdata = stormData[systemStormEventID];
                    storeventdata.Source = (string)ArgsStormEventSourceField.GetValue(runoffIDs[i]);
                    // The group type is looked up with the element ID saved from the first pass,
                    // not with the runoff alternative ID.
                    StormEventGroupTypeEnum stormEventGroupType = (StormEventGroupTypeEnum)stormGroup.GetValue(storeventdata.StormEventID);

                    // Depth and duration come from the first pass in inches and minutes; a zero
                    // duration gives infinity or NaN by double division rather than an exception.
                    if (stormEventGroupType == StormEventGroupTypeEnum.Uniform || stormEventGroupType == StormEventGroupTypeEnum.Rainfall)
                        storeventdata.AvgIntensity = storeventdata.Depth / storeventdata.Duration;

                    // This condition is the exact opposite of the one above, so each matched entry
                    // gets either an average or a maximum intensity, never both.
                    if (stormEventGroupType != StormEventGroupTypeEnum.Uniform && stormEventGroupType != StormEventGroupTypeEnum.Rainfall)
                        storeventdata.MaxIntensity = MaxStormField.GetDoubleValue(runoffIDs[i]);
                }

                //test for events
                if (i % 5 == 0) System.Windows.Forms.Application.DoEvents();
            }

            // The animation is stopped only when it was started, matching the ShowStatus check
            // before the reads.
            if (ShowStatus)
                AnimationFormManager.Current.StopAnimation();

            // Callers receive entries keyed by identifier text, including any identifiers
            // generated in the first pass.
            return stormData;
        }

        //properties
        private bool ShowStatus
        {
            get;
            set;
        }
        #endregion

    }
}
