/*
 * Checks the saved-conversation store from start to finish: a database is created under a
 * temporary data folder, two items are saved and read back for their user, a text search finds one
 * of them, and another user gets nothing. Initialize must succeed before any save or read.
 */
using System;
using System.IO;
using System.Linq;
using Bentley.Collaboration.UI.Database;
using Bentley.Collaboration.UI.Globals;
using Bentley.Collaboration.UI.Models;
using Xunit;

namespace Bentley.Collaboration.UI.Tests
{
    public class SavedConversationsTests
    {
        [Fact]
        public void TwoSavedConversationsAreReadBackNewestFirst()
        {
            // The database sits under the local application data folder; a fresh one per run.
            string home = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // On Unix the local application data folder is taken from XDG_DATA_HOME, so pointing
            // it at a new random folder gives every run an empty database.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
            try
            {
                // These static settings are set before the database is created and written.
                ExpertAdvisorInformation.UserName = "engineer@example.com";
                ExpertAdvisorInformation.ParentApplicationId = 2245;
                ExpertAdvisorInformation.CurrentProject = new ProjectItem { Name = "Storm", GUID = "6f1c0d2e-0000-4000-8000-000000000001" };
                Assert.True(SavedConversationsDatabase.Initialize());

                var saved = new DateTime(2026, 3, 4, 10, 20, 30, DateTimeKind.Local);
                // SetSavedConversations returns the new row's ID. The apostrophe in the name and
                // the double quotes in the text make the round trip below check that quote
                // characters survive storage unchanged.
                int first = SavedConversationsDatabase.SetSavedConversations(new SavedConversationItem
                {
                    SubjectID = "expert1@collaboration.example",
                    SubjectName = "O'Neil",
                    SavedTime = saved,
                    ConversationsString = "Q: inlet capacity? A: use the \"HEC-22\" method"
                });
                int second = SavedConversationsDatabase.SetSavedConversations(new SavedConversationItem
                {
                    SubjectID = "expert2@collaboration.example",
                    SubjectName = "Ada",
                    SavedTime = saved.AddMinutes(5),
                    ConversationsString = "Q: pipe sizing A: full flow"
                });
                // IDs are positive and grow with each save.
                Assert.True(first > 0);
                Assert.True(second > first);

                var all = SavedConversationsDatabase.GetSavedConversations("engineer@example.com");
                // The newer save comes first: the second item's time is five minutes later, so the
                // IDs read back as [second, first].
                Assert.Equal(new[] { second, first }, all.Select(c => c.ConversationID).ToArray());
                var older = all[1];
                Assert.Equal("expert1@collaboration.example", older.SubjectID);
                Assert.Equal("O'Neil", older.SubjectName);
                // The saved time must come back as the same local DateTime.
                Assert.Equal(saved, older.SavedTime);
                Assert.Equal("Q: inlet capacity? A: use the \"HEC-22\" method", older.ConversationsString);

                // The overload with a second argument keeps only conversations whose text holds
                // the search word, and just the first item's text does.
                var found = SavedConversationsDatabase.GetSavedConversations("engineer@example.com", "HEC-22");
                Assert.Equal(first, Assert.Single(found).ConversationID);
                // A user with no saves gets an empty list, not null.
                Assert.Empty(SavedConversationsDatabase.GetSavedConversations("someone.else@example.com"));
            }
            finally
            {
                // Clearing the variable and deleting the folder leave no database or setting
                // behind for other tests.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
                if (Directory.Exists(home))
                    Directory.Delete(home, true);
            }
        }
    }
}
