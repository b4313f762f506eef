using System;
using System.Drawing;

namespace UmcProvider
{
    /// <summary>
    /// Anything the smartphone framework knows by name.
    /// </summary>
    public interface IUmc
    {
        string Name { get; }
    }

    /// <summary>
    /// The values that every smartphone control takes from its designer control.
    /// </summary>
    public interface IControl : IUmc
    {
        bool Enabled { get; }
        bool Visible { get; }
        Size Size { get; }
        Point Location { get; }
    }

    /// <summary>
    /// Marks a control interface, as IDateTimePicker carries it; nothing reads it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class)]
    public class ExcludePropertyAttribute : Attribute
    {
    }
}
