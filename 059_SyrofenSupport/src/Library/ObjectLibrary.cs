using System;
using System.Reflection;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// Static object library.
	/// </summary>
	public sealed class ObjectLibrary
	{
		/// <summary>
		/// Get's an event's delegate invocation list.
		/// </summary>
		public static Delegate[] GetInvocationList( object aobject, string astringEvent )
		{
			// The event's backing field is private to the class that declares the event, so the
			// search walks up the base types until it finds the field or runs out of types.
			FieldInfo fieldinfo;
			Type type = aobject.GetType();
			while(true)
			{
				fieldinfo = type.GetField( astringEvent, BindingFlags.Instance | BindingFlags.NonPublic );
				type = type.BaseType;
				// The base type is taken before this test, so the loop ends after the field is
				// found or after the root type has been searched.
				if(((fieldinfo != null) || (type == null)))
				{
					break;
				}
			}
			if ( fieldinfo != null )
			{
				// A null field value means no handlers are attached, and the method then returns
				// null rather than an empty array.
				Delegate adelegate = (Delegate)fieldinfo.GetValue( aobject );
				if ( adelegate != null )
				{
					return adelegate.GetInvocationList();
				}
			}
			return null;
		}


		/// <summary>
		/// Get's the length of an event's delegate invocation list.
		/// </summary>
		public static int GetInvocationListLength( Object aobject, string astringEvent )
		{
			// Null from the lookup, whether the field is missing or has no handlers, is counted as
			// zero.
			Delegate[] delegates = GetInvocationList( aobject, astringEvent );
			if( delegates != null )
			{
				return delegates.Length;
			}
			else
			{
				return 0;
			}
		}


		/// <summary>
		/// Adds a delegate to an event's invocation list.
		/// </summary>
		/// <param name="aobj">An object</param>
		/// <param name="adelegate">The delegate to add.</param>
		/// <param name="aevent">The delegate event.</param>
		/// <remarks>
		/// Here's a concrete example:
		/// 
		/// AddDelegateToInvocationList( m_cutter, (InfoChangedEvent)OnInfoCutterChanged, "InfoChanged" );
		/// </remarks>
		public static void AddDelegateToInvocationList( object aobj, Delegate adelegate, string aevent )
		{
			// Get the method.
			MethodInfo info = aobj.GetType().GetMethod( "add_" + aevent );

			//Invoke the method.
			info.Invoke( aobj, new object[] { adelegate } );
		}


		/// <summary>
		/// Removes a delegate from an event's invocation list.
		/// </summary>
		/// <param name="aobj">An object</param>
		/// <param name="adelegate">The delegate to remove.</param>
		/// <param name="aevent">The delegate event.</param>
		/// <remarks>
		/// Here's a concrete example:
		/// 
		/// RemoveDelegateFromInvocationList( m_cutter, OnInfoCutterChanged, "InfoChanged" );
		/// </remarks>
		public static void RemoveDelegateFromInvocationList( object aobj, Delegate adelegate, string aevent )
		{
			// Get the method.
			MethodInfo info = aobj.GetType().GetMethod( "remove_" + aevent );

			//Invoke the method.
			info.Invoke( aobj, new object[] { adelegate } );
		}

		/// <summary>
		/// Get the vale of the specified property in the given object.
		/// </summary>
		/// <param name="aobject">The object from which to get the property value</param>
		/// <param name="asProperty">The name of the property to get</param>
		/// <returns>The value of the specified property in the given object.</returns>
		public static object GetProperty(object aobject, string asProperty)
		{
			// GetProperty finds only public properties by this name.
			PropertyInfo info = aobject.GetType().GetProperty( asProperty );
			return info.GetValue( aobject, null );
		}


		/// <summary>
		/// Sets the value of the specified property in the given object.
		/// </summary>
		/// <param name="aobject">The object in which to set the property value</param>
		/// <param name="asProperty">The name of the property to set</param>
		/// <param name="aoValue">The value to set on the specified property.</param>
		public static void SetProperty( ref object aobject, string asProperty, object aoValue )
		{
			// The object is passed by ref, but only its property is changed and the reference
			// itself is left as passed.
			PropertyInfo info = aobject.GetType().GetProperty( asProperty );
			info.SetValue( aobject, aoValue, null );
		}

		/// <summary>
		/// Determines if an object is blank.
		/// </summary>
		/// <param name="aobject">An object</param>
		/// <returns>True if the object is null or blank.</returns>
		/// <remarks>Only compares for a blank object if the object is a string.</remarks>
		public static bool IsBlank( object aobject )
		{
			// Only strings can be blank, so any other non-null object, including an empty
			// collection, counts as not blank.
			if ( aobject == null )
				return true;
			else if ( aobject is string )
				return StringLibrary.IsBlank( (string)aobject );

			return false;
		}



		//////////////////////////////////////////////////////////////////////
		// CTOR
		//////////////////////////////////////////////////////////////////////

		private ObjectLibrary()
		{
		}
	}
}
