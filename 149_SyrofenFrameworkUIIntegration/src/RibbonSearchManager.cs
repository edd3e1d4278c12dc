#region Using
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using Telerik.Windows.Controls;

using Syrofen.Support.Support;
using Syrofen.Support.Library;
#endregion

namespace Syrofen.Framework.UI.Integration
{
  /// <summary>
  /// Keeps a two-way index between lowercased labels and ribbon commands, plus the elements each
  /// command appears on, and drives the editable search combo from it.
  /// </summary>
  internal class RibbonSearchManager
  {
    // fields
      // member attributes
    private IDictionary<string, IList<IRibbonUICommand>> m_localizedLabelToRibbonUICommandList;                  
    private IDictionary<IRibbonUICommand, IList<string>> m_ribbonUICommandToLocalizedLabelList;
    private IDictionary<IRibbonUICommand, IList<FrameworkElement>> m_commandReferences;
    private IList<SearchComboItem> m_searchComboItemPool;              
    private RadRibbonButton m_clearSelectionButton = null;
      // initialization constants
    private const int DEFAULT_DICTIONARY_SIZE = 32;
    private const int MAXIMUM_DISPLAYED_SEARCH_ENTRIES = 15;

    internal RibbonSearchManager( RadComboBox searchCombo, RadRibbonView ribbon, IImageProvider imageProvider, IQueryRibbonTabIndex queryRibbonTabIndex )
    {
      // property initialization
      this.SearchCombo = searchCombo;
      this.Ribbon = ribbon;
      this.ImageProvider = imageProvider;
      this.QueryRibbonTabIndex = queryRibbonTabIndex;

      this.InitializeSearchCombo();
      this.InitializeEvents();
    }

    /// <summary>Grab handles to various parts of the search combo box and hook up the appropriate eventings.(summary)</summary>
    private void SearchCombo_Loaded( object sender, RoutedEventArgs e )
    {
      RadComboBox searchCombo = sender as RadComboBox;

      if( null == searchCombo || this.SearchComboTextBox == searchCombo.GetChildOfType<TextBox>() )
      {
        return;
      }

      // grab the handle for the textbox portion of the combo box and hook up the text changed event
      this.SearchComboTextBox = searchCombo.GetChildOfType<TextBox>();
      if( null != this.SearchComboTextBox )
      {
        this.InitializeSearchComboTextBoxEvents();
        this.InstallCustomButtonIntoRadComboBox();
      }
    }

    /// <summary>Perform the actual work of navigation based upon the match found within the underlying SearchComboItem.( summary)</summary>
    private void SearchCombo_DropDownClosed( object sender, EventArgs e )
    {
      // perform the matching command on the RibbonUICommand if there is one; otherwise, just clear the combo
      if( null != this.SearchCombo.SelectedItem )
      {
        // The "no matches" and "more matches" rows are SearchComboItems with no SearchResultItem,
        // so selecting them runs nothing.
        SearchComboItem item = this.SearchCombo.SelectedItem as SearchComboItem;

        if( null != item.SearchResultItem )
        {
          item.SearchResultItem.AssociatedCommand.Execute( null );
        }
      }

      // The combo is cleared even after a command runs, which also moves focus to the ribbon help
      // button.
      this.ClearSearchCombo();
    }

    /// <summary>Updates the SearchCombo's SearchComboItem pool and stats into the dropdown mode.( summary)</summary>
    private void SearchComboTextBox_TextChanged( object sender, TextChangedEventArgs e )
    {
      this.HandleSearchComboTextBoxTextChanged();
    }

    private void SearchComboTextBox_KeyDown( object sender, KeyEventArgs e )
    {
      if( Key.Return == e.Key &&   
          this.SearchCombo.IsDropDownOpen &&
          null == this.SearchCombo.SelectedItem )
      {
        // Return with nothing highlighted picks the top entry. Closing the dropdown then runs its
        // command in SearchCombo_DropDownClosed.
        this.SearchCombo.SelectedItem = this.SearchComboItemPool[0];
        this.SearchCombo.IsDropDownOpen = false;
      }
      else if( Key.Escape == e.Key )
      {
        this.ClearSearchCombo();
      }
    }

