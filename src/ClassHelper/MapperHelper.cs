/*
 * Builds one AutoMapper mapper from every concrete ProfileHelper subclass found in the loaded
 * assemblies and maps objects through it.
 */
using AutoMapper;
using System;
using System.Linq;

namespace ClassHelper
{
    /// <summary>
    /// Base class of every AutoMapper profile of the app; MapperHelper finds them all by itself.
    /// </summary>
    public abstract class ProfileHelper : Profile
    {
    }

    public static class MapperHelper
    {
        /// <summary>
        /// Built on the first Map call. Assemblies loaded after that call are not searched.
        /// </summary>
        private static readonly Lazy<IMapper> _mapper = new Lazy<IMapper>(() =>
        {
            var profiles = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a =>
                {
                    // When an assembly cannot load all its types, the ones that did load are still
                    // searched.
                    try { return a.GetTypes(); }
                    catch (System.Reflection.ReflectionTypeLoadException ex) { return ex.Types.Where(t => t != null).ToArray(); }
                })
                .Where(t => typeof(ProfileHelper).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .ToList();
            var config = new MapperConfiguration(cfg => profiles.ForEach(p => cfg.AddProfile(p)));
            return config.CreateMapper();
        });

        public static TDest Map<TSource, TDest>(TSource source)
        {
            return _mapper.Value.Map<TSource, TDest>(source);
        }
    }
}
