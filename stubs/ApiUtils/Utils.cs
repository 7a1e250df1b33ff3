// Stand-in for the maker's GALREVAN.Framework (ApiUtils.Utils): not the maker's code, only what this service calls.
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using GALREVAN.Framework.ApiUtils.Responses;

namespace GALREVAN.Framework.ApiUtils.Utils
{
    public static class AutoMapperUtils
    {
        public static IMapper GetMapper<TSource, TDestination>() =>
            new MapperConfiguration(cfg => cfg.CreateMap<TSource, TDestination>()).CreateMapper();

        /// <summary>
        /// The same map, but a null source member leaves the destination's value
        /// </summary>
        public static IMapper GetIgnoreNullMapper<TSource, TDestination>() =>
            new MapperConfiguration(cfg => cfg.CreateMap<TSource, TDestination>()
                .ForAllMembers(opt => opt.Condition((source, destination, member) => member != null))).CreateMapper();

        public static TDestination AutoMap<TSource, TDestination>(this TSource source) =>
            GetMapper<TSource, TDestination>().Map<TDestination>(source);

        public static List<TDestination> AutoMap<TSource, TDestination>(this List<TSource> source) =>
            GetMapper<TSource, TDestination>().Map<List<TDestination>>(source);
    }

    /// <summary>
    /// Answers for deleted entities, which have an Id and a Name
    /// </summary>
    public static class ResponseUtils
    {
        public static ResponseDelete CreateResponseDeleteModel<T>(T entity)
        {
            dynamic deleted = entity;
            return new ResponseDelete { Id = deleted.Id, Name = deleted.Name };
        }

        public static ResponseDeleteMulti CreateResponseDeleteModel<T>(List<T> entities) =>
            new ResponseDeleteMulti { Items = entities.Select(x => CreateResponseDeleteModel(x)).ToList() };
    }
}
