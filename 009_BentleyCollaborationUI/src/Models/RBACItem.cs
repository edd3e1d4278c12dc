using System.Collections.Generic;

namespace Bentley.Collaboration.UI.Models
{
    /// <summary>
    /// The role service's JSON answer as RBACManager reads it: role instances with their
    /// properties and the users and permissions linked to them (the member names are the JSON's,
    /// as RBACManager reads them).
    /// </summary>
    public class RBACRootObject
    {
        public List<RBACItem> instances { get; set; }
    }

    public class RBACItem
    {
        public RBACProperties properties { get; set; }

        public List<RBACRelationshipInstance> relationshipInstances { get; set; }
    }

    public class RBACProperties
    {
        public string Name { get; set; }

        public string Type { get; set; }
    }

    public class RBACRelationshipInstance
    {
        public string className { get; set; }

        public RBACRelatedInstance relatedInstance { get; set; }
    }

    public class RBACRelatedInstance
    {
        public string instanceId { get; set; }
    }
}
