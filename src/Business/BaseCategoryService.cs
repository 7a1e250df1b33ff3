using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GALREVAN.BaseCategories.Models;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.Common;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.BaseCategory.Business
{
    /// <summary>
    /// Every query goes through Categories, so callers only reach rows of their application and,
    /// unless type is null, of their type.
    /// </summary>
    public class BaseCategoryService : IBaseCategoryService
    {
        private readonly BaseServiceDbContext _context;

        public BaseCategoryService(BaseServiceDbContext context)
        {
            _context = context;
        }

        public async Task<Pagination<BaseCategoryEntity>> GetAllAsync(Guid appId, string type, BaseCategoryQueryModel query)
        {
            var categories = Categories(appId, type);

            // Children or descendants of a parent; top-level categories or all of them
            if (query.ParentId != null && query.Recursive)
            {
                // This stays a query, so the parent lookup runs inside the filter below; an
                // unknown ParentId gives no rows.
                var parents = Categories(appId, type).Where(p => p.Id == query.ParentId);
                // The "/" keeps the parent itself out and stops a partial segment matching: parent
                // path "a" matches "a/b" and "a/b/c", but not "a" or "ab".
                categories = categories.Where(x => parents.Any(p => x.CompletePath.StartsWith(p.CompletePath + "/")));
            }
            else if (query.ParentId != null || !query.Recursive)
            {
                // With no ParentId and Recursive false, this keeps only top-level categories; with
                // no ParentId and Recursive true, no parent filter applies.
                categories = categories.Where(x => x.ParentId == query.ParentId);
            }

            if (query.StatusObj != null)
            {
                // Status is stored as a byte, so the enum is compared by its value.
                var status = (byte)query.StatusObj.Value;
                categories = categories.Where(x => x.Status == status);
            }

            if (!string.IsNullOrEmpty(query.ACLObjectId))
            {
                categories = categories.Where(x => x.ACLObject.ObjectIds.Contains(query.ACLObjectId));
            }

            if (!string.IsNullOrEmpty(query.ACLObjectCode))
            {
                categories = categories.Where(x => x.ACLObject.ObjectCodes.Contains(query.ACLObjectCode));
            }

            // Sort by a member, "-" first for descending ("+" may arrive as a space from a query string)
            var sort = string.IsNullOrWhiteSpace(query.Sort) ? nameof(BaseCategoryEntity.Order) : query.Sort.Trim();
            var member = sort.TrimStart('+', '-');
            // Only the first letter is raised, so "order" sorts by Order; a name that is no mapped
            // property fails when the query runs.
            member = char.ToUpper(member[0]) + member.Substring(1);
            categories = sort.StartsWith("-")
                ? categories.OrderByDescending(x => EF.Property<object>(x, member))
                : categories.OrderBy(x => EF.Property<object>(x, member));

            // Counted after filtering and before paging, so TotalCount covers every page.
            var totalCount = await categories.CountAsync();
            // CurrentPage counts from 1: page 3 of size 10 skips 20 rows, and 25 rows give
            // TotalPages 3.
            return new Pagination<BaseCategoryEntity>
            {
                Content = await categories.Skip((query.CurrentPage - 1) * query.PageSize).Take(query.PageSize).ToListAsync(),
                CurrentPage = query.CurrentPage,
                PageSize = query.PageSize,
                TotalCount = totalCount,
                TotalPages = (int)Math.Ceiling(totalCount / (double)query.PageSize),
            };
        }

        public Task<BaseCategoryEntity> FindAsync(Guid appId, string type, Guid id) =>
            Categories(appId, type).FirstOrDefaultAsync(x => x.Id == id);

        /// <summary>
        /// The code argument is compared with Alias.
        /// </summary>
        public Task<BaseCategoryEntity> FindByAliasAsync(Guid appId, string type, string code) =>
            Categories(appId, type).FirstOrDefaultAsync(x => x.Alias == code);

        public Task<List<BaseCategoryEntity>> ListByIdsAsync(Guid appId, string type, IEnumerable<Guid> ids) =>
            Categories(appId, type).Where(x => ids.Contains(x.Id)).ToListAsync();

        public async Task<BaseCategoryEntity> AddAsync(Guid appId, string type, BaseCategoryEntity entity, Guid userId)
        {
            await CheckCodeAsync(appId, type, null, entity.Code);

            // The Id is set before the complete fields are computed, since CompletePath ends with
            // it.
            entity.Id = Guid.NewGuid();
            entity.Type = type;
            entity.CreatedByUserId = entity.LastModifiedByUserId = userId;
            _context.Categories.Add(entity);

            await ComputeCompleteFieldsAsync(entity);
            await _context.SaveChangesAsync();
            return entity;
        }

        public async Task<BaseCategoryEntity> UpdateAsync(Guid appId, string type, Guid id, BaseCategoryEntity entity, Guid userId)
        {
            // The id only keeps the category itself out of the code check; changes are saved only
            // for an entity tracked by this context.
            await CheckCodeAsync(appId, type, id, entity.Code);

            entity.LastModifiedByUserId = userId;

            await ComputeCompleteFieldsAsync(entity);
            await _context.SaveChangesAsync();
            return entity;
        }

        public async Task<List<BaseCategoryEntity>> UpdateAsync(Guid appId, string type, IEnumerable<BaseCategoryEntity> entities, Guid userId)
        {
            // Codes are not checked and complete fields are not recomputed here.
            foreach (var entity in entities)
            {
                entity.LastModifiedByUserId = userId;
            }

            await _context.SaveChangesAsync();
            return entities.ToList();
        }

        public async Task<BaseCategoryEntity> PatchUpdateAsync(Guid appId, string type, BaseCategoryPatchUpdateRequest request, Guid userId)
        {
            var entity = await FindAsync(appId, type, request.Id) ?? throw new ArgumentException("CategoryNotFound");

            entity.Code = request.Code ?? entity.Code;
            // Checked after merging, so an unchanged code passes, because the category's own row
            // is excluded by its id.
            await CheckCodeAsync(appId, type, entity.Id, entity.Code);
            entity.Alias = request.Alias ?? entity.Alias;
            entity.Name = request.Name ?? entity.Name;
            // A null ParentId keeps the parent, so a patch cannot make a category top-level.
            entity.ParentId = request.ParentId ?? entity.ParentId;
            entity.Order = request.Order ?? entity.Order;
            // The nullable enum is cast to byte? so that a null StatusObj falls back to the stored
            // byte.
            entity.Status = (byte?)request.StatusObj ?? entity.Status;
            entity.ACLObject = request.ACLObject ?? entity.ACLObject;
            entity.LastModifiedByUserId = userId;

            // Recomputed on every patch, and descendants are rewritten as well.
            await ComputeCompleteFieldsAsync(entity);
            await _context.SaveChangesAsync();
            return entity;
        }

        public async Task<BaseCategoryEntity> DeleteAsync(Guid appId, string type, Guid id, Guid userId)
        {
            var entity = await FindAsync(appId, type, id) ?? throw new ArgumentException("CategoryNotFound");

            _context.Categories.Remove(entity);
            await _context.SaveChangesAsync();
            return entity;
        }

        public async Task<List<BaseCategoryEntity>> DeleteManyAsync(Guid appId, string type, IEnumerable<Guid> ids, Guid userId)
        {
            var entities = await ListByIdsAsync(appId, type, ids);

            _context.Categories.RemoveRange(entities);
            await _context.SaveChangesAsync();
            return entities;
        }

        /// <summary>
        /// A null id excludes nothing, so any category with the code makes the code taken.
        /// </summary>
        public async Task<bool> IsCodeAvailable(Guid appId, string type, Guid? id, string code) =>
            !await Categories(appId, type).AnyAsync(x => x.Code == code && x.Id != id);

        /// <summary>
        /// Categories of the application, of the type or of every type when it is null
        /// </summary>
        private IQueryable<BaseCategoryEntity> Categories(Guid appId, string type) =>
            _context.Categories.Where(x => x.ApplicationId == appId && (type == null || x.Type == type));

        private async Task CheckCodeAsync(Guid appId, string type, Guid? id, string code)
        {
            if (!await IsCodeAvailable(appId, type, id, code))
            {
                throw new ArgumentException("CategoryCodeExisted");
            }
        }

        /// <summary>
        /// Computes the complete name, code and path of a category from its parents, and again for its descendants
        /// </summary>
        private async Task ComputeCompleteFieldsAsync(BaseCategoryEntity entity)
        {
            // FindAsync returns an already tracked instance first, so a parent changed in this
            // context but not yet saved is used.
            var parent = entity.ParentId == null ? null : await _context.Categories.FindAsync(entity.ParentId);
            await ComputeCompleteFieldsAsync(entity, parent);
        }

        private async Task ComputeCompleteFieldsAsync(BaseCategoryEntity entity, BaseCategoryEntity parent)
        {
            // Example: parent CompleteName "Food" and Name "Fruit" give "Food/Fruit"; with no
            // parent, just "Fruit".
            entity.CompleteName = JoinPath(parent?.CompleteName, entity.Name);
            entity.CompleteCode = JoinPath(parent?.CompleteCode, entity.Code);
            entity.CompletePath = JoinPath(parent?.CompletePath, entity.Id.ToString());

            // Children are queried level by level and rewritten under the new prefixes; the
            // caller's SaveChangesAsync stores them together.
            foreach (var child in await _context.Categories.Where(x => x.ParentId == entity.Id).ToListAsync())
            {
                await ComputeCompleteFieldsAsync(child, entity);
            }
        }

        private static string JoinPath(string parentPath, string part) => parentPath == null ? part : parentPath + "/" + part;
    }
}
