using System;

using Bentley.Exceptions;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;

using Bentley.EngineeringContent.Utility;
using Bentley.EngineeringContent.SelectionCriteria;

namespace Bentley.EngineeringContent.Storage
{
	#region ECEventArgs definitions

	/// <summary>
	/// <para>The <see cref="ECRetrievingObjectEventArgs"/> class defines the interface for EC RetrievingObject events.</para>
	/// <para>BEP - Internal class.</para>
	/// </summary>
	[Serializable]
	public class ECRetrievingObjectEventArgs : ECCancelableEventArgs
	{
		/// <summary>
		/// Set only by the constructor and exposed read-only, so handlers can read which cached
		/// instance is being fetched but cannot swap it.
		/// </summary>
		private IECInstanceReference m_instanceRef;

		/// <summary>
		/// Gets a reference to a local, cached EC instance.
		/// </summary>
		public IECInstanceReference InstanceRef
		{
			get { return m_instanceRef; }
		}

		/// <summary>
		/// Stays null until a handler supplies the remote object, so a null Result after the event
		/// means no handler provided one.
		/// </summary>
		private IECInstance m_result;

		/// <summary>
		/// Gets or sets the remote object that is associated with the cached EC instance.
		/// </summary>
		public IECInstance Result
		{
			get
			{
				return m_result;
			}
			set
			{
				m_result = value;
			}
		}

		/// <summary>
		/// Initializes a new ECRetrievingObjectEventArgs.
		/// </summary>
		public ECRetrievingObjectEventArgs( IECInstanceReference instanceRef )
		{
			// Stored as passed with no null check; a null reference reaches handlers unchanged.
			m_instanceRef = instanceRef;
			m_result = null;
		}
	}

	/// <summary>
	/// <para>The <see cref="ECGeneratedClassForSchemaEventArgs"/> class defines the interface for EC GeneratedClassForSchema events.</para>
	/// <para>BEP - Internal class.</para>
	/// </summary>
	[Serializable]
	public class ECGeneratedClassForSchemaEventArgs : EventArgs
	{
		/// <summary>
		/// Gets a value indicating whether the ECClass is updated by the event handler.  If true
		/// the ECClass will be added to the ECSchema, otherwise not.
		/// </summary>
		public bool ClassWasUpdatedByEventHandler;

		/// <summary>
		/// Gets or sets a value intending whether to process the list of ECClass(es) in any additional 
		/// steps, after adding this class to the schema which is currently being processed.  If set to 
		/// true then this will be the last ECClass added to the schema.
		/// </summary>
		public bool StopProcessingAfterAddingThisClass;

		/// <summary>
		/// Gets or sets a valuse intending whether to remove this ECClass from the list of ECClass(es) to
		/// an ECSchema.  If true this ECClass will be removed to the list of ECClass(es)
		/// that will be added to the ECSchema, and the list of ECClass(es) will continue to processed.
		/// </summary>
		public bool RemoveThisClassAndContinueProcessing;

		/// <summary>
		/// Starts null; a handler that sets ClassWasUpdatedByEventHandler is expected to put its
		/// class here.
		/// </summary>
		private IECClass m_generatedECClass;

		/// <summary>
		/// Gets or sets an ECClass that will be used to describe one or more EC remote data providers.
		/// </summary>
		public IECClass GeneratedECClass
		{
			get
			{
				return m_generatedECClass;
			}
			set
			{
				m_generatedECClass = value;
			}
		}

		/// <summary>
		/// Initializes the ECGeneratedClassForSchemaEventArgs.
		/// </summary>
		public ECGeneratedClassForSchemaEventArgs()
		{
			// The three public flags are left at their default of false, so by default the class
			// is neither stopped on nor removed.
			m_generatedECClass = null;
		}
	}

	/// <summary>
	/// <para>The <see cref="ECGeneratingClassForSchemaEventArgs"/> class defines the interface for EC GeneratingClassForSchema events.</para>
	/// <para>BEP - Internal class.</para>
	/// </summary>
	[Serializable]
	public class ECGeneratingClassForSchemaEventArgs : EventArgs
	{
		/// <summary>
		/// Read-only input describing the class to build; only the constructor sets it.
		/// </summary>
		private IECClass m_classDeterminant;
		