    private void SearchCombo_LostFocus( object sender, RoutedEventArgs e )
    {
      this.ClearSearchCombo();
    }

    /// <summary>Allow the user to clear the selection in edit mode and clear the combo in drop down mode.( summary)</summary>
    private void ClearSelectionButton_Click( object sender, RoutedEventArgs e )
    {
      // determine how much of a mode reset we need to do
      if( StringLibrary.IsBlank( this.SearchCombo.Text ) )
      {
        // focus in edit mode
        this.SearchComboTextBox.Focus();
      }
      else if( this.SearchCombo.IsDropDownOpen )
      {
        // close the drop down
        this.SearchCombo.IsDropDownOpen = false;

        // dispatch a mode reset for in edit mode: focus and clear the search text
        this.Ribbon.Dispatcher.BeginInvoke( (AfterCloseDropDownDelegate) AfterCloseDropDown, 
                                            System.Windows.Threading.DispatcherPriority.Input, null );
      }
      else
      {
        // clear the text and focus
        this.SearchComboTextBox.Text = string.Empty;
        this.UpdateClearSelectionButtonImage();
        this.SearchComboTextBox.Focus();
      }
    }

    /// <summary>Properly update the combo to list new results - we need this hook up because the search combo contents
    ///  only natively update when the user changes the text by backspacing/typing characters but not when transitioning
    /// from having no text to having some text and opening the drop down using the drop down arrow.( summary)</summary>
    private void SearchComboDropDownButton_Click( object sender, RoutedEventArgs e )
    {
      if( this.SearchCombo.IsDropDownOpen )
      {
        this.HandleSearchComboTextBoxTextChanged();
      }
    }


    internal void AddReferenceToCommand( IRibbonUICommand ribbonUICommand, FrameworkElement element )
    {
      this.AddReferenceToCommand( ribbonUICommand, element, string.Empty );
    }

    internal void AddReferenceToCommand( IRibbonUICommand ribbonUICommand, FrameworkElement element, string alternateSearchTerm )
    {
      IRibbonSearchLinkedUICommand ribbonSearchLinkedUICommand = ribbonUICommand as IRibbonSearchLinkedUICommand;

      if( null == ribbonSearchLinkedUICommand )
      {
        TraceLibrary.WriteLine( HmTraceLevel.Release, "TelerikWPFRibbonBuilder::AddReferenceToCommand(). ribbonUICommand with Name: " + ribbonUICommand.Name +
                                " does not implement IRibbonSearchLinkedUICommand and therefore cannot be searched." );
        return;
      }

      // Hidden commands are not recorded at all, not even in the element references.
      if( ribbonSearchLinkedUICommand.HiddenFromSearch )
      {
        return;
      }

      this.AddCommandReference( ribbonUICommand, element );

      string localizedLabel = ribbonUICommand.GetCleanLabel().ToLowerInvariant();
      this.RegisterLocalizedLabelForSearch( localizedLabel, ribbonUICommand );

      // handle an alternate search term being used
      if( alternateSearchTerm != string.Empty )
      {
        this.RegisterLocalizedLabelForSearch( alternateSearchTerm.ToLowerInvariant(), ribbonUICommand );
      }
    }

    internal void RemoveReferenceToCommand( IRibbonUICommand ribbonUICommand, FrameworkElement element )
    {
      this.RemoveCommandReference( ribbonUICommand, element );

      // check to see if we can remove it from the search as well
      if( !this.CommandReferences.ContainsKey( ribbonUICommand ) &&
          this.RibbonUICommandToLocalizedLabelList.ContainsKey( ribbonUICommand ) )
      {
        // remove the localized label/command link (search result)
        IList<string> localizedLabels = this.RibbonUICommandToLocalizedLabelList[ribbonUICommand];
        foreach( string localizedLabel in localizedLabels )
        {
          if( this.LocalizedLabelToRibbonUICommandList.ContainsKey( localizedLabel ) )
          {
            IList<IRibbonUICommand> ribbonUICommands = this.LocalizedLabelToRibbonUICommandList[localizedLabel];

            if( ribbonUICommands.Contains( ribbonUICommand ) )
            {
              ribbonUICommands.Remove( ribbonUICommand );
            }
          }
        }

        // cleanup the RibbonUICommand's link in this object's label database
        this.RibbonUICommandToLocalizedLabelList.Remove( ribbonUICommand );
      }
    }

