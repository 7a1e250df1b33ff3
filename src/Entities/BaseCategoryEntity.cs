using System;
using GALREVAN.Framework.Entities;

namespace GALREVAN.BaseService.Entities
{
    /// <summary>
    /// A typed, nested category of an application
    /// </summary>
    public class BaseCategoryEntity
    {
        public Guid Id { get; set; }

        public Guid ApplicationId { get; set; }

        public string Type { get; set; }

        public string Code { get; set; }

        public string Alias { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Null for a top-level category.
        /// </summary>
        public Guid? ParentId { get; set; }

        public int Order { get; set; }

        /// <summary>
        /// Holds a StatusEnums value: 0 inactive, 1 active.
        /// </summary>
        public byte Status { get; set; }

        // Names, codes and ids of the parents and of the category, top first, joined by "/"
        public string CompleteName { get; set; }

        public string CompleteCode { get; set; }

        /// <summary>
        /// Ids from the top, as "rootId/thisId"; descendant searches match its prefix followed by
        /// "/".
        /// </summary>
        public string CompletePath { get; set; }

        public ACLObject ACLObject { get; set; }

        public Guid CreatedByUserId { get; set; }

        public Guid LastModifiedByUserId { get; set; }
    }
}
