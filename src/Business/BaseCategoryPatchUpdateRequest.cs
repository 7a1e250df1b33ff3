using System;
using GALREVAN.BaseService.Business.Enums;
using GALREVAN.Framework.Entities;

namespace GALREVAN.BaseCategory.Business
{
    /// <summary>
    /// Changes to one category; a null member leaves the category's value as it is
    /// </summary>
    public class BaseCategoryPatchUpdateRequest
    {
        /// <summary>
        /// Id only selects the category; if none is found in the app and type, the patch throws.
        /// </summary>
        public Guid Id { get; set; }

        public string Code { get; set; }

        public string Alias { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Null keeps the current parent, so a patch never moves a category back to the top level.
        /// </summary>
        public Guid? ParentId { get; set; }

        public int? Order { get; set; }

        public StatusEnums? StatusObj { get; set; }

        public ACLObject ACLObject { get; set; }

        public string CompleteName { get; set; }

        public string CompleteCode { get; set; }

        public string CompletePath { get; set; }
    }
}