    internal bool SearchComboIsActive
    {
      get
      {
        return this.SearchCombo.IsKeyboardFocusWithin;
      }
    }




    private void AddCommandReference( IRibbonUICommand ribbonUICommand, FrameworkElement element )
    {
      // add this command's element reference to our dictionary (used primarily for disable logic)
      if( this.CommandReferences.ContainsKey( ribbonUICommand ) )
      {
        IList<FrameworkElement> frameworkElements = this.CommandReferences[ribbonUICommand];

        if( !frameworkElements.Contains( element ) )
        {
          frameworkElements.Add( element );
        }
      }
      else
      {
        IList<FrameworkElement> frameworkElements = new List<FrameworkElement>( 4 );

        frameworkElements.Add( element );
        this.CommandReferences.Add( ribbonUICommand, frameworkElements );
      }
    }
    
    private void RemoveCommandReference( IRibbonUICommand ribbonUICommand, FrameworkElement element )
    {
      // remove it from our dictionary (used primarily for disable logic)
      if( this.CommandReferences.ContainsKey( ribbonUICommand ) )
      {
        IList<FrameworkElement> frameworkElements = this.CommandReferences[ribbonUICommand];

        if( frameworkElements.Contains( element ) )
        {
          frameworkElements.Remove( element );
        }

        // clean out the dictionary if its not being used anymore
        if( 0 == frameworkElements.Count )
        {
          this.CommandReferences.Remove( ribbonUICommand );
        }
      }
    }

    private void RegisterLocalizedLabelForSearch( string localizedLabel, IRibbonUICommand ribbonUICommand )
    {
      // localizedLabel -> ribbonUICommands
      if( this.LocalizedLabelToRibbonUICommandList.ContainsKey( localizedLabel ) )
      {
        IList<IRibbonUICommand> ribbonUICommands = this.LocalizedLabelToRibbonUICommandList[localizedLabel];

        if( !ribbonUICommands.Contains( ribbonUICommand ) )
        {
          ribbonUICommands.Add( ribbonUICommand );
        }
      }
      else
      {
        IList<IRibbonUICommand> ribbonUICommands = new List<IRibbonUICommand>( 4 );

        ribbonUICommands.Add( ribbonUICommand );
        this.LocalizedLabelToRibbonUICommandList.Add( localizedLabel, ribbonUICommands );
      }

      // ribbonUICommand -> localizedLabels
      if( this.RibbonUICommandToLocalizedLabelList.ContainsKey( ribbonUICommand ) )
      {
        IList<string> localizedLabels = this.RibbonUICommandToLocalizedLabelList[ribbonUICommand];

        if( !localizedLabels.Contains( localizedLabel ) )
        {
          localizedLabels.Add( localizedLabel );
        }
      }
      else
      {
        IList<string> localizedLabels = new List<string>( 2 );

        localizedLabels.Add( localizedLabel );
        this.RibbonUICommandToLocalizedLabelList.Add( ribbonUICommand, localizedLabels );
      }
    }

    private void InitializeSearchCombo()
    {
      // set the search combo as editable so we can craft the look we desire
      this.SearchCombo.CanAutocompleteSelectItems = false;
      this.SearchCombo.IsEditable = true;
      this.SearchCombo.IsFilteringEnabled = false;
      this.SearchCombo.IsTextSearchEnabled = false;
      this.SearchCombo.StaysOpenOnEdit = true;
      this.SearchCombo.UpdateTextOnLostFocus = true;
      this.SearchCombo.EmptyText = TextManager.Current["hfui_SearchRibbonWithHotKey"];
      this.SearchCombo.DisplayMemberPath = "SearchComboItemDisplayMember";
    }

