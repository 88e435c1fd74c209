/*
 * Wraps one AutoMapper IMapper, built once at construction and reused to map single objects or
 * sequences from TSource to TDestination.
 */
using System;
using System.Collections.Generic;
using AutoMapper;

namespace QuavaVex.Mapping
{
    public class AutoMapperManager<TSource, TDestination>
    {
        private IMapper mapper;

        /// <summary>
        /// ObjectToObject registers a TSource to TDestination map. DynamicToObject registers none,
        /// so Map calls depend on AutoMapper's handling of sources without a configured map. Any
        /// other MapperType throws.
        /// </summary>
        public AutoMapperManager(MapperType type = MapperType.ObjectToObject)
        {
            MapperConfiguration config;

            switch (type)
            {
                case MapperType.ObjectToObject:
                    config = new MapperConfiguration(cfg => { cfg.CreateMap<TSource, TDestination>(); });
                    break;

                case MapperType.DynamicToObject:
                    config = new MapperConfiguration(cfg => { });
                    break;

                default:
                    config = null;
                    throw new Exception("Не удалось получить вид маппера");
            }

            mapper = config.CreateMapper();
        }

        public TDestination GetMappedObject(TSource source)
        {
            return mapper.Map<TDestination>(source);
        }

        /// <summary>
        /// Maps elements one by one into a new list, in source order; a null source throws.
        /// </summary>
        public ICollection<TDestination> GetMappedCollection(IEnumerable<TSource> source)
        {
            ICollection<TDestination> result = new List<TDestination>();

            foreach (var element in source)
            {
                result.Add(mapper.Map<TDestination>(element));
            }

            return result;
        }
    }
}
