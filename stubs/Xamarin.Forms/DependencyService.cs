// Stand-in for Xamarin.Forms (DependencyService): the platform services the host registers,
// one shared instance per registered type (GlobalInstance) or a new one (NewInstance).
using System;
using System.Collections.Generic;

namespace Xamarin.Forms
{
    public enum DependencyFetchTarget
    {
        GlobalInstance,
        NewInstance
    }

    public static class DependencyService
    {
        static readonly Dictionary<Type, Type> implementations = new Dictionary<Type, Type>();
        static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static void Register<T>() where T : class => Register<T, T>();

        public static void Register<TInterface, TImplementation>()
            where TInterface : class
            where TImplementation : class, TInterface
        {
            lock (implementations)
            {
                implementations[typeof(TInterface)] = typeof(TImplementation);
                instances.Remove(typeof(TInterface));
            }
        }

        /// <summary>The registered implementation of T, or null when none is registered.</summary>
        public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            lock (implementations)
            {
                if (!implementations.TryGetValue(typeof(T), out var implementation))
                    return null;
                if (fetchTarget == DependencyFetchTarget.NewInstance)
                    return (T)Activator.CreateInstance(implementation);
                if (!instances.TryGetValue(typeof(T), out var instance))
                    instances[typeof(T)] = instance = Activator.CreateInstance(implementation);
                return (T)instance;
            }
        }
    }
}
