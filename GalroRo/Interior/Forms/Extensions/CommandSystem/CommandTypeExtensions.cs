using System;
using System.Collections.Generic;
using System.Reflection;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;

namespace GalroRo.Interior.Forms.Extensions.CommandSystem
{
    /// <summary>
    /// Reflection over command classes: whether a type can be run as a command, how to create it
    /// and where its static CanExecute is.
    /// </summary>
    public static class CommandTypeExtensions
    {
        #region Fields

        private static readonly Dictionary<Type, Func<Target, bool>> _dicCanExecute = new Dictionary<Type, Func<Target, bool>>();

        #endregion

        #region Methods

        /// <summary>
        /// True for a concrete <see cref="ICommand"/> class with a parameterless constructor, which
        /// may be private or protected.
        /// </summary>
        public static bool IsCommandType(this Type tCommand)
        {
            return tCommand != null && tCommand.IsClass && !tCommand.IsAbstract
                && typeof(ICommand).IsAssignableFrom(tCommand)
                && tCommand.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        /// <summary>
        /// A new instance made through the parameterless constructor, public or not.
        /// </summary>
        public static ICommand CreateCommand(this Type tCommand)
        {
            return (ICommand)Activator.CreateInstance(tCommand, true);
        }

        /// <summary>
        /// The most derived <c>public static bool CanExecute(Target)</c> of the type or of a base
        /// class (a derived class may hide its base's with <c>new</c>, or inherit it); null when
        /// there is none.
        /// </summary>
        public static Func<Target, bool> GetCanExecute(this Type tCommand)
        {
            Func<Target, bool> fnCanExecute;

            lock (_dicCanExecute)
            {
                if (!_dicCanExecute.TryGetValue(tCommand, out fnCanExecute))
                {
                    for (Type tLevel = tCommand; tLevel != null && fnCanExecute == null; tLevel = tLevel.BaseType)
                    {
                        MethodInfo miCanExecute = tLevel.GetMethod("CanExecute",
                            BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly,
                            null, new Type[] { typeof(Target) }, null);
                        if (miCanExecute != null && miCanExecute.ReturnType == typeof(bool))
                        {
                            fnCanExecute = (Func<Target, bool>)Delegate.CreateDelegate(typeof(Func<Target, bool>), miCanExecute);
                        }
                    }
                    _dicCanExecute[tCommand] = fnCanExecute;
                }
            }
            return fnCanExecute;
        }

        #endregion
    }
}
