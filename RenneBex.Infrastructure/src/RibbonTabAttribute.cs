/*
 * Stores a ribbon tab type on a class, and the attribute may be applied several times. The
 * constructor rejects null and any type whose direct base class is not RibbonTabItem.
 */
using System;

namespace RenneBex.Infrastructure
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RibbonTabAttribute : Attribute
    {
        public Type Type { get; private set; }

        public RibbonTabAttribute(Type ribbonTabType)
        {
            if (ribbonTabType == null)
            {
                throw new System.ArgumentNullException("ribbonTabType");
            }
            // Only the immediate base type is compared, so a class two levels below RibbonTabItem
            // fails this check.
            if (ribbonTabType.BaseType != typeof(RenneBex.Infrastructure.RibbonTabItem))
            {
                throw new System.ArgumentOutOfRangeException("ribbonTabType", "Ribbon Tab Type does not derive from RibbonTabItem");
            }
            Type = ribbonTabType;
        }
    }
}
