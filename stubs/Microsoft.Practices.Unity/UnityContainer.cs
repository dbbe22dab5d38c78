// Stands in for Unity 4's Microsoft.Practices.Unity (IUnityContainer, UnityContainer and the generic
// RegisterType/RegisterInstance/Resolve extensions); the served Unity 5 container does the work.
using System;
using Unity.Lifetime;

namespace Microsoft.Practices.Unity
{
    public interface IUnityContainer
    {
        /// <summary>
        /// A bool picks a singleton or a transient lifetime here, where Unity takes a
        /// LifetimeManager and injection members.
        /// </summary>
        IUnityContainer RegisterType(Type from, Type to, string name, bool singleton);
        IUnityContainer RegisterInstance(Type type, object instance);
        /// <summary>
        /// No resolver overrides can be passed here, unlike Unity's Resolve.
        /// </summary>
        object Resolve(Type type, string name);
    }

    /// <summary>Wraps a Unity 5 container; it answers for this interface itself, so constructors asking
    /// for Microsoft.Practices.Unity.IUnityContainer get this wrapper injected.</summary>
    public class UnityContainer : IUnityContainer
    {
        private readonly global::Unity.IUnityContainer _inner = new global::Unity.UnityContainer();

        public UnityContainer()
        {
            _inner.RegisterInstance(typeof(IUnityContainer), null, this, new ExternallyControlledLifetimeManager());
        }

        public IUnityContainer RegisterType(Type from, Type to, string name, bool singleton)
        {
            _inner.RegisterType(from, to, name, singleton ? new ContainerControlledLifetimeManager() : null);
            return this;
        }

        public IUnityContainer RegisterInstance(Type type, object instance)
        {
            _inner.RegisterInstance(type, null, instance, new ContainerControlledLifetimeManager());
            return this;
        }

        public object Resolve(Type type, string name)
        {
            return _inner.Resolve(type, name);
        }
    }

    public static class UnityContainerExtensions
    {
        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container) where TTo : TFrom
        {
            return container.RegisterType(typeof(TFrom), typeof(TTo), null, false);
        }

        public static IUnityContainer RegisterInstance<T>(this IUnityContainer container, T instance)
        {
            return container.RegisterInstance(typeof(T), instance);
        }

        public static T Resolve<T>(this IUnityContainer container)
        {
            return (T)container.Resolve(typeof(T), null);
        }
    }
}
