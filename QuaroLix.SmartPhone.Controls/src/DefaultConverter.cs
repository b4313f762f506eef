using System.Reflection;

namespace UmcProvider.Controls
{
    /// <summary>
    /// Makes the smartphone-side TUmc of a designer control: each property of TUmc takes the value
    /// of the control's property of the same name.
    /// </summary>
    public class DefaultConverter<TUmc, TControl> where TUmc : new()
    {
        public static TUmc Convert(TControl control)
        {
            TUmc umc = new TUmc();
            foreach (PropertyInfo property in typeof(TUmc).GetProperties())
            {
                PropertyInfo source = typeof(TControl).GetProperty(property.Name);
                if (source != null && property.CanWrite)
                {
                    property.SetValue(umc, source.GetValue(control, null), null);
                }
            }
            return umc;
        }
    }
}
