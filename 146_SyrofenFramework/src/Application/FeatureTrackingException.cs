/*
 * Application-level exception with the three usual constructors, forwarding message and inner
 * exception to ApplicationException.
 */
using System;

namespace Syrofen.Framework.Application
{
	public class FeatureTrackingException : System.ApplicationException
	{
		public FeatureTrackingException() { }

		public FeatureTrackingException(string message) : base(message) { }

		public FeatureTrackingException(string message, Exception innerException) : base(message, innerException) { }
	}
}