    private void InitializeEvents()
    {
      this.SearchCombo.Loaded += new RoutedEventHandler( this.SearchCombo_Loaded );
      this.SearchCombo.DropDownClosed += new EventHandler( this.SearchCombo_DropDownClosed );
      this.SearchCombo.LostFocus += new RoutedEventHandler( this.SearchCombo_LostFocus );
    }

    /// <summary>Resets the search combo to its empty state.( summary)</summary>
    private void ClearSearchCombo()
    {
      this.SearchCombo.Text = string.Empty;
      this.SearchCombo.Items.Clear();
      this.SearchCombo.SelectedItem = null;

      // clear out input focus from search combo (avoids accidental word insertion into drawings)
      this.Ribbon.HelpButton.Focus();
    }

    /// <summary>Swap the button's imageource as appropriate for that currently displayed in the search combo.( summary)</summary>
    private void UpdateClearSelectionButtonImage()
    {
      if( null != this.SearchCombo.Text &&
          this.SearchCombo.Text.Length > 0 )
      {
        this.ClearSelectionButton.SmallImage = this.ImageProvider.GetImage( false, "exclude" );  
      }
      else
      {
        this.ClearSelectionButton.SmallImage = this.ImageProvider.GetImage( false, "search" ); 
      }
    }

    /// <summary>Provides a populated list of matching commands and handles side effects.( summary)</summary>
    private void PopulateSearchCombo()
    {
      IList<RibbonSearchResultItem> searchResults = this.GetSearchResults( this.SearchCombo.Text );

      // empty out the search combo
      this.SearchCombo.Items.Clear();

      // add in matching commands or no results found text
      if( 0 == searchResults.Count )
      {
        // Pool items are reused, so the same slot may hold a result on one search and text on the
        // next.
        this.SearchComboItemPool[0].MakeTextOnly( TextManager.Current["hfui_NoSearchMatches"] );
        this.SearchCombo.Items.Add( this.SearchComboItemPool[0] );
      }
      else
      {
        int searchResultCount = 0;
        foreach( RibbonSearchResultItem item in searchResults )
        {
          this.SearchComboItemPool[searchResultCount].SearchResultItem = item;
          this.SearchCombo.Items.Add( this.SearchComboItemPool[searchResultCount] );

          searchResultCount++;

          // check to see if we need to provide a more indicator
          if( RibbonSearchManager.MAXIMUM_DISPLAYED_SEARCH_ENTRIES == searchResultCount )
          {
            int numberOfAdditionalMatches = searchResults.Count - searchResultCount;

            if( 0 < numberOfAdditionalMatches )
            {
              this.SearchComboItemPool[searchResultCount].MakeTextOnly( TextManager.Current["hfui_MoreMatches", numberOfAdditionalMatches.ToString( CultureInfo.InvariantCulture )] );
              this.SearchCombo.Items.Add( this.SearchComboItemPool[searchResultCount] );

              break;
            }
          }
        }
      }
    }

