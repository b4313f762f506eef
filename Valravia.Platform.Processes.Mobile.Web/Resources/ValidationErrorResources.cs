/*
 * Supplies the registration validation messages by looking each key up in this class's resources
 * for the current UI culture.
 */
using System.Resources;

namespace Valravia.Platform.Processes.Mobile.Web.Resources
{
    /// <summary>
    /// The validation messages of the registration data, from ValidationErrorResources.resx.
    /// </summary>
    public class ValidationErrorResources
    {
        /// <summary>
        /// The base name is this type's full name in its own assembly, so the class's name and
        /// namespace must match the embedded resources.
        /// </summary>
        static readonly ResourceManager resources = new ResourceManager(typeof(ValidationErrorResources));

        /// <summary>
        /// Each getter does a fresh lookup with the current UI culture and gives null if the key is
        /// missing.
        /// </summary>
        public static string ValidationErrorRequiredField { get { return resources.GetString("ValidationErrorRequiredField"); } }

        public static string ValidationErrorBadUserNameLength { get { return resources.GetString("ValidationErrorBadUserNameLength"); } }

        public static string ValidationErrorInvalidUserName { get { return resources.GetString("ValidationErrorInvalidUserName"); } }

        public static string ValidationErrorInvalidEmail { get { return resources.GetString("ValidationErrorInvalidEmail"); } }

        public static string ValidationErrorBadFriendlyNameLength { get { return resources.GetString("ValidationErrorBadFriendlyNameLength"); } }
    }
}
