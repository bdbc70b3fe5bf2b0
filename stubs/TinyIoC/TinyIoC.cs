// Stand-in for the TinyIoC container package (not served here): only the members simaknext calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace TinyIoC
{
    // Constructor arguments by parameter name.
    public sealed class NamedParameterOverloads : Dictionary<string, object>
    {
    }

    public sealed class RegisterOptions
    {
        private readonly TinyIoCContainer.Registration _registration;

        internal RegisterOptions(TinyIoCContainer.Registration registration)
        {
            _registration = registration;
        }

        public RegisterOptions AsSingleton()
        {
            _registration.Singleton = true;
            return this;
        }
    }

    public sealed class TinyIoCContainer
    {
        internal sealed class Registration
        {
            public Type Implementation;
            public bool Singleton;
            public object Instance;
        }

        private readonly object _lock = new object();
        private readonly Dictionary<Type, Registration> _registrations = new Dictionary<Type, Registration>();

        public static TinyIoCContainer Current { get; } = new TinyIoCContainer();

        /// <summary>
        /// Without AsSingleton this gives a new TC on each resolve, whereas TinyIoC registers an
        /// interface-to-implementation pair as a singleton by default.
        /// </summary>
        public RegisterOptions Register<TI, TC>()
            where TI : class
            where TC : class, TI
        {
            return Add(typeof(TI), new Registration { Implementation = typeof(TC) });
        }

        public RegisterOptions Register<T>()
            where T : class
        {
            return Add(typeof(T), new Registration { Implementation = typeof(T) });
        }

        public RegisterOptions Register<TI, TC>(TC instance)
            where TI : class
            where TC : class, TI
        {
            return Add(typeof(TI), new Registration { Implementation = typeof(TC), Instance = instance });
        }

        public T Resolve<T>()
            where T : class
        {
            return (T)Resolve(typeof(T), null, new HashSet<Type>());
        }

        public T Resolve<T>(NamedParameterOverloads parameters)
            where T : class
        {
            return (T)Resolve(typeof(T), parameters, new HashSet<Type>());
        }

        private RegisterOptions Add(Type type, Registration registration)
        {
            lock (_lock)
            {
                _registrations[type] = registration;
            }
            return new RegisterOptions(registration);
        }

        private Registration Find(Type type)
        {
            lock (_lock)
            {
                return _registrations.TryGetValue(type, out var registration) ? registration : null;
            }
        }

        private object Resolve(Type type, NamedParameterOverloads parameters, HashSet<Type> building)
        {
            var registration = Find(type);
            if (registration == null)
            {
                return Construct(type, parameters, building);
            }
            if (registration.Instance != null)
            {
                return registration.Instance;
            }
            if (!registration.Singleton)
            {
                return Construct(registration.Implementation, parameters, building);
            }
            // One instance per singleton registration, even under concurrent resolves.
            lock (registration)
            {
                if (registration.Instance == null)
                {
                    registration.Instance = Construct(registration.Implementation, parameters, building);
                }
                return registration.Instance;
            }
        }

        private object Construct(Type type, NamedParameterOverloads parameters, HashSet<Type> building)
        {
            if (!IsConstructible(type))
            {
                // Failures throw InvalidOperationException here, where TinyIoC throws its own
                // TinyIoCResolutionException.
                throw new InvalidOperationException($"TinyIoC: cannot resolve {type.FullName}: it is not registered and is not a concrete class.");
            }
            if (!building.Add(type))
            {
                throw new InvalidOperationException($"TinyIoC: cannot resolve {type.FullName}: its constructor needs itself.");
            }
            try
            {
                var constructor = type.GetConstructors()
                    .OrderByDescending(c => c.GetParameters().Length)
                    .FirstOrDefault(c => c.GetParameters().All(p => CanFill(p, parameters, building)));
                if (constructor == null)
                {
                    var missing = type.GetConstructors().SelectMany(c => c.GetParameters())
                        .Where(p => !CanFill(p, parameters, building)).Select(p => $"{p.ParameterType.Name} {p.Name}").Distinct();
                    throw new InvalidOperationException($"TinyIoC: cannot resolve {type.FullName}: no public constructor whose parameters can all be filled (cannot fill: {string.Join(", ", missing)}).");
                }
                var args = constructor.GetParameters()
                    .Select(p => FromOverloads(p, parameters, out var value) ? value : Resolve(p.ParameterType, null, building))
                    .ToArray();
                try
                {
                    return constructor.Invoke(args);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    // The constructor's own exception is rethrown unwrapped, with its stack trace
                    // kept, whereas TinyIoC wraps construction failures in a
                    // TinyIoCResolutionException.
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    throw;
                }
            }
            finally
            {
                building.Remove(type);
            }
        }

        private bool CanFill(ParameterInfo parameter, NamedParameterOverloads parameters, HashSet<Type> building)
        {
            return FromOverloads(parameter, parameters, out _) || CanResolve(parameter.ParameterType, building);
        }

        private static bool FromOverloads(ParameterInfo parameter, NamedParameterOverloads parameters, out object value)
        {
            value = null;
            if (parameters == null || !parameters.TryGetValue(parameter.Name, out value))
            {
                return false;
            }
            var type = parameter.ParameterType;
            return value == null
                ? !type.IsValueType || Nullable.GetUnderlyingType(type) != null
                : type.IsInstanceOfType(value);
        }

        private bool CanResolve(Type type, HashSet<Type> building)
        {
            if (Find(type) != null)
            {
                return true;
            }
            if (!IsConstructible(type) || building.Contains(type))
            {
                return false;
            }
            building.Add(type);
            try
            {
                return type.GetConstructors().Any(c => c.GetParameters().All(p => CanResolve(p.ParameterType, building)));
            }
            finally
            {
                building.Remove(type);
            }
        }

        private static bool IsConstructible(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters
                && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type);
        }
    }
}