    /// <summary>Returns matching search results (when the searchCombo.text matches some RibbonUICommands).( summary)</summary>
    private IList<RibbonSearchResultItem> GetSearchResults( string searchComboText )
    {
      IList<MatchingSearchResult> matchingSearchResults = this.GetMatchingSearchResults( searchComboText );
      // A command can produce one result per location, so this capacity is only a guess.
      List<RibbonSearchResultItem> searchResults = new List<RibbonSearchResultItem>( matchingSearchResults.Count * 3 );  // avoids many resizes for search combo (n.b. - may not be true for alternate search terms, etc)

      // build a flat list of open elements
      foreach( MatchingSearchResult matchingSearchResult in matchingSearchResults )
      {
        IRibbonSearchLinkedUICommand ribbonSearchLinkedUICommand = matchingSearchResult.RibbonUICommand as IRibbonSearchLinkedUICommand;

        if( null != ribbonSearchLinkedUICommand )
        {
          // we exclude IRibbonBackstageUICommands from search results
          if( matchingSearchResult.RibbonUICommand is IRibbonBackstageUICommand )
          {
            TraceLibrary.WriteLine( HmTraceLevel.Release, "RibbonSearchManager::GetSearchResults(). Excluded command name: " + matchingSearchResult.RibbonUICommand.Name + " from search results; since it implements IRibbonBackstageUICommand." );
            continue;
          }

          // get the data and add it to the search results
          IList<RibbonLocation> ribbonLocations;
          IList<FrameworkElement> frameworkElements;
          IList<string> commandPaths;
          ribbonSearchLinkedUICommand.GetLinkedElementSearchData( RibbonUICommandLinkedElementTypes.All, out ribbonLocations, out frameworkElements, out commandPaths );
          // The three out lists are read by the same index, so they must have equal length; each
          // frameworkElements entry is cast to RadRibbonTab.
          for( int i = 0; i < ribbonLocations.Count; i++ )
          {
            searchResults.Add( new RibbonSearchResultItem( ribbonLocations[i], matchingSearchResult.RelativeRank, this.QueryRibbonTabIndex.GetIndexForTab( (RadRibbonTab) frameworkElements[i] ), commandPaths[i], matchingSearchResult.RibbonUICommand ) );
          }
        }
      }

      // sort the results in a stable manner (as stable a possible with the sorts that have been provided)
      searchResults.Sort( delegate( RibbonSearchResultItem item1, RibbonSearchResultItem item2 )
      {
        return RibbonSearchHelper.RibbonSearchResultItemComparison( item1, item2 );
      } );

      return searchResults;
    }

