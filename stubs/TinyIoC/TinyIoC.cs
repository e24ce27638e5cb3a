// Stand-in for TinyIoC, which no registry here serves. It is compiled into the app as the package's
// source file would be, and holds only what ViewModelLocator calls: registration of a type or of an
// interface with its implementation, AsSingleton, and resolution by type.
using System;
using System.Collections.Generic;

namespace TinyIoC
{
    /// <summary>
    /// A small container: each registration makes a new instance on every resolve unless it was
    /// made a singleton. A concrete class that was never registered is made on resolve as well.
    /// </summary>
    public sealed class TinyIoCContainer
    {
        private readonly Dictionary<Type, RegisterOptions> _registrations = new Dictionary<Type, RegisterOptions>();

        /// <summary>
        /// Registers a concrete type as itself.
        /// </summary>
        public RegisterOptions Register<RegisterType>() where RegisterType : class
        {
            return this.Register(typeof(RegisterType), typeof(RegisterType));
        }

        /// <summary>
        /// Registers the implementation that resolving the registered type gives.
        /// </summary>
        public RegisterOptions Register<RegisterType, RegisterImplementation>()
            where RegisterType : class
            where RegisterImplementation : class, RegisterType
        {
            return this.Register(typeof(RegisterType), typeof(RegisterImplementation));
        }

        public ResolveType Resolve<ResolveType>() where ResolveType : class
        {
            return (ResolveType)this.Resolve(typeof(ResolveType));
        }

        public object Resolve(Type resolveType)
        {
            lock (this._registrations)
            {
                if (this._registrations.TryGetValue(resolveType, out var options))
                {
                    return options.GetInstance();
                }
            }

            if (resolveType.IsClass() && !resolveType.IsAbstract())
            {
                return Activator.CreateInstance(resolveType);
            }

            throw new InvalidOperationException($"Unable to resolve type: {resolveType.FullName}");
        }

        private RegisterOptions Register(Type registerType, Type implementationType)
        {
            var options = new RegisterOptions(implementationType);
            lock (this._registrations)
            {
                this._registrations[registerType] = options;
            }

            return options;
        }

        /// <summary>
        /// One registration: the type it makes and whether it keeps the first instance.
        /// </summary>
        public sealed class RegisterOptions
        {
            private readonly Type _implementationType;
            private bool _isSingleton;
            private object _instance;

            internal RegisterOptions(Type implementationType)
            {
                this._implementationType = implementationType;
            }

            /// <summary>
            /// Makes every resolve of this registration give the same instance.
            /// </summary>
            public RegisterOptions AsSingleton()
            {
                this._isSingleton = true;
                return this;
            }

            internal object GetInstance()
            {
                if (!this._isSingleton)
                {
                    return Activator.CreateInstance(this._implementationType);
                }

                return this._instance ?? (this._instance = Activator.CreateInstance(this._implementationType));
            }
        }
    }
}
