/*
 * Reads one Yammer-style message feed into the YammerMessages and References models through
 * SerializedJson and checks the mapped fields. The same string is parsed once for each model, and
 * each model takes its own part of it.
 */
using System.Linq;
using Xunit;

namespace SharePointPlugin.Tests
{
    public class PluginTests
    {
        // The plug-in class itself holds WPF windows in its fields, so Mono cannot load it: its
        // sign-in and browsing are followed through the code (README). Its JSON models load.
        [Fact]
        public void YammerMessagesFeedIsReadIntoItsModels()
        {
            // Two messages in one thread: the second is a reply to the first (replied_to_id 11).
            // Only user 7 appears in the references.
            string feed = "{\"messages\":[{\"id\":\"11\",\"sender_id\":\"7\",\"thread_id\":\"11\",\"created_at\":\"2026/12/01 10:00:00 +0000\"," +
                "\"web_url\":\"https://example.invalid/m/11\",\"body\":{\"plain\":\"Pond sizing question\"},\"liked_by\":{\"count\":1,\"names\":[{\"user_id\":\"8\",\"full_name\":\"B\"}]}," +
                "\"notified_user_ids\":[\"8\",\"9\"]},{\"id\":\"12\",\"sender_id\":\"8\",\"replied_to_id\":\"11\",\"thread_id\":\"11\",\"body\":{\"plain\":\"Use the pond maker\"}}]," +
                "\"references\":[{\"type\":\"user\",\"id\":\"7\",\"full_name\":\"A\"}],\"meta\":{\"older_available\":true}}";

            YammerMessages messages = SerializedJson<YammerMessages>.GetInstanceFromJson(feed);
            References references = SerializedJson<References>.GetInstanceFromJson(feed);

            // Ids stay strings as they are in the JSON.
            Assert.Equal(new[] { "11", "12" }, messages.Messages.Select(m => m.ID));
            Assert.Equal("Pond sizing question", messages.Messages[0].MessageContent.PlainText);
            Assert.Equal("8", messages.Messages[0].Likes.Names.Single().UserID);
            Assert.Equal(new[] { "8", "9" }, messages.Messages[0].NotifiedUsers);
            Assert.Equal("11", messages.Messages[1].RepliedToID);
            Assert.Equal("A", references.references.Single(r => r.id == "7").full_name);
            // Malformed input comes back as null rather than throwing.
            Assert.Null(SerializedJson<YammerMessages>.GetInstanceFromJson("not json"));
        }
    }
}
