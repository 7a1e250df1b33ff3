using System;
using GALREVAN.BaseService.Business.Enums;
using GALREVAN.Framework.Entities;

namespace GALREVAN.BaseCategories.Models
{
    /// <summary>
    /// With no ParentId and Recursive false, only top-level categories are returned.
    /// </summary>
    public class BaseCategoryQueryModel
    {
        public Guid ApplicationId { get; set; }

        public string Type { get; set; }

        public Guid? ParentId { get; set; }

        /// <summary>
        /// With ParentId: all its descendants, not only its children; without: all categories, not only the top ones
        /// </summary>
        public bool Recursive { get; set; }

        public StatusEnums? StatusObj { get; set; }

        public string ACLObjectId { get; set; }

        public string ACLObjectCode { get; set; }

        /// <summary>
        /// A member name, with an optional leading + or - (descending)
        /// </summary>
        public string Sort { get; set; }

        /// <summary>
        /// Used as given for Take and for the page count.
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// Counts from 1; page 1 skips nothing.
        /// </summary>
        public int CurrentPage { get; set; }
    }

    /// <summary>
    /// What a caller sees of a category
    /// </summary>
    public class BaseCategoryViewModel
    {
        public Guid Id { get; set; }

        public string Type { get; set; }

        public string Code { get; set; }

        public string Alias { get; set; }

        public string Name { get; set; }

        public Guid? ParentId { get; set; }

        public int Order { get; set; }

        public byte Status { get; set; }

        public string CompleteName { get; set; }

        public string CompleteCode { get; set; }

        public string CompletePath { get; set; }

        public ACLObject ACLObject { get; set; }
    }

    /// <summary>
    /// Has no Id; AddAsync always assigns a new one.
    /// </summary>
    public class CategoryRequestModel
    {
        public string Code { get; set; }

        public string Alias { get; set; }

        public string Name { get; set; }

        public Guid? ParentId { get; set; }

        /// <summary>
        /// Left out, it is 0.
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// Active unless the request says otherwise.
        /// </summary>
        public StatusEnums StatusObj { get; set; } = StatusEnums.Active;
    }

    /// <summary>
    /// One item of a reorder: the category and its new Order.
    /// </summary>
    public class CategoryOrderModel
    {
        public Guid Id { get; set; }

        public int Order { get; set; }
    }

    /// <summary>
    /// The fields of a category to change; those left out stay as they are
    /// </summary>
    public class CategoryPatchRequestModel
    {
        public string Code { get; set; }

        public string Alias { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Null keeps the current parent.
        /// </summary>
        public Guid? ParentId { get; set; }

        public int? Order { get; set; }

        public StatusEnums? StatusObj { get; set; }
    }
}
