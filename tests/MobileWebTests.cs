/*
 * Tests RegistrationData's validation rules and messages, its display names from resources, and
 * User.DisplayName's fallback.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using Valravia.Platform.Processes.Mobile.Web;
using Xunit;

namespace Tests
{
    public class MobileWebTests
    {
        /// <summary>
        /// Each row starts from fully valid data, changes one property, and expects exactly the one
        /// message given, or none at all when the expected error is null.
        /// </summary>
        [Theory]
        [InlineData("UserName", "mary_01", null)]
        [InlineData("UserName", null, "UserName: User name is required.")]
        [InlineData("UserName", "mar", "UserName: User name must be 4 to 255 characters long.")]
        [InlineData("UserName", "mary 01", "UserName: User name may hold only letters, digits and underscores.")]
        [InlineData("Email", "mary@example", "Email: E-mail is not a valid e-mail address.")]
        [InlineData("FriendlyName", null, null)]
        [InlineData("Question", "", "Question: Security question is required.")]
        [InlineData("Answer", null, "Answer: Security answer is required.")]
        public void RegistrationDataBreaksEachRuleOnItsField(string property, string value, string error)
        {
            RegistrationData data = new RegistrationData { UserName = "mary_01", Email = "mary@example.org", FriendlyName = "Mary", Question = "Pet?", Answer = "Rex" };
            // The property is found by name through reflection, so the names in the rows must
            // match RegistrationData's properties.
            typeof(RegistrationData).GetProperty(property).SetValue(data, value);
            List<ValidationResult> results = new List<ValidationResult>();
            // Passing true checks every attribute, not only Required; without it, the length and
            // pattern rows would pass.
            Validator.TryValidateObject(data, new ValidationContext(data, null, null), results, true);
            // Each result is formatted as "Member: message" and compared in order with the
            // expected list.
            Assert.Equal(error == null ? new string[0] : new[] { error },
                results.Select(result => string.Join(",", result.MemberNames) + ": " + result.ErrorMessage));
        }

        [Fact]
        public void FriendlyNameLongerThan255IsRefused()
        {
            // Only FriendlyName is validated below, so the other fields being null doesn't matter.
            // 256 is one over the limit.
            RegistrationData data = new RegistrationData { FriendlyName = new string('x', 256) };
            ValidationContext context = new ValidationContext(data, null, null) { MemberName = "FriendlyName" };
            List<ValidationResult> results = new List<ValidationResult>();
            Assert.False(Validator.TryValidateProperty(data.FriendlyName, context, results));
            Assert.Equal("Friendly name must be at most 255 characters long.", results.Single().ErrorMessage);
        }

        [Fact]
        public void FieldsTakeTheirDisplayNamesFromTheResources()
        {
            Dictionary<string, string> names = typeof(RegistrationData).GetProperties()
                .ToDictionary(property => property.Name, property => property.GetCustomAttribute<DisplayAttribute>().GetName());
            Assert.Equal(new Dictionary<string, string> { { "UserName", "User name" }, { "Email", "E-mail" }, { "FriendlyName", "Friendly name" },
                { "Question", "Security question" }, { "Answer", "Security answer" } }, names);
            Assert.Equal("The name that other users see.", typeof(RegistrationData).GetProperty("FriendlyName").GetCustomAttribute<DisplayAttribute>().GetDescription());
        }

        [Fact]
        public void DisplayNameFallsBackToName()
        {
            User user = new User { Name = "mary" };
            Assert.Equal("mary", user.DisplayName);
            // An empty friendly name counts as none, so the Name is still shown.
            user.FriendlyName = "";
            Assert.Equal("mary", user.DisplayName);
            user.FriendlyName = "Mary";
            Assert.Equal("Mary", user.DisplayName);
        }
    }
}
