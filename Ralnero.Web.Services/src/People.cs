namespace Ralnero.Web.Services
{
    /// <summary>
    /// A person as GetPeople returns it.
    /// </summary>
    public class People
    {
        public int Age { get; set; }

        public string Name { get; set; }
    }
}
