/*
 * Makes design-time tools treat TAbstract as the concrete TBase. Reflection-type queries and
 * instance creation for TAbstract are redirected to TBase, and every other request goes to the
 * provider that was registered for TAbstract when this one was constructed.
 */
using System;
using System.ComponentModel;

namespace NationalInstruments.TestStand.TSUtils
{
    /// <summary>
    /// Lets the designer treat an abstract control type as its concrete base type.
    /// </summary>
    public class AbstractControlDescriptionProvider<TAbstract, TBase> : TypeDescriptionProvider
    {
        public AbstractControlDescriptionProvider() : base(TypeDescriptor.GetProvider(typeof(TAbstract)))
        {
        }

        public override Type GetReflectionType(Type objectType, object instance)
        {
            // Types are matched by full name rather than by Type identity.
            if (objectType.FullName == typeof(TAbstract).FullName)
            {
                return typeof(TBase);
            }
            return base.GetReflectionType(objectType, instance);
        }

        public override object CreateInstance(IServiceProvider provider, Type objectType, Type[] argTypes, object[] args)
        {
            if (objectType.FullName == typeof(TAbstract).FullName)
            {
                objectType = typeof(TBase);
            }
            return base.CreateInstance(provider, objectType, argTypes, args);
        }
    }
}
