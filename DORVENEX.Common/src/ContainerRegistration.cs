using System;
using Unity;
using Unity.Lifetime;

namespace DORVENEX.Common
{
    /// <summary>
    /// The app's IoC container. Registered services are single instances; concrete classes that
    /// nobody registered (pages, view models, URL listeners) are built on demand, and an interface
    /// that nobody registered resolves to null.
    /// </summary>
    public static class ContainerRegistration
    {
        private static readonly IUnityContainer Container = new UnityContainer();

        public static void Register<TFrom, TTo>() where TTo : TFrom
        {
            Container.RegisterSingleton<TFrom, TTo>();
        }

        public static void Register(Type from, Type to)
        {
            Container.RegisterType(from, to, new ContainerControlledLifetimeManager());
        }

        public static void RegisterInstance<T>(T instance)
        {
            Container.RegisterInstance(instance);
        }

        public static object Resolve(Type type)
        {
            if ((type.IsInterface || type.IsAbstract) && !Container.IsRegistered(type))
            {
                return null;
            }

            return Container.Resolve(type);
        }

        public static T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }
    }
}