    /// <summary>Returns a list of RibbonUICommands which "match" the provided searchString.( summary)</summary>
    private IList<MatchingSearchResult> GetMatchingSearchResults( string searchString )
    {
      IList<MatchingSearchResult> matchingSearchResults = new List<MatchingSearchResult>( 256 );

      // Blank or null text yields no matches, and the dropdown then shows the no-matches entry.
      if( StringLibrary.IsBlank( searchString ) )
      {
        return matchingSearchResults;
      }

      // build a list of matching commands (avoiding duplicates) (n.b. - not necessarily unique list since same command can be on multiple tabs)
      IDictionary<string, MatchingSearchResult> matchingCommandNames = new Dictionary<string, MatchingSearchResult>( 256 );
      IDictionary<int, IRibbonUICommand> commandRanks = new Dictionary<int, IRibbonUICommand>( 256 );
      string lowercaseSearch = searchString.ToLowerInvariant();
      int lowercaseSearchLength = lowercaseSearch.Length;
      foreach( string localizedLabel in this.LocalizedLabelToRibbonUICommandList.Keys )
      {
        // assign ranks based upon overall pattern match, position of match within its own word (avoids points for spaces),
        //  position with the label word list (so an initial word match is ranked higher than a matching word deeper in the command label,
        //  and length of the label (exact equality match is assumed already to have been identified)

        if( lowercaseSearchLength == localizedLabel.Length &&
            localizedLabel.Contains( lowercaseSearch ) )
        {
          // exact match
          AddMatchingCommand( matchingCommandNames, commandRanks, localizedLabel, GetMatchRank( SearchMatchRank.ExactMatch, 0, 0, localizedLabel ) );
        }
        else
        {
          bool matchFound = false;
          IList<string> words = StringLibrary.GetWords( localizedLabel );

          // Note: the position of the match within the word and where the match of the word within the wordlist both matter.
          // This code allows matches to be made higher in the wordlist RegardLess of the offset of the individual word.
          // In other words - the following order of checks (when searching for matches to "are") allows commands with
          // matching words starting deeper in the word list to be ranked lower than commands that have matches starting
          // higher - this allows "Export areas" to rank higher because its words start with "are" over "Area comparison" where
          // "are" is found in the second position within its second word.  In cases where the wordIndex is equal in the
          // search results, the word which starts just after a space character would provide a higher rank than words
          // where the ranked word starts deeper in the match.  (For example, searching for "are" and comparing "Area comparison" vs "Compare area"
          // where here the ranking order should be "Area comparison", "Compare area" - thus we parse out the spaces)

          // check for starts with
          for( int wordIndex = 0; wordIndex < words.Count; ++wordIndex )
          {
            // The first word that starts with the text decides the rank, so an earlier word always
            // beats a later one.
            if( words[wordIndex].StartsWith( lowercaseSearch ) )
            {
              AddMatchingCommand( matchingCommandNames, commandRanks, localizedLabel, GetMatchRank( SearchMatchRank.StartsWith, wordIndex, 0, localizedLabel ) );
              matchFound = true;
              break;
            }
          }

          // check for normal substring match
          if( !matchFound )
          {
            // Reached only when no word starts with the text, for example when the text includes a
            // space.
            if( localizedLabel.StartsWith( lowercaseSearch ) )
            {
              AddMatchingCommand( matchingCommandNames, commandRanks, localizedLabel, GetMatchRank( SearchMatchRank.StartsWith, 0, 0, localizedLabel ) );
            }
            else
            {
              int startMatchIndex = 0;
              matchFound = false;
              for( int wordIndex = 0; wordIndex < words.Count; ++wordIndex )
              {
                startMatchIndex = words[wordIndex].IndexOf( lowercaseSearch );
                if( -1 != startMatchIndex )
                {
                  // found a match
                  AddMatchingCommand( matchingCommandNames, commandRanks, localizedLabel, GetMatchRank( SearchMatchRank.Contains, wordIndex, startMatchIndex, localizedLabel ) );
                  matchFound = true;
                  break;
                }
              }

              // check the combined words 
              if( !matchFound )
              {
                // A last try against the whole label catches text that runs across a word
                // boundary.
                startMatchIndex = localizedLabel.IndexOf( lowercaseSearch );
                if( -1 != startMatchIndex )
                {
                  AddMatchingCommand( matchingCommandNames, commandRanks, localizedLabel, GetMatchRank( SearchMatchRank.Contains, 0, startMatchIndex, localizedLabel ) );
                }
              }
            }
          }
        }
      }

      // add these resulting commands to the search lookup
      foreach( MatchingSearchResult matchingSearchResult in matchingCommandNames.Values )
      {
        matchingSearchResults.Add( matchingSearchResult );
      }

      return matchingSearchResults;
    }

    private int GetMatchRank( SearchMatchRank searchMatchRank, int wordIndex, int matchIndex, string localizedLabel )
    {
      // Lower totals sort first: word index outweighs match offset, which outweighs label length.
      // Example: StartsWith at word 1, offset 0, label length 12 adds 100000 + 0 + 120 to the enum
      // value.
      return (int) searchMatchRank + wordIndex*100000 + matchIndex*1000 + localizedLabel.Length*10;
    }
    
