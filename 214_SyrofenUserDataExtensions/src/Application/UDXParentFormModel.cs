/*
 * Backs the main editing form: it checks the project's element definitions, builds the models for
 * the child editor forms, and persists the form's layout widths. Validate walks each root tree
 * node's element manager and shared manager. It posts notifications for duplicate names and for
 * formulas whose dependency lookup throws, then stores on the project the managers that hold
 * elements or deletions. The settings storage element is created with the form model and
 * registered with the form settings manager in the constructor. LoadUDXFormSettings later fills it
 * through that manager's Read.
 */
using System;
using System.Collections;

using Syrofen.UserDataExtensions.Domain;
using Syrofen.UserDataExtensions.EditorModel;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Support.Storage;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

namespace Syrofen.UserDataExtensions.Application
{
	/// <summary>
	/// Most members cast CurrentProject or ApplicationModel to the UDX-prefixed project and
	/// application types, so those casts throw InvalidCastException if other types are supplied.
	/// </summary>
	public class UDXParentFormModel: SyrofenParentFormModel
	{
		#region Fields

		/// <summary>
		/// Created with the instance so it exists before the constructor registers it; it keeps the
		/// field defaults until a Read replaces them.
		/// </summary>
		private UDXParentFormSettingsStorageElement m_elementUDXParentForm = new UDXParentFormSettingsStorageElement();

		#endregion Fields

		#region Constructors

		public UDXParentFormModel( IApplicationModel aapplicationmodel ):
			base( "UDXParentFormModel", aapplicationmodel )
		{
			this.InitializeFormSettings();
			// LoadUDXFormSettings relies on this registration having been done here.
			this.FormSettingsManager.Register( this.UDXFormSettings );
		}

		#endregion Constructors

		public void LoadUDXFormSettings()
    {
      // Overwrites the three widths with stored values; until then the defaults 300, 315 and 300
      // apply.
      FormSettingsManager.Read( UDXFormSettings );
    }

		public bool IsValidDataSource( string astringFilename )
		{
			return true;
		}

