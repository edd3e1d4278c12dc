/*
 * Keeps a project's list of user notifications and reports every change to the project manager.
 * Notifications can be added, inserted, removed and cleared directly, or staged in an intermediate
 * list and posted as one batch. Duplicate detection compares element type, scenario, element id,
 * message key and source key, unless the notification opts out or IgnoreDuplicates is set. Field
 * metadata for showing the list is built lazily into a field collection and a name-keyed table;
 * Reinitialize and Dispose drop both. Storage writes only a HasMessages flag, and reading a true
 * flag adds one corrupt-model-version warning rather than restoring messages. Change events reach
 * the project manager only when EventsEnabled is set, no test unit is running, and AutoRefresh or
 * a forced refresh allows it.
 */
#region Using Directives

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

using System;
using System.Collections;

#endregion

namespace Syrofen.Framework.Manager
{
	public class UserNotificationManager : SelectableObjectListManagerBase,
		IUserNotificationManager
	{
		#region Fields
		
		/// <summary>
		/// Ordered fields for the list, filled by InitializeFields; null until first needed and
		/// after Reinitialize or Dispose.
		/// </summary>
		FieldCollection m_collectionFields;
		/// <summary>
		/// The same fields keyed by name for Field lookups; it is always created, filled and
		/// dropped together with m_collectionFields.
		/// </summary>
		IDictionary m_dictionaryFields;
		IProjectManager m_managerProject;
		IProject m_projectOwner;
		/// <summary>
		/// Messages staged by AddIntermediateMessage(s); created on first access through
		/// IntermediateMessages.
		/// </summary>
		IList m_listIntermediateMessages;
		/// <summary>
		/// When true, Contains returns false, so no added notification is rejected as a duplicate.
		/// </summary>
		bool m_boolIgnoreDuplicates;
		/// <summary>
		/// When false, ordinary change events are withheld; Refresh still gets through with its
		/// override flag.
		/// </summary>
		bool m_boolAutoRefresh = true;
		bool m_boolEventsEnabled = true;

		/// <summary>
		/// Positional indexes that match the ten-argument layout NewElement reads in its case 10.
		/// </summary>
		const int ELEMENTTYPE = 0;
		const int NOTIFICATIONLEVEL = 1;
		const int MESSAGEKEY = 2;
		const int SOURCEKEY = 3;
		const int ELEMENTID = 4;
		const int HELPID = 5;
		const int SCENARIOID = 6;
		const int PARAMETERS = 7;
		const int UNITS = 8;
		const int FORMATTERS = 9;
		#endregion
		
		/// <summary>
		/// Uses the non-alerts mode, which fixes Id and the value Read passes when it builds its
		/// warning.
		/// </summary>
		public UserNotificationManager(IProjectManager amanagerProject,
			IProject aprojectOwner) : this(amanagerProject, aprojectOwner, false)
		{ }
		
		public UserNotificationManager(IProjectManager amanagerProject,
		                               IProject aprojectOwner,
		                               bool isAlertAndAlarms)
		{
			m_managerProject = amanagerProject;
			m_projectOwner = aprojectOwner;
			// Only the constructor sets the mode; the property's setter is private.
			IsAlertsAndAlarmgs = isAlertAndAlarms;
		}

		/// <summary>
		/// A staged message is not in the list and raises no event until PostMessages runs.
		/// </summary>
		public void AddIntermediateMessage(IUserNotification amessage)
		{
			IntermediateMessages.Add(amessage);
		}

		/// <summary>
		/// The cast holds because IntermediateMessages always creates an ArrayList.
		/// </summary>
		public void AddIntermediateMessages(IList alistMessages)
		{
			((ArrayList)IntermediateMessages).AddRange(alistMessages);
		}

		/// <summary>
		/// The result tells whether anything was staged, not whether anything was added: staged
		/// duplicates that AddRange drops still count. Refresh then sends an ItemsReset even when
		/// AutoRefresh is off.
		/// </summary>
		public bool PostMessages()
		{
			bool boolMessagesPosted = IntermediateMessages.Count > 0;
			AddRange(IntermediateMessages);
			IntermediateMessages.Clear();
			Refresh();
			return boolMessagesPosted;
		}

		/// <summary>
		/// Builds the fields on the first call and returns the cached collection afterwards.
		/// </summary>
		public override FieldCollection SupportedFields()
		{
			if (FieldCollection == null)
			{
				InitializeFields();
			}
			
			return FieldCollection;
		}

		/// <summary>
		/// The new project matters because the ElementType, Label and ScenarioId fields depend on
		/// whether it is a domain project, so the caches are dropped and rebuilt on the next Field
		/// or SupportedFields call. Notifications and staged messages stay.
		/// </summary>
		public void Reinitialize(IProject project)
		{
			m_projectOwner = project;
			m_collectionFields = null;
			m_dictionaryFields = null;
		}

		/// <summary>
		/// The base adds a default element; its returned index is the one reported in the
		/// ItemsAdded event.
		/// </summary>
		public override int Add()
		{
			IList ilistIndices = new ArrayList(1);
			int iIndex = base.Add();

			ilistIndices.Add(iIndex);
			OnUserNotificationsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, ilistIndices));
			
