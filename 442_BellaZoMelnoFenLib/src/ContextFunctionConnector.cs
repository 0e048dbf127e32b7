using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using MelnoFen.Kernel.Interfaces;
using BellaZo.MelnoFen.Lib.Attributes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Connects a <see cref="ContextFunctionAttribute"/> to the plugin that carries it: finds the
    /// plugin's public Execute and CanExecute methods for one T or for a sequence of T, and reads
    /// caption and image from the attribute's resources or from the plugin's members.
    /// </summary>
    public sealed class ContextFunctionConnector<T> where T : class
    {
        private const string _DEFAULT_CAN_EXECUTE = "CanExecute";
        private const string _DEFAULT_CAPTION = "Caption";
        private const string _DEFAULT_EXECUTE = "Execute";
        private const string _DEFAULT_IMAGE = "Image";

        private readonly ContextFunctionAttribute _attribute;
        private readonly MethodInfo _canExecute;
        private readonly MethodInfo _canExecuteOnIEnumerable;
        private readonly MethodInfo _execute;
        private readonly MethodInfo _executeOnIEnumerable;
        private readonly IPlugin _plugin;

        public ContextFunctionConnector(IPlugin plugin, ContextFunctionAttribute attribute)
        {
            Condition.ArgumentIsNotNull(plugin, nameof(plugin));
            Condition.ArgumentIsNotNull(attribute, nameof(attribute));
            Condition.ArgumentIs(attribute, a => a.Type != null && typeof(T).IsAssignableFrom(a.Type), nameof(attribute),
                "Der Typ des Attributs passt nicht zu " + typeof(T).Name + ".");
            _plugin = plugin;
            _attribute = attribute;

            var execute = attribute.Execute ?? _DEFAULT_EXECUTE;
            var canExecute = attribute.CanExecute ?? _DEFAULT_CAN_EXECUTE;
            _execute = FindMethod(execute, false);
            _executeOnIEnumerable = FindMethod(execute, true);
            _canExecute = FindMethod(canExecute, false);
            _canExecuteOnIEnumerable = FindMethod(canExecute, true);
        }

        public bool HasExecuteMethod => _execute != null;

        public bool HasExecuteMethodOnIEnumerable => _executeOnIEnumerable != null;

        /// <summary>
        /// True when the plugin has no CanExecute for a single T: a single object is then checked
        /// like a sequence.
        /// </summary>
        public bool IsDefaultTrueCanExecute => _canExecute == null;

        public bool CanExecute(T t) => _canExecute == null || (bool)Invoke(_canExecute, t);

        /// <summary>
        /// Uses the plugin's CanExecute for sequences, else requires every object to pass the
        /// single check; without any CanExecute it is true.
        /// </summary>
        public bool CanExecute(IEnumerable<T> ts)
        {
            Condition.ArgumentIsNotNull(ts, nameof(ts));
            if (_canExecuteOnIEnumerable != null)
            {
                return (bool)Invoke(_canExecuteOnIEnumerable, (object)ts.ToArray());
            }
            return ts.All(CanExecute);
        }

        /// <summary>
        /// Runs the plugin's Execute for one object and returns its result (null for void).
        /// </summary>
        public object Execute(T t)
        {
            Condition.IsValidOperationIf(HasExecuteMethod, "Keine Ausführung für ein einzelnes Objekt.");
            return Invoke(_execute, t);
        }

        public object Execute(IEnumerable<T> ts)
        {
            Condition.ArgumentIsNotNull(ts, nameof(ts));
            Condition.IsValidOperationIf(HasExecuteMethodOnIEnumerable, "Keine Ausführung für mehrere Objekte.");
            return Invoke(_executeOnIEnumerable, (object)ts.ToArray());
        }

        public string GetCaption(T t) => GetCaption(t == null ? new T[0] : new[] { t });

        /// <summary>
        /// The caption as GetValue finds it; without Resources a caption naming no member is the
        /// text itself.
        /// </summary>
        public string GetCaption(IEnumerable<T> ts) => (GetValue(_attribute.Caption ?? _DEFAULT_CAPTION, ts?.ToArray() ?? new T[0]) as string)
            ?? (_attribute.Resources == null ? _attribute.Caption : null) ?? string.Empty;

        public Image GetImage(T t) => GetValue(_attribute.Image ?? _DEFAULT_IMAGE, t == null ? new T[0] : new[] { t }) as Image;

        /// <summary>
        /// A public method of the plugin with the name and one parameter that takes a T (single)
        /// or an array of T (sequence); an exact parameter type wins.
        /// </summary>
        private MethodInfo FindMethod(string name, bool onIEnumerable)
        {
            return _plugin.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == name && m.GetParameters().Length == 1)
                .Select(m => new { Method = m, Type = m.GetParameters()[0].ParameterType })
                .Where(m => onIEnumerable
                    ? !m.Type.IsAssignableFrom(typeof(T)) && m.Type.IsAssignableFrom(typeof(T[]))
                    : m.Type.IsAssignableFrom(typeof(T)))
                .OrderBy(m => m.Type == typeof(T) || m.Type == typeof(IEnumerable<T>) ? 0 : 1)
                .Select(m => m.Method)
                .FirstOrDefault();
        }

        /// <summary>
        /// A resource of the attribute's Resources class or, without one, a property of the plugin
        /// or a method taking the objects, one of them or nothing.
        /// </summary>
        private object GetValue(string name, T[] ts)
        {
            var resource = ResourceReader.GetObject(_attribute.Resources, name);
            if (resource != null)
            {
                return resource;
            }

            var type = _plugin.GetType();
            var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property != null && property.GetIndexParameters().Length == 0)
            {
                return property.GetValue(_plugin, null);
            }

            foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == name))
            {
                var parameters = method.GetParameters();
                if (parameters.Length == 0)
                {
                    return Invoke(method);
                }
                if (parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(typeof(T[])))
                {
                    return Invoke(method, (object)ts);
                }
                if (parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(typeof(T)))
                {
                    return Invoke(method, ts.FirstOrDefault());
                }
            }
            return null;
        }

        /// <summary>
        /// Calls a plugin method and lets its own exception through instead of the reflection
        /// wrapper.
        /// </summary>
        private object Invoke(MethodInfo method, params object[] arguments)
        {
            try
            {
                return method.Invoke(_plugin, arguments.Length == 0 ? null : arguments);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
