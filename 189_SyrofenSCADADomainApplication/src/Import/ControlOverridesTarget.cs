/*
 * Imports SCADA values as control override rows in a collection field list. The five-argument
 * SetTargetValue adds one new row per call. It fills the row's identifier, element type, element,
 * priority, value, start date and time, duration, attribute, and a label stamped with the import
 * time. Units are not overridden.
 */
using System;
using Syrofen.Support.User;
using Syrofen.Calculations.Support;
using Syrofen.Framework;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Domain.Application.Import
{
	public class ControlOverridesTarget : ISCADAImportTarget
	{
		public ControlOverridesTarget( ICollectionFieldListManager targetOverridesCollectionManager, DateTime historicalStartDateTime, DateTime historicalEndDateTime )
		{
			TargetOverridesCollectionManager = targetOverridesCollectionManager;
			HistoricalStartDateTime = historicalStartDateTime;
			HistoricalEndDateTime = historicalEndDateTime;
		}

		public void SetTargetValue( TargetElementInfo targetElementInfo, double value )
		{
		}

		public bool OverridesUnit 
		{
			get { return false;  }
		}

		public UnitConversionManager.UnitIndex GetTargetUnit( string targetFieldName )
		{
			// This method can be called when override unit is false and should not do anything (not throw an exception)
			return UnitConversionManager.UnitIndex.None;
		}

		public void SetTargetValue( TargetElementInfo targetElementInfo, double value, DateTime startDateTime, DateTime endDateTime, ControlOverridesAttribute controlOverridesAttribute )
		{
			// Add returns the ID of the new row. Every field below is written against that ID, so
			// the row must exist before any value is set.
			Int32 addId = TargetOverridesCollectionManager.Add();

			// The field names must match the collection's fields. Each one is cast to IEditField
			// so it can be written.
			IEditField overrideEnabledField = (IEditField)TargetOverridesCollectionManager.Field( "ControlOverridesCollection_OverrideEnabled" );
			IEditField controlledElementField = (IEditField)TargetOverridesCollectionManager.Field( "ControlOverridesCollection_ControlledElement" );
			IEditField valueField = (IEditField)TargetOverridesCollectionManager.Field( "ControlOverridesCollection_Value" );
			IEditField durationField = (IEditField)TargetOverridesCollectionManager.Field( "ControlOverridesCollection_Duration" );
			IEditField startTimeField = (IEditField)TargetOverridesCollectionManager.Field( "ControlOverridesCollection_StartTime" );
			IEditField startDateField = (IEditField)TargetOverridesCollectionManager.Field( "ControlOverridesCollection_StartDate" );
			IEditField priorityField = (IEditField)TargetOverridesCollectionManager.Field( "ControlOverridePriority" );
			IEditField attributeField = (IEditField)TargetOverridesCollectionManager.Field( "ControlOverridesAttribute" );
			IEditField targetElementTypeField = (IEditField)TargetOverridesCollectionManager.Field( "ControlOverridesElementType" );
			IEditField identifierField = (IEditField)TargetOverridesCollectionManager.Field( "ControlOverridesCollection_Identifier" );
			IEditField labelField = (IEditField)TargetOverridesCollectionManager.Field( "ControlOverridesCollection_Label" );

			// A fresh GUID per row, so repeated imports of the same element and time still produce
			// distinct rows.
			identifierField.SetValue( addId, Guid.NewGuid().ToString() );
			targetElementTypeField.SetValue( addId, targetElementInfo.TargetElementTypeID );
			overrideEnabledField.SetValue( addId, 1 );	// Enabled is a const, always true
			controlledElementField.SetValue( addId, targetElementInfo.TargetElementID );
			priorityField.SetValue( addId, ControlPriorityEnum.PriorityDefaultType );
			valueField.SetValue( addId, value );
			// The date field keeps only the calendar day at midnight. The time field keeps the
			// full time to the second, and milliseconds are dropped from both.
			startDateField.SetValue( addId, new DateTime( startDateTime.Year, startDateTime.Month, startDateTime.Day, 0, 0, 0 ) );
			startTimeField.SetValue( addId, new DateTime( startDateTime.Year, startDateTime.Month, startDateTime.Day, startDateTime.Hour, startDateTime.Minute, startDateTime.Second ) );
			TimeSpan duration = endDateTime - startDateTime;
			// Duration is in whole seconds, rounded to nearest, with a floor of 60. A start of
			// 10:00:00 and an end of 10:00:30 gives 30 and so becomes 60; an end of 10:05:00 gives
			// 300; an end before the start also gives 60.
			Int32 durationSeconds = Math.Max( Convert.ToInt32( duration.TotalSeconds ), 60 );
			durationField.SetValue( addId, durationSeconds );
			attributeField.SetValue( addId, controlOverridesAttribute );

			// The label records the local import time, built from the ImportedAtTime text with the
			// short date and the short time.
			DateTime importedAt = DateTime.Now;
			String timeString = TextManager.Current["ImportedAtTime", importedAt.ToShortDateString(), importedAt.ToShortTimeString()];
			labelField.SetValue( addId, timeString);
		}

		private ICollectionFieldListManager TargetOverridesCollectionManager
		{
			get;
			set;
		}

		private DateTime HistoricalStartDateTime
		{
			get;
			set;
		}

		private DateTime HistoricalEndDateTime
		{
			get;
			set;
		}
	}
}
