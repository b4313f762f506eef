using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms.Design;

namespace UmcProvider.Controls
{
    /// <summary>
    /// Leaves in the designer's property grid only the properties that T declares, with those of
    /// the interfaces T extends.
    /// </summary>
    public class UmcDesigner<T> : ControlDesigner
    {
        protected override void PreFilterProperties(IDictionary properties)
        {
            base.PreFilterProperties(properties);
            HashSet<string> names = new HashSet<string>(
                new[] { typeof(T) }.Concat(typeof(T).GetInterfaces()).SelectMany(type => type.GetProperties()).Select(property => property.Name));
            foreach (string name in properties.Keys.Cast<string>().ToList())
            {
                if (!names.Contains(name)) properties.Remove(name);
            }
        }
    }
}