		/// <summary>
		/// Returns true only when every checked node manager, every per-element check and the
		/// project's shared manager pass. Any exception in the body is swallowed and reported as
		/// false, without a notification.
		/// </summary>
		public bool Validate()
		{
			bool blnIsValid = true;

      try
      {
        UDXTreeEditorModel udxTreeEditorModel = ( (UDXTreeEditorModel)UDXTreeEditorModel );
        ITreeNodeModel[] anodes = udxTreeEditorModel.GetRootTreeNodeModels();
        IList listFields = new ArrayList( anodes.Length );

        // Clears earlier notifications so the list reflects only this run.
        CurrentProject.UserNotificationManager.Clear();

        // Starts at -1 so the increment at the top of each pass gives the zero-based index of the
        // current node. IsDuplicateName skips that index, so a node is not compared with itself.
        int intCount = -1;

        // The foreach casts each root to DomainElementTypeTreeNodeModel; a root of another type
        // throws, and Validate returns false.
        foreach( DomainElementTypeTreeNodeModel anode in anodes )
        {
          intCount++;
          anode.UDXElementManager.Validate();
          // Overwrites the running result; this line is reached only while all earlier nodes
          // passed, since any failure leaves the node loop.
          blnIsValid = anode.UDXElementManager.IsValid;

          // A manager's own failure stops all further node checks, and only that manager's
          // notifications are posted.
          if( !blnIsValid )
          {
            CurrentProject.UserNotificationManager.AddRange( anode.UDXElementManager.UserNotifications );
            break;
          }

          for( int i = 0; i < anode.UDXElementManager.Count; i++ )
          {
            UDXElement element = anode.UDXElementManager.ElementAt( i );

            // Non-shared elements are compared against every other node's element manager; shared
            // ones return false here and are checked in the next loop.
            if( IsDuplicateName( element, intCount, anodes ) )
            {
              IUserNotification notification =
                new StandardUserNotification( anode.DomainElementTypeId, NotificationLevel.Error,
                UDXMessageKeys.DuplicateName, "ProjectFileSource", i, "", 0,
                new object[]{ element.Name }, new Unit[]{ Unit.None }, new string[1] );
              CurrentProject.UserNotificationManager.Add( new object[]{ notification } );
              blnIsValid = false;
              // Leaves only the element loop; the shared loop below still runs for this node
              // before the check after it exits the node loop.
              break;
            }

            if( element.IsFormulaBased )
            {
              try
              {
                // Called only for the exception it may throw; the returned fields are discarded.
                // Any exception becomes a FormulaError notification carrying the element name and
                // the exception message.
                ECEObjectsLibrary.GetDependencyFields( element.Expression, ( (UDXProject)CurrentProject ).DomainDataSet, element.ElementTypeId );
              }
              catch( Exception e )
              {
                IUserNotification notification =
                  new StandardUserNotification( anode.DomainElementTypeId, NotificationLevel.Error,
                  "FormulaError", "ProjectFileSource", i, string.Empty, 0,
                  new object[]{ element.Name, e.Message }, new Unit[]{ Unit.None, Unit.None }, 
                  new string[]{ string.Empty, string.Empty } );
                CurrentProject.UserNotificationManager.Add( new object[]{ notification } );
                blnIsValid = false;
                break;
              }
            }
          }

          for( int i = 0; i < anode.SharedUDXManager.Count; i++ )
          {
            UDXElement element = anode.SharedUDXManager.ElementAt( i );

            // Index -1 skips no node, and the true flag forces the check even for shared elements.
            // Only the nodes' element managers are searched, not other shared managers.
            if( IsDuplicateName( element, -1, anodes, true ) )
            {
              IUserNotification notification = 
                new StandardUserNotification( anode.DomainElementTypeId, NotificationLevel.Error,
                UDXMessageKeys.DuplicateName, "ProjectFileSource", i, "", 0,
                new object[]{ element.Name }, new Unit[]{ Unit.None }, new string[1] );
              CurrentProject.UserNotificationManager.Add( new object[]{ notification } );
              blnIsValid = false;
              break;
            }

            if( element.IsFormulaBased )
            {
              try
              {
                ECEObjectsLibrary.GetDependencyFields( element.Expression, ( (UDXProject)CurrentProject ).DomainDataSet, element.ElementTypeId );
              }
              catch( Exception e )
              {
                IUserNotification notification =
                  new StandardUserNotification( anode.DomainElementTypeId, NotificationLevel.Error,
                  "FormulaError", "ProjectFileSource", i, string.Empty, 0,
                  new object[]{ element.Name, e.Message }, new Unit[]{ Unit.None, Unit.None }, 
                  new string[]{ string.Empty, string.Empty } );
                CurrentProject.UserNotificationManager.Add( new object[]{ notification } );
                blnIsValid = false;
                break;
              }
            }
          }

          // A failure from either inner loop ends the node loop here, so later nodes are neither
          // validated nor collected.
          if( blnIsValid == false )
          {
            break;
          }

          // Managers with no elements and no deletions are left out of the array handed to the
          // project.
          if( anode.UDXElementManager.Count > 0 || anode.UDXElementManager.DeletedFields.Count > 0 )
          {
            listFields.Add( anode.UDXElementManager );
          }
        }

        // The project's shared manager is validated even after an early break, so its
        // notifications are added alongside any from the nodes.
        UDXElementManager sharedEditorManager = ( (UDXProject)CurrentProject ).SharedUDXManager;
        sharedEditorManager.Validate();

        if ( !sharedEditorManager.IsValid )
        {
          CurrentProject.UserNotificationManager.AddRange( sharedEditorManager.UserNotifications );
        }

        // The manager array below is assigned on failure too, holding only the managers collected
        // before the break.
        blnIsValid = blnIsValid && sharedEditorManager.IsValid;

        ( (UDXProject)CurrentProject ).UDXElementManagers = (UDXElementManager[])( (ArrayList)listFields ).ToArray( 
          typeof( UDXElementManager ) );
      }
      catch
      {
        blnIsValid = false;
      }

			return blnIsValid;
		}

