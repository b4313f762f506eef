/*
 * Describes an image button by two image strings, one default and one pressed.
 */
using UmcProvider;

namespace QuaroLix.SmartPhone.Controls
{
    public interface IUmcImageButton : IControl
    {
        string ImageDefault { get; }
        string ImagePressed { get; }
    }
}
