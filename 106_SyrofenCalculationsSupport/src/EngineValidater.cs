/*
 * Collects validation errors and warnings about a numerical engine input and reports them by
 * throwing. Derived validators call the range checks, or ValidationError and ValidationWarning
 * directly. These build notifications through the INumericalEngineInput given to the constructor
 * and append them to two lists that are created on first use. ProcessUserNotifications then reads
 * both lists: any error aborts with EngineFatalErrorException, and warnings abort with
 * EngineWarningsException only after calculation. Nothing here clears the lists, so notifications
 * build up across calls on one instance.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Support.Library;

namespace Syrofen.Calculations.Support
{
	public abstract class EngineValidater
	{
		#region Protected Data

		/// <summary>
		/// Builds every notification recorded here; it is set once by the constructor.
		/// </summary>
		protected INumericalEngineInput m_numericalEngineInput;

		/// <summary>
		/// Null until the first error or first read; any entry makes ProcessUserNotifications
		/// throw.
		/// </summary>
		protected List<IUserNotification> m_validationErrorUserNotifications = null;

		/// <summary>
		/// Null until the first warning or first read; its entries throw only when postCalculation
		/// is true.
		/// </summary>
		protected List<IUserNotification> m_validationWarningUserNotifications = null;

		#endregion

		#region Constructor

		public EngineValidater(INumericalEngineInput numericalEngineInput)
		{
			m_numericalEngineInput = numericalEngineInput;
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Errors take priority, and the fatal exception carries errors followed by warnings, so 2
		/// errors and 1 warning give an array with the errors at 0 and 1 and the warning at 2. With
		/// no errors, warnings throw only when postCalculation is true; otherwise the method
		/// returns normally.
		/// </summary>
		protected void ProcessUserNotifications( bool postCalculation )
		{
			if ( m_validationErrorUserNotifications == null )
			{
				m_validationErrorUserNotifications = new List<IUserNotification>();
			}

			if ( m_validationErrorUserNotifications.Count > 0 )
			{
				List<IUserNotification> allUserNotifications = m_validationErrorUserNotifications;
				if ( m_validationWarningUserNotifications == null )
				{
					m_validationWarningUserNotifications = new List<IUserNotification>();
				}

				IUserNotification[] userNotificationList =
					new IUserNotification[ m_validationWarningUserNotifications.Count + allUserNotifications.Count ];

				for ( int index = 0; index < m_validationErrorUserNotifications.Count; index++ )
				{
					userNotificationList[index] = allUserNotifications[index];
				}

				// Warnings are placed after the errors, offset by the error count.
				for ( int index = m_validationErrorUserNotifications.Count; index < ( m_validationWarningUserNotifications.Count +
					m_validationErrorUserNotifications.Count ); index++ )
				{
					userNotificationList[index] = m_validationWarningUserNotifications[
						index - m_validationErrorUserNotifications.Count];
				}

				throw new EngineFatalErrorException( userNotificationList );
			}
			else if ( m_validationWarningUserNotifications == null )
			{
				m_validationWarningUserNotifications = new List<IUserNotification>();
			}

			if ( ( m_validationWarningUserNotifications.Count > 0 ) && postCalculation )
			{
				// The exception gets its own array rather than the list.
				IUserNotification[] newUserNotifications = new IUserNotification[ValidationWarningUserNotifications.Count];

				for ( int index = 0; index < m_validationWarningUserNotifications.Count; index++ )
				{
					newUserNotifications[index] = m_validationWarningUserNotifications[index];
				}

				throw new EngineWarningsException( newUserNotifications );
			}
		}

		/// <summary>
		/// The single parameter is wrapped in an object array and paired with Unit.None.
		/// </summary>
		protected IUserNotification[] CreateErrorUserNotification( int elementId, MessageKeys errorMessageKey, int messageKeyMapId,
			string messageParameter )
		{
			IUserNotification[] userNotifications = m_numericalEngineInput.CreateErrorUserNotification( elementId, errorMessageKey,
				messageKeyMapId, new object[] { messageParameter }, new Unit[] { Unit.None } );

			return userNotifications;
		}

		/// <summary>
		/// Only the first notification of the returned array is kept.
		/// </summary>
		protected void ValidationError( int ownerElementID, MessageKeys errorMessageKey, int errorMessageKeyMapId, string messageParameter )
		{
			if ( m_validationErrorUserNotifications == null )
			{
				m_validationErrorUserNotifications = new List<IUserNotification>();
			}
			m_validationErrorUserNotifications.Add( CreateErrorUserNotification( ownerElementID, errorMessageKey, errorMessageKeyMapId,
				messageParameter )[0] );
		}

		protected void ValidationError( int ownerElementID, MessageKeys errorMessageKey, int errorMessageKeyMapId )
		{
			if ( m_validationErrorUserNotifications == null )
			{
				m_validationErrorUserNotifications = new List<IUserNotification>();
			}
			m_validationErrorUserNotifications.Add( m_numericalEngineInput.CreateErrorUserNotification( ownerElementID, errorMessageKey,
				errorMessageKeyMapId )[0] );
		}

		/// <summary>
		/// Only the first notification is kept; warnings stop nothing until
		/// ProcessUserNotifications runs after calculation.
		/// </summary>
		protected void ValidationWarning( int ownerElementID, MessageKeys warningMessageKey, int warningMessageKeyMapId )
		{
			if ( m_validationWarningUserNotifications == null )
			{
				m_validationWarningUserNotifications = new List<IUserNotification>();
			}
			m_validationWarningUserNotifications.Add( m_numericalEngineInput.CreateWarningUserNotification( ownerElementID, warningMessageKey,
				warningMessageKeyMapId )[0] );
		}

		protected void ValidateGreaterThanZero( int value, int ownerId, MessageKeys failedMessageKey, int failedMessageKeyMapId )
		{
			if ( value <= 0 )
			{
				ValidationError( ownerId, failedMessageKey, failedMessageKeyMapId );
			}
		}

		/// <summary>
		/// Two independent tests run. The first rejects values that
		/// MathLibrary.EqualsWithinPrecision treats as zero at precision 12. The second rejects
		/// values at or below -1e-12, so 5e-13 passes it and is judged only by the first.
		/// </summary>
		protected void ValidateGreaterThanZero( double value, int ownerId, MessageKeys failedMessageKey, int failedMessageKeyMapId )
		{
			if ( MathLibrary.EqualsWithinPrecision( value, 0.0, 12 ) )
			{
				ValidationError( ownerId, failedMessageKey, failedMessageKeyMapId );
			}

			if ( ( value + 1e-12 ) <= 0.0 )
			{
				ValidationError( ownerId, failedMessageKey, failedMessageKeyMapId );
			}
		}

		/// <summary>
		/// Bounds are inclusive: with minimum 1 and maximum 5, the values 1 and 5 pass, while 0 and
		/// 6 each record one error.
		/// </summary>
		protected void ValidateWithinRange( int value, int minimumValue, int maximumValue, int ownerId, MessageKeys failedMessageKey,
			int failedMessageKeyMapId )
		{
			if ( value < minimumValue )
			{
				ValidationError( ownerId, failedMessageKey, failedMessageKeyMapId );
			}
			else if ( value > maximumValue )
			{
				ValidationError( ownerId, failedMessageKey, failedMessageKeyMapId );
			}
		}

		/// <summary>
		/// Both ends allow 1e-12 of slack, so minimum minus 5e-13 still passes.
		/// </summary>
		protected void ValidateWithinRange( double value, double minimumValue, double maximumValue, int ownerId,
			MessageKeys failedMessageKey, int failedMessageKeyMapId )
		{
			if ( ( value + 1e-12 ) < minimumValue )
			{
				ValidationError( ownerId, failedMessageKey, failedMessageKeyMapId );
			}
			else if ( ( value - 1e-12 ) > maximumValue )
			{
				ValidationError( ownerId, failedMessageKey, failedMessageKeyMapId );
			}
		}

		#endregion

		#region Public Properties

		protected INumericalEngineInput NumericalEngineInput
		{
			get { return m_numericalEngineInput; }
		}

		protected List<IUserNotification> ValidationErrorUserNotifications
		{
			get
			{
				if ( m_validationErrorUserNotifications == null )
				{
					m_validationErrorUserNotifications = new List<IUserNotification>();
				}

				return m_validationErrorUserNotifications;
			}
		}

		protected List<IUserNotification> ValidationWarningUserNotifications
		{
			get
			{
				if ( m_validationWarningUserNotifications == null )
				{
					m_validationWarningUserNotifications = new List<IUserNotification>();
				}

				return m_validationWarningUserNotifications;
			}
		}

		#endregion
	}
}
