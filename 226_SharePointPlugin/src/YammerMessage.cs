/*
 * Data contract for one feed message; each DataMember name is the JSON key copied into its
 * property, and the nested body and liked_by objects map to their own types.
 */
using System.Collections.Generic;

namespace SharePointPlugin
{
    /// <summary>
    /// One message of a Yammer messages feed (the "messages" array that YammerMessages reads), with
    /// the fields the plug-in shows.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class YammerMessage
    {
        [System.Runtime.Serialization.DataMember(Name = "id")]
        public string ID { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "sender_id")]
        public string SenderID { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "replied_to_id")]
        public string RepliedToID { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "thread_id")]
        public string ThreadID { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "created_at")]
        public string CreatedAt { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "web_url")]
        public string WebUrl { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "body")]
        public YammerMessageContent MessageContent { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "liked_by")]
        public YammerLikes Likes { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "notified_user_ids")]
        public List<string> NotifiedUsers { get; set; }

        /// <summary>
        /// The data contract serializers create objects without running this constructor, so these
        /// non-null defaults hold only for messages built with new.
        /// </summary>
        public YammerMessage()
        {
            Likes = new YammerLikes();
            NotifiedUsers = new List<string>();
        }
    }
}