		/// <summary>
		/// Gets the ECClass defines the name of the ECClass, the number of ECClass(es)
		/// from which this ECClass is derived, and the presence of per-feature ECProperties.
		/// </summary>
		public IECClass ClassDeterminant
		{
			get
			{
				return m_classDeterminant;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the event was handled.  If true than a default ECClass
		/// will not be created.  If false than the ECClass will be added to the ECSchema.
		/// </summary>
		public bool ClassWasGeneratedByEventHandler;

		/// <summary>
		/// Gets or sets a value intending whether to process the list of ECClass(es) in any additional 
		/// steps, after adding this class to the schema which is currently being processed.  If set to 
		/// true then this will be the last ECClass added to the schema.
		/// </summary>
		public bool StopProcessingAfterAddingThisClass;

		/// <summary>
		/// Gets or sets a value intending whether to skip this ECClass from the list of ECClass(es) to
		/// an ECSchema.  If true this ECClass will be skipped and will not be added to the list
		/// of ECClass(es) that will be added to the ECSchema, and the list of ECClass(es) will continue
		/// to processed.
		/// </summary>
		public bool SkipThisClassAndContinueProcessing;

		/// <summary>
		/// Null until a handler generates a class, which is when ClassWasGeneratedByEventHandler
		/// should also be true.
		/// </summary>
		private IECClass m_generatedECClass;

		/// <summary>
		/// Gets or sets an ECClass that will be used to describe one or more EC remote data providers.
		/// </summary>
		public IECClass GeneratedECClass
		{
			get
			{
				return m_generatedECClass;
			}
			set
			{
				m_generatedECClass = value;
			}
		}

		/// <summary>
		/// Initializes a new ECGeneratingClassForSchemaEventArgs.
		/// </summary>
		public ECGeneratingClassForSchemaEventArgs( IECClass classDeterminant )
		{
			m_generatedECClass = null;
			// The determinant is kept as passed, with no null check.
			m_classDeterminant = classDeterminant;
		}
	}

	/// <summary>
	/// <para>The <see cref="ECRetrievedSchemaEventArgs"/> class defines the interface for EC RetrievedSchema events.</para>
	/// <para>BEP - Internal class.</para>
	/// </summary>
	[Serializable]
	public class ECRetrievedSchemaEventArgs : EventArgs
	{
		/// <summary>
		/// Gets a value indicating whether the caller-provided IECSchema is updated by the event handler.
		/// If true the caller-provided IECSchema will be used, otherwise IECStorage will provide an IECSchema.
		/// </summary>
		public bool SchemaUpdatedByHandler;

		/// <summary>
		/// Unlike the other event args, this one starts with the caller's schema rather than null,
		/// so handlers edit or replace an existing schema.
		/// </summary>
		private IECSchema m_generatedECSchema;

		/// <summary>
		/// Gets or sets an ECSchema that will be used to describe one or more EC remote data providers.
		/// </summary>
		public IECSchema GeneratedECSchema
		{
			get
			{
				return m_generatedECSchema;
			}
			set
			{
				m_generatedECSchema = value;
			}
		}

		/// <summary>
		/// Initializes the ECRetrievedSchemaEventArgs.
		/// </summary>
		/// <param name="generatedSchema">
		/// Container for EC base classes.  If empty, then IECStorage will implement
		/// a default EC base class, and set its properties based on the remote data
		/// provider.
		/// </param>
		public ECRetrievedSchemaEventArgs( IECSchema generatedSchema )
		{
			// SchemaUpdatedByHandler starts false, so the storage supplies its own schema unless a
			// handler opts in.
			m_generatedECSchema = generatedSchema;
		}
	}

	/// <summary>
	/// <para>The <see cref="ECRetrievingSchemaEventArgs"/> class defines the interface for EC RetrievingSchema events.</para>
	/// <para>BEP - Internal class.</para>
	/// </summary>
	[Serializable]
	public class ECRetrievingSchemaEventArgs : EventArgs
	{
		/// <summary>
		/// Gets a value indicating whether the IECSchema is updated by the event handler.  If true the 
		/// IECSchema will be used, otherwise the IECStorage will use a default IECSchema.
		/// </summary>
		public bool SchemaGeneratedByHandler;

		/// <summary>
		/// This holds the array reference the caller passed, so later changes to that array's
		/// elements show through this property.
		/// </summary>
		private IECInstance[] m_classDeterminants;

		/// <summary>
		/// Gets the ECClasses which defines the set of ECSchemas that will be retrieved.
		/// </summary>
		public IECInstance[] ClassDeterminants
		{
			get
			{
				return m_classDeterminants;
			}
		}

		/// <summary>
		/// Null until a handler builds a schema; it is read together with SchemaGeneratedByHandler.
		/// </summary>
		private IECSchema m_generatedECSchema;
		
		/// <summary>
		/// Gets or sets an ECSchema that will be used to describe one or more EC remote data providers.
		/// </summary>
		public IECSchema GeneratedECSchema
		{
			get
			{
				return m_generatedECSchema;
			}
			set
			{
				m_generatedECSchema = value;
			}
		}

		/// <summary>
		/// Initializes the ECRetrievingSchemaEventArgs.
		/// </summary>
		/// <param name="classDeterminants">
		/// Container for elements the EC storage layer will use to determine the
		/// the set of ECSchemaClasses it will construct.
		/// </param>
		public ECRetrievingSchemaEventArgs( IECInstance[] classDeterminants )
		{
			m_generatedECSchema = null;
			// The determinants array is stored without a null or empty check.
			m_classDeterminants = classDeterminants;
		}
	}
	#endregion ECEventArgs definitions
}
