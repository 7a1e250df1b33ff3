// Stand-in for the maker's GALREVAN.Framework (Entities): the plainest shape of an access list.
using System.Collections.Generic;

namespace GALREVAN.Framework.Entities
{
    /// <summary>
    /// The objects (users, groups, ...) granted an item, by id and by code
    /// </summary>
    public class ACLObject
    {
        public List<string> ObjectIds { get; set; } = new List<string>();

        public List<string> ObjectCodes { get; set; } = new List<string>();
    }
}