			return iIndex;
		}

		/// <summary>
		/// One argument is taken as a ready notification and skipped when Contains finds a match,
		/// which returns null and raises no event. More than one argument lets the base build a new
		/// notification through NewElement with no duplicate check. An empty array adds nothing and
		/// returns null.
		/// </summary>
		public override object Add(object[] aarrayArgs)
		{
			IList indices = new ArrayList(1);
			object vIndex = null;
			bool boolAdd = false;

			if(aarrayArgs.Length == 1 && !Contains((IUserNotification)aarrayArgs[0]))
			{
				vIndex = base.Add(aarrayArgs);
				boolAdd = true;
			}
			else if(aarrayArgs.Length > 1)
			{
				vIndex = base.Add(aarrayArgs);
				boolAdd = true;
			}
			
			if(boolAdd)
			{
				// The reported index is Count - 1, which matches the new item only when the base
				// appends it at the end.
				indices.Add(this.Count - 1);
				OnUserNotificationsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, indices));
			}
			
			return vIndex;
		}

		/// <summary>
		/// Scans every element, so each check costs time in proportion to the list length. Two
		/// notifications that share element type, scenario id, element id, message key and source
		/// key count as duplicates even when their levels or parameters differ.
		/// </summary>
		public bool Contains(IUserNotification ausernotification)
		{
			if(ausernotification.ExcludeFromDuplicateProcessing)
			{
				return false;
			}
			
			if(IgnoreDuplicates)
			{
				return false;
			}
			
			bool bExists = false;

			foreach(IUserNotification notification in this.Elements())
			{
				if(notification.ElementType == ausernotification.ElementType &&
				   notification.ScenarioId == ausernotification.ScenarioId &&
				   notification.ElementId == ausernotification.ElementId &&
				   notification.MessageKey == ausernotification.MessageKey &&
				   notification.SourceKey == ausernotification.SourceKey )
				{
					bExists = true;
					break;
				}
			}
			return bExists;
		}

		/// <summary>
		/// Builds an Error notification under the ApplicationError key, following the case-10
		/// layout in NewElement: element type 0, scenario -1, null help id, element -1, and the
		/// exception message as its single unitless parameter. Because it goes through Add, a
		/// second exception from the same source counts as a duplicate unless the notification opts
		/// out of duplicate processing.
		/// </summary>
		public void AddException(System.Exception aexception, string astringSource)
		{
			UserNotificationBase userNotifications = 
				new StandardUserNotification(0,        
					NotificationLevel.Error,
					MessageKeys.ApplicationError.ToString(),
					astringSource, 
					-1,
					null,
					-1, 
					new object[]{ aexception.Message },
					new Unit[]{ Unit.None }, 
					new string[1]);

			Add(new object[] { userNotifications });
		}

		/// <summary>
		/// Inserting performs no duplicate check, and the event reports the requested position.
		/// </summary>
		public override object Insert(int position, object[] aarrayArgs)
		{
			IList indices = new ArrayList(1);
			object vIndex = base.Insert(position, aarrayArgs);
			
			indices.Add(position);
			OnUserNotificationsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, indices));
			
			return vIndex;
		}

		/// <summary>
		/// The base removes the item first; the event then reports the index that was removed.
		/// </summary>
		public override void Delete(int aiIndex)
		{
			IList indices = new ArrayList(1);

			base.Delete(aiIndex);
			indices.Add(aiIndex);
			
			OnUserNotificationsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsRemoved, indices));
		}

		public int[] AddRange(IList alistUserNotifications)
		{
			return AddRange((IEnumerable)alistUserNotifications);
		}

		/// <summary>
		/// Items already added by this call are in the list, so duplicates within the incoming
		/// batch are also dropped. Because ListManager.Add appends, the new indices form one run
		/// from the old count: with 3 items and 4 incoming, one of them a duplicate, the result is
		/// [3, 4, 5]. No event is sent when nothing was added.
		/// </summary>
		public int[] AddRange(IEnumerable alistUserNotifications)
		{
			ResetCache();
			
			int count = this.Count;
			
			foreach(IUserNotification notification in alistUserNotifications)
			{
				if(!Contains(notification))
				{
					ListManager.Add( notification );
				}
			}
			
			int addedCount = this.Count - count;
			int[] ints = new int[addedCount];
			
			for(int i = 0; i < addedCount; i++)
			{
				ints[i] = count + i;
			}
			
			if(ints.Length > 0)
			{
				OnUserNotificationsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, new ArrayList(ints)));
			}
			
			return ints;
		}

		/// <summary>
		/// Each item counts as one progress step. An abort stops the loop after the current item,
		/// but the items already added stay and are reported, and EndTask is still called.
		/// </summary>
		public int[] AddRange(IList alistUserNotifications, IProgressIndicator progressIndicator)
		{
			ResetCache();
			
			int count = this.Count;

			if( progressIndicator != null )
			{
				progressIndicator.BeginTask(alistUserNotifications.Count);
			}
			
			foreach(IUserNotification notification in alistUserNotifications)
			{
				if(!Contains(notification))
				{
					ListManager.Add( notification );
				}
				
				if( progressIndicator != null )
				{
					if( progressIndicator.IsAborted )
					{
						break;
					}
					progressIndicator.IncrementStep(); 
				}
			}
			
			int addedCount = this.Count - count;
			int[] ints = new int[addedCount];
			
			for(int i = 0; i < addedCount; i++)
			{
				ints[i] = count + i;
			}
			
			if(ints.Length > 0)
			{
				OnUserNotificationsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, new ArrayList(ints)));
			}

			if( progressIndicator != null )
			{
				progressIndicator.EndTask();
			}
			
			return ints;
		}

		/// <summary>
		/// Sorts the caller's array in place, then removes from the highest index so that earlier
		/// removals do not shift later ones: [5, 2] becomes [2, 5], and index 5 goes before 2. The
		/// event carries the sorted array, and an empty array still raises ItemsRemoved.
		/// </summary>
		public void RemoveRange(int[] aintIndices)
		{
			Array.Sort(aintIndices, 0, aintIndices.Length);
			
			for(int i = aintIndices.Length - 1; i > -1; i--)
			{
				ListManager.RemoveAt(aintIndices[i]);
			}
			
			OnUserNotificationsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsRemoved, aintIndices));
		}

		/// <summary>
		/// Matches on source key; a notification with ScenarioId -1 matches every scenario. Indices
		/// are gathered in one ascending pass before anything is removed.
		/// </summary>
		public void RemoveRange(string astringSourceKey, int aintScenarioId)
		{
			IList removalItems = new ArrayList(this.Count);
			
			for(int i = 0; i < this.Count; i++)
			{
				IUserNotification notification = (IUserNotification)ListManager[i];
				
				if( (notification.SourceKey == astringSourceKey))
				{
					if( notification.ScenarioId == aintScenarioId || notification.ScenarioId == -1 )
					{
						removalItems.Add(i);
					}
				}
			}
			
			if( removalItems.Count > 0 )
			{
				RemoveRange( (int[])((ArrayList)removalItems).ToArray(typeof(System.Int32)) );
			}
		}

		/// <summary>
		/// Same scenario rule as the source-keyed overload, applied to every source.
		/// </summary>
		public void RemoveRange( int aintScenarioId )
		{
			IList removalItems = new ArrayList(this.Count);

			for(int i = 0; i < this.Count; i++)
			{
				IUserNotification notification = (IUserNotification)ListManager[i];
				
				if( notification.ScenarioId == aintScenarioId || notification.ScenarioId == -1 )
				{
					removalItems.Add(i);
				}
			}

			if( removalItems.Count > 0 )
			{
				RemoveRange( (int[])((ArrayList)removalItems).ToArray(typeof(System.Int32)) );
			}
		}

		/// <summary>
		/// The override flag bypasses AutoRefresh but not EventsEnabled or the test-unit check.
		/// </summary>
		public void Refresh()
		{
			OnUserNotificationsChanged(new ItemsChangedEventArgs( ItemChangeType.ItemsReset, new ArrayList() ), true );
		}

		public string GetMessageFor(int aintIndex)
		{
			System.Collections.IList notificationList = Elements();
			return GetMessageFor( (IUserNotification)notificationList[aintIndex] );
		}

		/// <summary>
		/// Looks up the text for the message key and fills in the parameters as formatted by
		/// GetStringParameters.
		/// </summary>
		public string GetMessageFor(IUserNotification ausernotification)
		{
			return TextManager.Current[ ausernotification.MessageKey,
			       GetStringParameters(ausernotification) ];
		}

		/// <summary>
		/// Drops the owner project and field caches; the notifications and the project manager
		/// reference stay.
		/// </summary>
		public void Dispose()
		{
			m_projectOwner = null;
			m_collectionFields = null;
			m_dictionaryFields = null;
		}

		/// <summary>
		/// No notifications are written, only whether at least one has a source outside the listed
		/// validation and file sources. A list that holds only such messages writes false.
		/// </summary>
		public void Write(IStorageWriteStream astream)
		{
			IStorageXmlWriteStream storestreamXml = (IStorageXmlWriteStream)astream;
			
			bool atLeastOneMessageCanBeWritten = false;
			
			for( int i = 0; i < Count; i++ )
			{
				IUserNotification  Message = (IUserNotification)Elements()[i];
				
				if( Message.SourceKey != "HydraulicsValidationSource" &&
                    Message.SourceKey != "HydrologyValidationSource" &&
				    Message.SourceKey != "IdahoInputValidation" &&
				    Message.SourceKey != "ProjectFileSource" &&
				    Message.SourceKey != "SewerCADImportValidation" &&
                    Message.SourceKey != "SwmmImportValidation" &&
				    Message.SourceKey != "SwmmValidationSource" )
				{
					atLeastOneMessageCanBeWritten = true;
					break;
				}
			}
			
			storestreamXml.WriteAttribute( "HasMessages", atLeastOneMessageCanBeWritten );
		}

		public void Read(IStorageReadStream astream, int aiVersion)
		{
			IStorageXmlReadStream readstreamXml = (IStorageXmlReadStream)astream;

			// A missing attribute reads as false, so nothing is added.
			bool hasMessages = readstreamXml.ReadBooleanAttribute( "HasMessages", false );
			if ( hasMessages )
			{
				IUserNotification corruptedVersionNotification = null;
				// The two notifications differ only in the fifth argument, -2 or -3, chosen by
				// mode.
				if( !IsAlertsAndAlarmgs )
				{
					corruptedVersionNotification = new CalculationUserNotification(
						-1,
						NotificationLevel.Warning,
						MessageKeys.CorruptModelVersion.ToString(),
						"ProjectFileSource",
						-2,
						string.Empty,
						-1,
						new object[0],
						new Unit[0],
						new string[0],
						-1);
				}
				else
				{
					corruptedVersionNotification = new CalculationUserNotification(
						-1,
						NotificationLevel.Warning,
						MessageKeys.CorruptModelVersion.ToString(),
						"ProjectFileSource",
						-3,
						string.Empty,
						-1,
						new object[0],
						new Unit[0],
						new string[0],
						-1);
				}
			
				// Added straight to Elements, so it gets no duplicate check and raises no change
				// event. Its source is ProjectFileSource, which Write skips, so this warning alone
				// gives HasMessages false on the next save.
				Elements().Add( corruptedVersionNotification );
			}
		}

		public void PostRead()
		{
		}
		#region Properties
		public override Type ElementType
		{
			get { return typeof (IUserNotification); }
		}

		public IProject Project
		{
			get { return m_projectOwner; }
		}

		public bool AutoRefresh
		{
			get { return m_boolAutoRefresh; }
			set { m_boolAutoRefresh = value; }
		}

		public bool EventsEnabled
		{
			get { return m_boolEventsEnabled; }
			set { m_boolEventsEnabled = value; }
		}

		public bool IgnoreDuplicates
		{
			get { return m_boolIgnoreDuplicates; }
			set { m_boolIgnoreDuplicates = value; }
		}

		public string Name
		{
			get {return "UserNotificationManager";}
		}

		/// <summary>
		/// Returns one of two fixed ids depending on IsAlertsAndAlarmgs.
		/// </summary>
		public int Id
		{
			get { return IsAlertsAndAlarmgs ? 57 : 33; }
		}

		public int Version
		{
			get { return 1; }
		}

		public bool LazyRead
		{
			get { return false; }
		}
		
		public bool IsAlertsAndAlarmgs
		{
			get;
			private set;
		}
		#endregion
		
		/// <summary>
		/// A single argument that is already a notification is returned as it is. 4, 5, 6, 7 or 10
		/// arguments build a StandardUserNotification from a growing prefix of the same positional
		/// layout. Any other count, or a single argument of another type, yields null. A wrongly
		/// typed argument makes the casts throw InvalidCastException.
		/// </summary>
		protected override object NewElement(object[] aarrayArgs)
		{
			if(aarrayArgs == null)
			{
				throw new InvalidOperationException("No parameters provided.");
			}
			
			if(aarrayArgs != null && aarrayArgs.Length == 0)
			{
				throw new InvalidOperationException("No parameters provided.");
			}

			switch(aarrayArgs.Length)
			{
				case 1:
					if(aarrayArgs[0] is IUserNotification)
					{
						return aarrayArgs[0];
					}
					break;
				case 4:
					return new StandardUserNotification(
						(int)aarrayArgs[0],									//User Notification Subject ElementType
						(NotificationLevel)aarrayArgs[1],					//NotificationLevel
						(string)aarrayArgs[2],								//Message Key
						(string)aarrayArgs[3]								//Source
						);
				case 5:
					return new StandardUserNotification(
						(int)aarrayArgs[0],									//User Notification Subject ElementType
						(NotificationLevel)aarrayArgs[1],					//NotificationLevel
						(string)aarrayArgs[2],								//Message Key
						(string)aarrayArgs[3],								//Notification Source
						(int)aarrayArgs[4]									//Scenario ID
						);
				case 6:
					return new StandardUserNotification(
						(int)aarrayArgs[0],									//User Notification Subject ElementType
						(NotificationLevel)aarrayArgs[1],					//NotificationLevel
						(string)aarrayArgs[2],								//Message Key
						(string)aarrayArgs[3],								//Notification Source
						(int)aarrayArgs[4],									//Scenario ID
						(string)aarrayArgs[5]								//Help Id
						);
				case 7:
					return new StandardUserNotification(
						(int)aarrayArgs[0],									//User Notification Subject ElementType
						(NotificationLevel)aarrayArgs[1],					//NotificationLevel
						(string)aarrayArgs[2],								//Message Key
						(string)aarrayArgs[3],								//Notification Source
						(int)aarrayArgs[4],									//Scenario ID
						(string)aarrayArgs[5],								//HelpID
						(int)aarrayArgs[6]									//Element ID
						);
				case 10:
					return new StandardUserNotification(
						(int)aarrayArgs[0],									//User Notification Subject ElementType
						(NotificationLevel)aarrayArgs[1],					//NotificationLevel
						(string)aarrayArgs[2],								//Message Key
						(string)aarrayArgs[3],								//Notification Source
						(int)aarrayArgs[4],									//Scenario ID
						(string)aarrayArgs[5],								//HelpID
						(int)aarrayArgs[6],									//Element ID
						(object[])aarrayArgs[7],							//Parameters
						(Unit[])aarrayArgs[8],								//Units
						(string[]) aarrayArgs[9]							//Formatters
						);
			}

			return null;
		}
		protected override void SetDefaultValues(int aiPosition)
		{
		}

		/// <summary>
		/// Rebuilds when the table is missing or empty; an unknown name gives null, because the
		/// Hashtable indexer returns null for a missing key.
		/// </summary>
		public IField Field(string astringName)
		{
			if(FieldTable == null || (FieldTable != null && FieldTable.Count == 0))
			{
				InitializeFields();
			}

			return (IField)FieldTable[astringName];
		}

		/// <summary>
		/// The ItemsReset here has no override, so it is withheld when AutoRefresh is off. Staged
		/// messages are not cleared.
		/// </summary>
		public void Clear()
		{
			ListManager.Clear();
			OnUserNotificationsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}

		/// <summary>
		/// Always throws; positional inserts must pass the construction arguments.
		/// </summary>
		public int Insert(int position)
		{
			throw new InvalidOperationException("Must use Insert(int, Object[]) overload.");
		}

		/// <summary>
		/// Only domain projects have their time-step field reset, and calling Field may build the
		/// whole field set first.
		/// </summary>
		void ResetCache()
		{
			if( Project is IDomainProject &&
			    Field( "TimeStepIndex" ) != null )
			{
				((TimeIndexField)Field( "TimeStepIndex" )).Reset();
			}
		}

		/// <summary>
		/// The array is sized by Parameters, but the loop runs over WorkingUnits. A unitless value
		/// uses plain ToString. With a formatter key, the value must be a boxed double and is
		/// converted by the project's formatter and labelled with its display unit. Without a key,
		/// the raw value gets the unit's short label. Slots past WorkingUnits, or those whose
		/// formatter lookup returns null, stay null.
		/// </summary>
		string[] GetStringParameters(IUserNotification ausernotification)
		{	
			string[] aryStringsParameters = new string[ausernotification.Parameters.Length];
			for(int i = 0; i < ausernotification.WorkingUnits.Length; ++i)
			{
				Unit unit = ausernotification.WorkingUnits[i];
				if(unit == Unit.None)
					aryStringsParameters[i] = ausernotification.Parameters[i].ToString();
				else
					if(i < ausernotification.NumericFormatterKeys.Length && ausernotification.NumericFormatterKeys[i] != null)
				{
					string			key = ausernotification.NumericFormatterKeys[i];
					NumericFormatter	formatter	= Project.NumericPresentationManager[ key ];
					if ( formatter != null )
					{
						aryStringsParameters[i] =
							TextManager.Current[
							"hfm.UserNotificationManagerStringParametersFormatterDisplayUnitLabel",
							formatter.StringFromDoubleUnit(
							(double)ausernotification.Parameters[i],
							ausernotification.WorkingUnits[i]), formatter.DisplayUnit.Label ].Trim();
					}
				}
				else
				{
					aryStringsParameters[i] =
						TextManager.Current[
						"hfm.UserNotificationManagerStringParametersFormatterDisplayUnitLabel",
						ausernotification.Parameters[i].ToString(),
						ausernotification.WorkingUnits[i].ShortLabel ].Trim();
				}
			}

			return aryStringsParameters;
		}

		/// <summary>
		/// Builds ten fields in a fixed order. Each table entry is taken as the last element of the
		/// collection, so every collection Add must stay directly before its matching table Add.
		/// ElementType and Label get the domain data-set getter only for domain projects, while the
		/// ScenarioId label always gets it, and the getter returns null otherwise.
		/// </summary>
		void InitializeFields()
		{

			//Each field needs to be constructed when a new base Element is added
			//and the fields collection is empty. Once the fields collection is populated
			//it doesn't change during program execution.

			if(m_collectionFields == null || FieldTable == null)
			{
				m_collectionFields = new FieldCollection(0x9);
				m_dictionaryFields = new Hashtable(0x9);
				
				FieldCollection.Add( new ObjectListAttributeModel(
						new DisconnectedAttributeDefinition(
						"MessageId",
						typeof(int),
						"MessageId",
						Unit.None,
						ChoiceValidaterFactory.Current.None(),
						"MessageId",
						TextManager.Current[ "domainStandardFieldsCategory" ],
						string.Empty,
						0),
						this,
						"MessageId" ) );
				FieldTable.Add("MessageId", FieldCollection[FieldCollection.Count - 1]);
				
				if( Project is IDomainProject )
				{
					FieldCollection.Add( new ElementTypeField( this, GetDomainDataSet ));
				}
				else
				{
					FieldCollection.Add( new ElementTypeField( this, null ));
				}
				FieldTable.Add("ElementType", FieldCollection[FieldCollection.Count - 1]);
				
				FieldCollection.Add( new ElementIDField(this));
				FieldTable.Add("ElementId", FieldCollection[FieldCollection.Count - 1]);
				
				if( Project is IDomainProject )
				{
					FieldCollection.Add( new LabelField(this, GetDomainDataSet));
				}
				else
				{
					FieldCollection.Add( new LabelField(this, null));
				}
				FieldTable.Add("Label", FieldCollection[FieldCollection.Count - 1]);
				
				FieldCollection.Add( new ObjectListAttributeModel(
						new DisconnectedAttributeDefinition(
						"HelpId",
						typeof(string),
						"HelpId"),
						this,
						"HelpId" ) );
				FieldTable.Add("HelpId", FieldCollection[FieldCollection.Count - 1]);
				
				FieldCollection.Add( new ObjectListAttributeModel(
						new DisconnectedAttributeDefinition(
						"Level",
						typeof(NotificationLevel),
						"Level"),
						this,
						"Level" ) );
				FieldTable.Add("Level", FieldCollection[FieldCollection.Count - 1]);
				
				FieldCollection.Add( new MessageKeyField(this) );
				FieldTable.Add("MessageKey", FieldCollection[FieldCollection.Count - 1]);

				FieldCollection.Add( new SourceKeyField(this) );
				FieldTable.Add("SourceKey", FieldCollection[FieldCollection.Count - 1]);
							
				FieldCollection.Add( new LabelField(this, GetDomainDataSet, "ScenarioId"));
				FieldTable.Add("ScenarioId", FieldCollection[FieldCollection.Count - 1]);

				FieldCollection.Add( GetTimeIndexField() );
				FieldTable.Add("TimeStepIndex", FieldCollection[FieldCollection.Count - 1]);
			}
		}

		/// <summary>
		/// Virtual, so a subclass can supply its own time-index field; ResetCache casts the field
		/// stored under TimeStepIndex back to TimeIndexField.
		/// </summary>
		protected virtual TimeIndexField GetTimeIndexField()
		{
			return new TimeIndexField(this);
		}

		#region Private Methods

		private void OnUserNotificationsChanged(ItemsChangedEventArgs aicea)
		{
			OnUserNotificationsChanged(aicea, false);
		}

		/// <summary>
		/// EventsEnabled and the test-unit check always win, and AutoRefresh gates the rest unless
		/// the caller forces the event.
		/// </summary>
		private void OnUserNotificationsChanged(ItemsChangedEventArgs aicea, bool aboolOverride)
		{
			if (!EventsEnabled || TestUnitPermission.IsTestUnitRunning() )
				return;
			if(AutoRefresh || aboolOverride)
			{
				((ProjectManagerBase)ProjectManager).NotifyUserNotificationsChanged ( Project, aicea );

			}
		}

		/// <summary>
		/// Returns null for projects that are not domain projects, and the fields built with this
		/// getter receive that null.
		/// </summary>
		private IDomainDataSet GetDomainDataSet()
		{
			if( Project is IDomainProject )
			{
				return ((IDomainProject)Project).DomainDataSet;
			}
			return null;
		}

		private IDictionary FieldTable
		{
			get { return m_dictionaryFields; }
		}

		private FieldCollection FieldCollection
		{
			get { return m_collectionFields; }
			set { m_collectionFields = value; }
		}

		private IProjectEventChannel ProjectEventChannel
		{
			get { return ProjectManager; }
		}

		private IProjectManager ProjectManager
		{
			get { return m_managerProject; }
		}

		/// <summary>
		/// Created lazily as an ArrayList, which is the type AddIntermediateMessages casts to.
		/// </summary>
		private IList IntermediateMessages
		{
			get
			{
				if (m_listIntermediateMessages == null)
				{
					m_listIntermediateMessages = new ArrayList();
				}
				return m_listIntermediateMessages;
			}
		}
		#endregion
	}
}
