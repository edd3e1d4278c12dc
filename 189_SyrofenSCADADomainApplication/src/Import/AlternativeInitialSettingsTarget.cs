/*
 * Writes an imported value into an element's initial-condition field after pointing that
 * alternative field at one of two target alternatives given at construction. SetTargetValue
 * resolves the field's alternative type first, so the write lands in either the initial settings
 * alternative or the constituent alternative. Units are never overridden.
 */
using System;
using Syrofen.Support.User;
using Syrofen.Calculations.Support;
using Syrofen.Framework;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;


namespace Syrofen.SCADA.Domain.Application.Import
{
	public class AlternativeInitialSettingsTarget : ISCADAImportTarget
	{
		/// <summary>
		/// If the constituent alternative is null, any write to a constituent-type field throws.
		/// </summary>
		public AlternativeInitialSettingsTarget( IAlternative targetInitialSettingsAlternative, IAlternative targetConstituentAlternative )
		{
			TargetInitialSettingsAlternative = targetInitialSettingsAlternative;
			TargetConstituentAlternative = targetConstituentAlternative;
		}

		public void SetTargetValue( TargetElementInfo targetElementInfo, double value )
		{
			SetTargetAlternativeForAlternativeField( targetElementInfo.TargetField );
			// Enumerated fields take an integer. Convert.ToInt32 rounds to nearest with ties to
			// even, so 2.6 becomes 3 and 2.5 becomes 2.
			if (targetElementInfo.TargetField is DomainElementEnumeratedFieldBase)
				targetElementInfo.TargetField.SetValue( targetElementInfo.TargetElementID, Convert.ToInt32( value ) );
			else
				targetElementInfo.TargetField.SetValue( targetElementInfo.TargetElementID, value );
		}

		public bool OverridesUnit { get { return false; } }

		public UnitConversionManager.UnitIndex GetTargetUnit( string targetFieldName )
		{
			// This method can be called when override unit is false and should not do anything (not throw an exception)
			return UnitConversionManager.UnitIndex.None;
		}

		/// <summary>
		/// Sets ActiveAlternativeID on the field and leaves it set after the write, so later reads
		/// through the same field see the target alternative. A field that is not an alternative
		/// field throws, and so does any alternative type other than the two handled here.
		/// </summary>
		private void SetTargetAlternativeForAlternativeField( IEditField initialConditionField )
		{
			IAlternative targetAlternative = null;
			if (initialConditionField is IAlternativeField)
			{
				IAlternativeField alternativeField = (IAlternativeField)initialConditionField;
				switch((AlternativeType)alternativeField.AlternativeType.Id)
				{
					case AlternativeType.InitialSettingsAlternative:
						targetAlternative = TargetInitialSettingsAlternative;
						break;
					case AlternativeType.ConstituentAlternative:
						if (TargetConstituentAlternative == null)
							throw new System.Exception( "No constituent alternative specified in AlternativeInitialSettingsTarget." );
						targetAlternative = TargetConstituentAlternative;
						break;
					default:
						throw new System.Exception( "Could not resolved initial condition field into supported target alternative in AlternativeInitialSettingsTarget." );
				}
				alternativeField.ActiveAlternativeID = targetAlternative.Id;
				return;
			}

			throw new System.Exception( "Initial condition field is not an alternative field in AlternativeInitialSettingsTarget." );
		}

		private IAlternative TargetInitialSettingsAlternative
		{
			get;
			set;
		}

		private IAlternative TargetConstituentAlternative
		{
			get;
			set;
		}
	}
}
