using Microsoft.EntityFrameworkCore;

namespace GALREVAN.BaseService.Entities
{
    public class BaseServiceDbContext : DbContext
    {
        public BaseServiceDbContext(DbContextOptions<BaseServiceDbContext> options) : base(options)
        {
        }

        /// <summary>
        /// The schema comes from this model through EnsureCreated at start-up.
        /// </summary>
        public DbSet<BaseCategoryEntity> Categories { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // The ACL is kept whole with its category, as a JSON column
            modelBuilder.Entity<BaseCategoryEntity>().ComplexProperty(x => x.ACLObject, acl => acl.ToJson());
        }
    }
}
