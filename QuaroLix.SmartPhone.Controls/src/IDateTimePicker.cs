/*
 * Describes a date-time picker whose display format can be read and set.
 */
using System.Windows.Forms;
using UmcProvider;

namespace QuaroLix.SmartPhone.Controls
{
    [ExcludeProperty]
    public interface IDateTimePicker : IControl
    {
        DateTimePickerFormat Format { get; set; }
    }
}