		public EnumeratedFieldDefinitionEditorFormModel NewEnumeratedFieldDefinitionEditorFormModel( UDXElement aelement )
		{
			return new EnumeratedFieldDefinitionEditorFormModel( ApplicationModel, aelement );
		}

    public SharedFieldEditorFormModel NewSharedFieldEditorFormModel( UDXFieldTreeNodeModel anode )
    {
      // Only domain element types that support the selected field's alternative are offered to the
      // shared field editor.
      return new SharedFieldEditorFormModel( ApplicationModel, 
        FilterDomainElementTypeCollection( ( (UDXProject)CurrentProject ).DomainDataSet.DomainDataSetType().DomainElementTypes(false), anode ), anode );
    }

		public ImportEditorFormModel NewImportEditorFormModel()
		{
			return new ImportEditorFormModel( ApplicationModel );
		}

		public UserNotificationValidationFormModel NewUserNotificationValidationFormModel()
		{
			return new UserNotificationValidationFormModel( ApplicationModel );
		}

		/// <summary>
		/// Delegates to the application model and passes the exit code through unchanged.
		/// </summary>
		public void CloseUDX( int aintExitCode )
		{
			( (UDXApplicationModel)DomainApplicationModel ).CloseUDX( aintExitCode );
		}

		public CategorySelectorFormModel NewCategorySelectorFormModel( UDXElement aelement )
		{
			// Passes the project's HandleCategoryList as the ChoicesDelegate the selector is built
			// with.
			return new CategorySelectorFormModel( ApplicationModel, aelement,
			                                      new ChoicesDelegate( ( (UDXProject)CurrentProject ).HandleCategoryList ) );
		}

		public FormulaFieldEditorFormModel NewFormulaFieldEditorFormModel( UDXElement aelement,
																  UDXElementManager udxManager )
		{
      return new FormulaFieldEditorFormModel( ApplicationModel, aelement, udxManager );
		}

		#region Properties

		public UDXParentFormSettingsStorageElement UDXFormSettings
		{
			get
			{
				return this.m_elementUDXParentForm;
			}
		}

		public ITreeEditorModel UDXTreeEditorModel
		{
			get
			{
				// Returns null when no project is open; Validate then calls GetRootTreeNodeModels
				// on null and returns false from its catch.
				if ( this.CurrentProject == null )
				{
					return null;
				}
				return ( (UDXProject)this.CurrentProject ).UDXTreeEditorModel;
			}
		}

		public UDXModeType UDXModeType
		{
			get
			{
				return ( (UDXApplicationModel)this.ApplicationModel ).UDXModeType;
			}
		}

		public string Filename
		{
			get
			{
				return ( (UDXApplicationModel)this.ApplicationModel ).Filename;
			}
		}

    public string DisplayFilename
    {
      get { return ( (UDXApplicationModel)this.ApplicationModel ).DisplayFilename; }
    }

		#endregion Properties

		private bool IsDuplicateName( UDXElement aelement, int aintUDXElementManagerIndex, ITreeNodeModel[] anodes )
		{
			return this.IsDuplicateName( aelement, aintUDXElementManagerIndex, anodes, false );
		}