    /// <summary>Adds the matching command to the array and handles all of the rank shuffling required.( summary)</summary>
    private void AddMatchingCommand( IDictionary<string, MatchingSearchResult> matchingCommandNames, IDictionary<int, IRibbonUICommand> commandRanks, string localizedLabel, int relativeRank )
    {
      // Each command under the label takes the next rank up, so commands sharing a label never
      // tie; ranks already held are skipped until a free one is found.
      int modifiedRank = relativeRank;

      foreach( IRibbonUICommand ribbonUICommand in this.LocalizedLabelToRibbonUICommandList[localizedLabel] ) 
      {
        // bump this command rank since we have another option for it (catch duplicate commands on different tabs)
        modifiedRank++;

        // non-duplicate command handling
        if( !matchingCommandNames.ContainsKey( ribbonUICommand.Name ) ) 
        {
          // get us to the first spare rank (and bump the rank if need be)
          for( ; commandRanks.ContainsKey( modifiedRank ); ++modifiedRank )
          {
            // noop: empty for loop to continue bumping modifiedRank until it is a free roost
          }

          // create and add the new search result
          MatchingSearchResult matchingCommandName = new MatchingSearchResult( ribbonUICommand, modifiedRank );
          // The rank is claimed here so that a later command cannot take the same value.
          commandRanks.Add( modifiedRank, ribbonUICommand );     // needs to track duplicates of this command for uniqueness but other command ranks
          matchingCommandNames.Add( ribbonUICommand.Name, matchingCommandName );

          continue;
        }

        // handle duplicate command; ensure that the command is ranked higher than the other (that is already there)
        //
        // first handle removing any duplicates
        while( commandRanks.ContainsKey( modifiedRank ) )
        {
          ++modifiedRank;
        }

        // now make sure that the command has the correct rank
        MatchingSearchResult oldMatchingCommandName = matchingCommandNames[ribbonUICommand.Name];
        // A command reached through a second label keeps whichever of its ranks is lower, so its
        // best match wins.
        if( oldMatchingCommandName.RelativeRank > modifiedRank )
        {
          MatchingSearchResult matchingCommandName = new MatchingSearchResult( ribbonUICommand, modifiedRank );
          // The rank it replaces stays in commandRanks, so that value remains taken.
          commandRanks.Add( modifiedRank, ribbonUICommand );     // needs to track duplicates of this command for uniqueness but other command ranks

          // replace result with our higher ranking version
          matchingCommandNames[ribbonUICommand.Name] = matchingCommandName;
        }
      }
    }

    private void InitializeSearchComboItemPool()
    {
      this.m_searchComboItemPool = new List<SearchComboItem>( RibbonSearchManager.MAXIMUM_DISPLAYED_SEARCH_ENTRIES + 1 );
      for( int i = 0; i < RibbonSearchManager.MAXIMUM_DISPLAYED_SEARCH_ENTRIES + 1; ++i )
      {
        this.m_searchComboItemPool.Add( new SearchComboItem( this.ImageProvider, this.SearchCombo ) );
      }
    }

    private void AfterCloseDropDown()
    {
      this.SearchComboTextBox.Focus();
      this.SearchComboTextBox.Text = string.Empty;
    }

    private void InitializeSearchComboTextBoxEvents()
    {
      this.SearchComboTextBox.TextChanged += new TextChangedEventHandler( this.SearchComboTextBox_TextChanged );
      this.SearchComboTextBox.KeyDown += new KeyEventHandler( this.SearchComboTextBox_KeyDown );
    }

    /// <summary>Integrates our custom clear button into the Grid, etc styles that operate the RadComboBox - fragile code - 
    ///  dependent upon proper templating of the control which will require changes when/if we upgrade to a new version
    ///  of this product.(summary)</summary>
    private void InstallCustomButtonIntoRadComboBox()
    {
      // really only works because we know that the combobox has been put into a grid based upon its style - could be broken if ever
      // styling were to be ignored or changed.
      Grid grid = this.SearchComboTextBox.Parent as Grid;
      if( null != grid )  // SearchComboDropDownButton parent grid
      {
        this.SearchComboDropDownButton = grid.GetChildOfType<RadToggleButton>();
        if( null != this.SearchComboDropDownButton )
        {
          // insert a new column for the clear selection button
          ColumnDefinition columnDefinition = new ColumnDefinition();
          columnDefinition.Width = GridLength.Auto;
          grid.ColumnDefinitions.Add( columnDefinition );

          // add the button to the grid
          grid.Children.Add( this.ClearSelectionButton );

          // put it into the initial proper position (in the new dropdown button's original location)
          Grid.SetColumn( this.ClearSelectionButton, 1 );
          Grid.SetColumn( this.SearchComboDropDownButton, 2 );

          // attach the click handles to the new button - it should handle perhaps 4 cases...
          //  1.)  results to clear out focus from current screen location (no text has been entered yet)
          //  2.)  clear out the entered text and return focus (text has been entered; drop down is not open)
          //  3.)  close dropdowns and focus on edit textbox
          //  4.)  hit the drop down - this and the clear out event are the only mechanisms that can be used to open/close
          //        the dropdown (e/t/a with regard to grouping with the existing DropDownButton events since that too switches
          //        modes)
          this.ClearSelectionButton.Click += new RoutedEventHandler( this.ClearSelectionButton_Click );
          this.SearchComboDropDownButton.Click += new RoutedEventHandler( SearchComboDropDownButton_Click );
        }
      }
    }

