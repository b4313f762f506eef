/*
 * Supplies the registration fields' display texts by looking each key up in this class's resources
 * for the current UI culture.
 */
using System.Resources;

namespace Valravia.Platform.Processes.Mobile.Web.Resources
{
    /// <summary>
    /// The display names of the registration data's fields, from RegistrationDataResources.resx.
    /// </summary>
    public class RegistrationDataResources
    {
        /// <summary>
        /// ResourceManager(Type) finds the resources named after the type's full name in its
        /// assembly, so renaming the class or moving it to another namespace breaks every lookup.
        /// </summary>
        static readonly ResourceManager resources = new ResourceManager(typeof(RegistrationDataResources));

        /// <summary>
        /// Each getter looks the text up on every call, using the current UI culture, and gives
        /// null for a missing key.
        /// </summary>
        public static string UserNameLabel { get { return resources.GetString("UserNameLabel"); } }

        public static string EmailLabel { get { return resources.GetString("EmailLabel"); } }

        public static string FriendlyNameLabel { get { return resources.GetString("FriendlyNameLabel"); } }

        public static string FriendlyNameDescription { get { return resources.GetString("FriendlyNameDescription"); } }

        public static string SecurityQuestionLabel { get { return resources.GetString("SecurityQuestionLabel"); } }

        public static string SecurityAnswerLabel { get { return resources.GetString("SecurityAnswerLabel"); } }
    }
}
