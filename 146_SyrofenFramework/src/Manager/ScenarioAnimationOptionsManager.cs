/*
 * Exposes one ScenarioAnimationOptions object, passed in at construction, as a list of editable
 * fields. Every field is an ObjectListAttributeModel that reads and writes the property of the
 * same name on the listed element. NewElement returns that same object each time, so any element
 * the base list adds is this instance, and CurrentElement reads the first one.
 */
using System;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Manager
{
	public class ScenarioAnimationOptionsManager : ObjectListManagerBase
	{
		ScenarioAnimationOptions m_scenarioAnimationOptions;

		/// <summary>
		/// The options object is kept as given and handed out by NewElement; nothing here copies
		/// it.
		/// </summary>
		public ScenarioAnimationOptionsManager(ScenarioAnimationOptions scenarioAnimationOptions)
		{
			m_scenarioAnimationOptions = scenarioAnimationOptions;
		}

		public override FieldCollection SupportedFields()
		{
			// A new collection with new field models is built on every call; nothing is cached.
			FieldCollection fields = new FieldCollection();
			
			// Thirteen fields are added: time, increment and delay position and label settings
			// first, then delay, enabled, play state, play type and time increment.
			fields.Add(NewTimePositionAttributeModel());
			fields.Add(NewTimeLabelAttributeModel());
			fields.Add(NewTimeMaximumPositionAttributeModel());

			fields.Add(NewIncrementPositionAttributeModel());
			fields.Add(NewIncrementLabelAttributeModel());

			fields.Add(NewDelayPositionAttributeModel());
			fields.Add(NewDelayLabelAttributeModel());
			fields.Add(NewDelayMaximumPositionAttributeModel());

			fields.Add(NewDelayAttributeModel());
			fields.Add(NewEnabledAttributeModel());

			fields.Add(NewPlayingStatusAttributeModel());
			fields.Add(NewPlayingTypeAttributeModel());

			fields.Add(NewIncrementAttributeModel());

			return fields;
		}

		public override Type ElementType
		{
			get
			{
				return typeof(ScenarioAnimationOptions);
			}
		}

		/// <summary>
		/// Casts element 0, so at least one element must have been added before this is read.
		/// </summary>
		public ScenarioAnimationOptions CurrentElement 
		{
			get
			{
				return (ScenarioAnimationOptions)(Elements())[(0)];
			}
		}

		protected override object NewElement(object[] aarrayArgs)
		{
			// aarrayArgs is ignored; the stored instance is returned instead of a new object.
			return m_scenarioAnimationOptions;
		}

		/// <summary>
		/// Left empty: the element returned by NewElement is an existing object, and its values are
		/// not reset.
		/// </summary>
		protected override void SetDefaultValues(int aiPosition)
		{
		}

		private IField NewTimePositionAttributeModel()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("TimePosition", typeof(Int32)), this, "TimePosition");
		}

		private IField NewTimeLabelAttributeModel()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("TimeLabel", typeof(String)), this, "TimeLabel");
		}

		private IField NewTimeMaximumPositionAttributeModel()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("TimeMaximumPosition", typeof(Int32)), this, "TimeMaximumPosition");
		}

		private IField NewIncrementPositionAttributeModel()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("IncrementPosition", typeof(Int32)), this, "IncrementPosition");
		}

		private IField NewIncrementLabelAttributeModel()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("IncrementLabel", typeof(String)), this, "IncrementLabel");
		}

		private IField NewDelayPositionAttributeModel()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("DelayPosition", typeof(Int32)), this, "DelayPosition");
		}

		private IField NewDelayLabelAttributeModel()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("DelayLabel", typeof(String)), this, "DelayLabel");
		}

		private IField NewDelayMaximumPositionAttributeModel()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("DelayMaximumPosition", typeof(Int32)), this, "DelayMaximumPosition");
		}

		private IField NewEnabledAttributeModel()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Enabled", typeof(Boolean)), this, "Enabled");
		}

		private IField NewDelayAttributeModel()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Delay", typeof(Int32)), this, "Delay");
		}

		/// <summary>
		/// The field type is the PlayState enumeration rather than a primitive type.
		/// </summary>
		private IField NewPlayingStatusAttributeModel()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("PlayingStatus", typeof(PlayState)), this, "PlayingStatus");
		}

		private IField NewPlayingTypeAttributeModel()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("PlayingType", typeof(PlayType)), this, "PlayingType");
		}

		/// <summary>
		/// Unlike the other fields, this one uses the longer DisconnectedAttributeDefinition
		/// constructor, which also passes a unit, a validator and the label key
		/// "ScenarioAnimationIncrementLabel"; its attribute and property name is "TimeIncrement".
		/// </summary>
		private IField NewIncrementAttributeModel()
		{
			return new ObjectListAttributeModel(new DisconnectedAttributeDefinition(
							"TimeIncrement", typeof(int), String.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), 
							"ScenarioAnimationIncrementLabel", String.Empty, String.Empty, -1), 
							this, "TimeIncrement");
		}
	}
}
