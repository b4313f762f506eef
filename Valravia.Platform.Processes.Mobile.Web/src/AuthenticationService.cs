using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Security.Principal;
using System.Web.Security;
using System.ServiceModel.DomainServices.Hosting;
using System.ServiceModel.DomainServices.Server.ApplicationServices;
using System.Resources;
using Valravia.Platform.Processes.Mobile.Web.Resources;

namespace Valravia.Platform.Processes.Mobile.Web
{
    /// <summary>
    /// The authentication service that clients reach, for users of type User.
    /// </summary>
    [EnableClientAccess]
    public class AuthenticationService : AuthenticationBase<User>
    {
    }

    /// <summary>
    /// Represents the profile of a user.
    /// </summary>
    public class User : UserBase
    {
        /// <summary>
        /// The user's friendly name.
        /// </summary>
        private string friendlyName;

        /// <summary>
        /// Gets or sets the user's friendly name. This is a
        /// custom property added as an example.
        /// </summary>
        public string FriendlyName
        {
            // Returns null until a value is set. DisplayName relies on that to fall back to the
            // user name.
            get { return this.friendlyName; }
            // Any value is stored as given, including null. Unlike RegistrationData.FriendlyName,
            // there is no 255-character length rule here, so profile values are not checked
            // against the sign-up limit.
            set { this.friendlyName = value; }
        }

        /// <summary>
        /// Gets the user's friendly name or user name. If the user profile's
        /// friendly name is not set, the user name is returned.
        /// </summary>
        public string DisplayName
        {
            // DisplayName has no backing field and reads FriendlyName on every get, so a new
            // friendly name shows up at once. It has no setter, so it cannot be assigned directly.
            get
            {
                // Only null or "" count as unset. A whitespace-only friendly name such as " " is
                // returned as the display name rather than falling back to the user name.
                if (!string.IsNullOrEmpty(this.FriendlyName))
                {
                    return this.FriendlyName;
                }
                else
                {
                    // Reached for a null or empty friendly name, so the result can only be empty
                    // when the inherited Name is also empty.
                    return this.Name;
                }
            }
        }
    }

    /// <summary>
    /// Represents the data needed to register a user.
    /// This class cannot be inherited.
    /// </summary>
   public sealed class RegistrationData
    {
        /// <summary>
        /// The user's user name. This is required by validation and
        /// has a display name of "UserNameLabel" that is used for localization.
        /// </summary>
        [Required(
            ErrorMessageResourceType = typeof(ValidationErrorResources),
            ErrorMessageResourceName = "ValidationErrorRequiredField")]
        [StringLength(255, MinimumLength = 4,
            ErrorMessageResourceType = typeof(ValidationErrorResources),
            ErrorMessageResourceName = "ValidationErrorBadUserNameLength")]
        [RegularExpression("^[a-zA-Z0-9_]*$",
            ErrorMessageResourceType = typeof(ValidationErrorResources),
            ErrorMessageResourceName = "ValidationErrorInvalidUserName")]
        [Display(ResourceType = typeof(RegistrationDataResources),
            Name = "UserNameLabel", Order = 0)]
        [Key]
        public string UserName { get; set; }

        /// <summary>
        /// The user's email address. This is required by validation and
        /// has a display name of "EmailLabel" that is used for localization.
        /// </summary>
        [Required(
            ErrorMessageResourceType = typeof(ValidationErrorResources),
            ErrorMessageResourceName = "ValidationErrorRequiredField")]
        [RegularExpression(@"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$",
            ErrorMessageResourceType = typeof(ValidationErrorResources),
            ErrorMessageResourceName = "ValidationErrorInvalidEmail")]
        [Display(ResourceType = typeof(RegistrationDataResources),
            Name = "EmailLabel", Order = 2)]
        [Key]
        public string Email { get; set; }

        /// <summary>
        /// The user's friendly name.
        /// </summary>
        [StringLength(255, MinimumLength = 0,
            ErrorMessageResourceType = typeof(ValidationErrorResources),
            ErrorMessageResourceName = "ValidationErrorBadFriendlyNameLength")]
        [Display(ResourceType = typeof(RegistrationDataResources),
            Name = "FriendlyNameLabel", Description = "FriendlyNameDescription", Order = 1)]
        public string FriendlyName { get; set; }

        /// <summary>
        /// The security question for the user.
        /// </summary>
        [Required(
            ErrorMessageResourceType = typeof(ValidationErrorResources),
            ErrorMessageResourceName = "ValidationErrorRequiredField")]
        [Display(ResourceType = typeof(RegistrationDataResources),
            Name = "SecurityQuestionLabel", Order = 5)]
        public string Question { get; set; }

        /// <summary>
        /// The security answer for the user.
        /// </summary>
        [Required(
            ErrorMessageResourceType = typeof(ValidationErrorResources),
            ErrorMessageResourceName = "ValidationErrorRequiredField")]
        [Display(ResourceType = typeof(RegistrationDataResources),
            Name = "SecurityAnswerLabel", Order = 6)]
        public string Answer { get; set; }
    }
}