    /// <summary>Handle responding to the TextChanged event.  Extracted into a method call for use in two places.(summary)</summary>
    private void HandleSearchComboTextBoxTextChanged()
    {
      this.UpdateClearSelectionButtonImage();

      // Empty text only clears the list; the dropdown is not opened.
      if( null == this.SearchCombo.Text ||
          string.Empty == this.SearchCombo.Text )
      {
        this.SearchCombo.Items.Clear();
      }
      else
      {
        this.PopulateSearchCombo();

        // fire in the newly populated dropdown when editing mode transitions to dropdown mode 
        if( !this.SearchCombo.IsDropDownOpen )
        {
          this.SearchCombo.IsDropDownOpen = true;
        }

        // restore focus since pressing the dropdown button will have reset focus to the drop down button after this event call completes
        this.SearchComboTextBox.SelectionLength = 0;
        this.SearchComboTextBox.SelectionStart = this.SearchComboTextBox.Text.Length;
      }
    }

    #region Properties

    internal RadComboBox SearchCombo { get; private set; }
    private IDictionary<string, IList<IRibbonUICommand>> LocalizedLabelToRibbonUICommandList
    {
      get 
      {
        if( null == m_localizedLabelToRibbonUICommandList )
        {
          m_localizedLabelToRibbonUICommandList = new Dictionary<string, IList<IRibbonUICommand>>( DEFAULT_DICTIONARY_SIZE );
        }

        return m_localizedLabelToRibbonUICommandList; 
      }
    }
    private IDictionary<IRibbonUICommand, IList<string>> RibbonUICommandToLocalizedLabelList
    {
      get 
      {
        if( null == m_ribbonUICommandToLocalizedLabelList )
        {
          m_ribbonUICommandToLocalizedLabelList = new Dictionary<IRibbonUICommand, IList<string>>( DEFAULT_DICTIONARY_SIZE );
        }

        return m_ribbonUICommandToLocalizedLabelList; 
      }
    }
    private IDictionary<IRibbonUICommand, IList<FrameworkElement>> CommandReferences
    {
      get
      {
        if( null == m_commandReferences )
        {
          m_commandReferences = new Dictionary<IRibbonUICommand, IList<FrameworkElement>>( DEFAULT_DICTIONARY_SIZE );
        }

        return m_commandReferences;
      }
    }
    /// <summary>
    /// The pool is built on first use and its items are reused for every search.
    /// </summary>
    private IList<SearchComboItem> SearchComboItemPool
    {
      get
      {
        if( null == this.m_searchComboItemPool )
        {
          this.InitializeSearchComboItemPool();
        }

        return m_searchComboItemPool;
      }
    }
    private RadRibbonButton ClearSelectionButton
    {
      get 
      { 
        if( null == m_clearSelectionButton )
        {
          m_clearSelectionButton = new RadRibbonButton();
          m_clearSelectionButton.Name = "__clearSelection__";
          m_clearSelectionButton.SmallImage = ImageProvider.GetImage( false, "search" ); 
          // Not focusable, so clicking it leaves keyboard focus in the text box.
          m_clearSelectionButton.Focusable = false;
        }

        return m_clearSelectionButton; 
      }
    }
    private TextBox SearchComboTextBox { get; set; }
    private RadToggleButton SearchComboDropDownButton { get; set; }
    private RadRibbonView Ribbon { get; set; }
    private IImageProvider ImageProvider { get; set; }
    private IQueryRibbonTabIndex QueryRibbonTabIndex { get; set; }

    #endregion

    #region Delegates

    private delegate void AfterCloseDropDownDelegate();

    #endregion
  }
}