		private bool IsDuplicateName( UDXElement aelement, int aintUDXElementManagerIndex, ITreeNodeModel[] anodes, bool aconsiderSharedElements )
		{
			// A non-shared element, or any element when aconsiderSharedElements is true, is
			// searched for; otherwise false is returned at once.
			if ( ( !aelement.IsShared ) | aconsiderSharedElements )
			{
				for ( int i = 0; i < anodes.Length; i++ )
				{
					// Example: with three nodes and index 1, only nodes 0 and 2 are searched; with
					// -1, all three are.
					if ( i != aintUDXElementManagerIndex )
					{
						UDXElementManager manager = ( (UDXTreeNodeModelBase)anodes[i] ).UDXElementManager;
						// The search stops at the first other manager that holds the name under the
						// same Alternative. If that element belongs to a different Alternative, the
						// search goes on to later managers.
						if ( manager.Contains( aelement.Name ) )
						{
							UDXElement elementExisting = manager.ElementNamed(aelement.Name);
							if ((elementExisting != null) && (elementExisting.Alternative == aelement.Alternative))
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}

    private DomainElementTypeCollection FilterDomainElementTypeCollection( DomainElementTypeCollection acollectionDomainElements, 
      UDXFieldTreeNodeModel anode )
    {
      // The selected element's alternative drives the filter. Example: alternative 3 keeps a type
      // supporting [1, 3] and drops one supporting [1, 2]; the second branch keeps every type when
      // the alternative is 100.
      int intAlternativeSelected= anode.GetUDXElement().Alternative;
      // Sized to the source count, the most the filter can keep.
      DomainElementTypeCollection collectionFilteredDomainElements = 
        new DomainElementTypeCollection( acollectionDomainElements.Count );

      foreach( IDomainElementType domainElement in acollectionDomainElements )
      {
        if ( domainElement.SupportedAlternativeTypeIDs().IndexOf( intAlternativeSelected ) > -1 )
        {
          collectionFilteredDomainElements.Add( domainElement );
        }
        else if ( domainElement.SupportedAlternativeTypeIDs().IndexOf( intAlternativeSelected ) == -1 && intAlternativeSelected == 100 )
        {
          //Temporarily added exception for all type alternatives for Shared Element Editor.
          collectionFilteredDomainElements.Add( domainElement );
        }
      }
      return collectionFilteredDomainElements;
    }
	}

	/// <summary>
	/// Persists the form layout as three integers. Write and Read must keep the same order (tree
	/// width, properties width, splitter), or the values land in the wrong properties.
	/// </summary>
	public class UDXParentFormSettingsStorageElement : InstanceStorageElementBase
	{
		#region Fields

		private int m_intTreeWidth = 300;

		private int m_intPropertiesWidth = 315;

		private int m_intSplitterLeft = 300;

		#endregion Fields

		#region Constructors

		public UDXParentFormSettingsStorageElement() : base( 2, "UDXFormSettings" )
		{
		}

		#endregion Constructors

		#region IStorageElement interface implementation

		public override void Write( Syrofen.Support.Storage.IStorageWriteStream astream )
		{
			// The cast requires a binary stream; any other stream type throws
			// InvalidCastException.
			Syrofen.Support.Storage.IStorageBinaryWriteStream stream = (Syrofen.Support.Storage.IStorageBinaryWriteStream)astream;

			stream.Write( this.UDXTreeWidth );
			stream.Write( this.UDXPropertiesWidth );
			stream.Write( this.SplitterWidth );
		}

		public override void Read( Syrofen.Support.Storage.IStorageReadStream astream, int aiVersion )
		{
			// aiVersion is not consulted, so every stored version is read as the same three
			// integers.
			Syrofen.Support.Storage.IStorageBinaryReadStream stream = (Syrofen.Support.Storage.IStorageBinaryReadStream)astream;

			this.UDXTreeWidth = stream.ReadInt();
			this.UDXPropertiesWidth = stream.ReadInt();
			this.SplitterWidth = stream.ReadInt();
		}

		#endregion IStorageElement interface implementation

		#region Properties

		public int UDXTreeWidth
		{
			get
			{
				return this.m_intTreeWidth;
			}
			set
			{
				this.m_intTreeWidth = value;
			}
		}

		public int UDXPropertiesWidth
		{
			get
			{
				return this.m_intPropertiesWidth;
			}
			set
			{
				this.m_intPropertiesWidth = value;
			}
		}

		/// <summary>
		/// Backed by m_intSplitterLeft and written and read as the third stored value.
		/// </summary>
		public int SplitterWidth
		{
			get
			{
				return this.m_intSplitterLeft;
			}
			set
			{
				this.m_intSplitterLeft = value;
			}
		}

		/// <summary>
		/// Reported as 1 whatever version Read is given.
		/// </summary>
		public override int Version
		{
			get
			{
				return 1;
			}
		}

		public override bool LazyRead
		{
			get
			{
				return true;
			}
		}

		#endregion Properties
	}
}
