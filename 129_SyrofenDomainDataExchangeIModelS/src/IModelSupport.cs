using System;
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Domain;


namespace Syrofen.Domain.DataExchange.IModel.Support
{
	#region Enumerations
	/// <summary>
	/// Kinds of schema the exchanged model data can follow.
	/// </summary>
	public enum SchemaType { Standard, Editor, Custom, Dictionary, Document };
	#endregion // Enumerations

	#region Interfaces
	/// <summary>
	/// Type tag paired with a value in IPropertyValue. Consumers read the tag to know how to
	/// interpret the boxed value.
	/// </summary>
	public enum PropertyType { INT, DOUBLE, STRING };

	/// <summary>
	/// Some actions/operations/methods do not have anything to test export. Interface is a work around.
	/// This will be used for those action to just export instead of attempting to test export. The interface
	/// and association method are used to avoid a lot of case statment checking.
	/// </summary>
	public interface ITestableExportAction { void TestExport(); }

	/**************************************************/
	/*              Custom Elements                   */
	/**************************************************/


	/// <summary>
	/// IFeature represents the container of a collection of IFeatureProperty's
	/// in the IModel
	/// </summary>
	public interface IFeature : ICustomAttributeContainer, IEquatable<IFeature>, INamable, ILabeled
	{
		List<IFeatureProperty> Properties { get; }

		/// <summary>
		/// Reports whether Properties carries data worth emitting, separate from the list itself,
		/// so an empty or absent list can be left out.
		/// </summary>
		bool PropertiesSpecified { get; }

		/// <summary>
		/// IList that represents the FlexTable properties of an IModel feature.
		/// </summary>
		IListManager FlexTableProperties { get; set; }
	}

	/// <summary>
	/// IFeatureProperty describes an attribute that is attached to an IFeature
	/// </summary>
	public interface IFeatureProperty : ICustomAttributeContainer, IEquatable<IFeatureProperty>, INamable
	{	
		/// <summary>
		/// IField that holds the schema definition (datatype) for this property.
		/// </summary>
		IField Field { get; }
	}

	/// <summary>
	/// This interface will marry type-info with the actual value of an IFeatureProperty
	/// </summary>
	public interface IPropertyValue
	{
        /// <summary>
        /// Must agree with the runtime type of Value, since readers cast Value by this tag.
        /// </summary>
        PropertyType TypeOfValue { get; set; }

        object Value { get; set; }
	}

	#endregion // Interfaces

	#region Helper Enumerations
	/// <summary>
	/// Internal kinds of progress step, one per progress-reporting call, so callers can dispatch on
	/// a value instead of checking each case.
	/// </summary>
	enum ProgressIndicationMethods {
		AddTask,
		BeginTask,
		Done,
		EndTask,
		IncrementStep,
		IncrementTask,
	}
	#endregion
}
