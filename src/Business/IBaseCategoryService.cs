using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GALREVAN.BaseCategories.Models;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.Common;

namespace GALREVAN.BaseCategory.Business
{
    public interface IBaseCategoryService
    {
        /// <summary>
        /// Searches the categories of a type, or of every type when type is null
        /// </summary>
        Task<Pagination<BaseCategoryEntity>> GetAllAsync(Guid appId, string type, BaseCategoryQueryModel query);

        /// <summary>
        /// Null when no category with the id exists in the app and type.
        /// </summary>
        Task<BaseCategoryEntity> FindAsync(Guid appId, string type, Guid id);

        /// <summary>
        /// Compares the code argument with Alias; gives null when none matches.
        /// </summary>
        Task<BaseCategoryEntity> FindByAliasAsync(Guid appId, string type, string code);

        /// <summary>
        /// Ids with no category in the app and type are left out.
        /// </summary>
        Task<List<BaseCategoryEntity>> ListByIdsAsync(Guid appId, string type, IEnumerable<Guid> ids);

        Task<BaseCategoryEntity> AddAsync(Guid appId, string type, BaseCategoryEntity entity, Guid userId);

        /// <summary>
        /// Throws ArgumentException when the code is taken by another category of the type.
        /// </summary>
        Task<BaseCategoryEntity> UpdateAsync(Guid appId, string type, Guid id, BaseCategoryEntity entity, Guid userId);

        Task<List<BaseCategoryEntity>> UpdateAsync(Guid appId, string type, IEnumerable<BaseCategoryEntity> entities, Guid userId);

        Task<BaseCategoryEntity> PatchUpdateAsync(Guid appId, string type, BaseCategoryPatchUpdateRequest request, Guid userId);

        /// <summary>
        /// Throws ArgumentException when the category is not found.
        /// </summary>
        Task<BaseCategoryEntity> DeleteAsync(Guid appId, string type, Guid id, Guid userId);

        Task<List<BaseCategoryEntity>> DeleteManyAsync(Guid appId, string type, IEnumerable<Guid> ids, Guid userId);

        /// <summary>
        /// True when no category of the type but the one with that id has the code
        /// </summary>
        Task<bool> IsCodeAvailable(Guid appId, string type, Guid? id, string code);
    }
}
