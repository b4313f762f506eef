/*
 * Runs RegistrationData through the DataAnnotations validator and its display metadata, as a host
 * would on submit, then shows how User.DisplayName falls back to Name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using Valravia.Platform.Processes.Mobile.Web;

namespace Examples
{
    static class RegistrationExample
    {
        /// <summary>
        /// Does the host's part on submit: validates a good and a bad RegistrationData, then shows
        /// the fields' display names and a User's DisplayName.
        /// </summary>
        public static void Run()
        {
            Validate("good", new RegistrationData { UserName = "mary_01", Email = "mary@example.org", FriendlyName = "Mary", Question = "Pet?", Answer = "Rex" });
            // The bad data breaks several rules at once. "m!" is too short and holds a character
            // that is not allowed, the e-mail has no "@", and 256 characters is one more than the
            // friendly name may hold. Question and Answer are left unset, so they count as
            // missing.
            Validate("bad", new RegistrationData { UserName = "m!", Email = "mary-at-example", FriendlyName = new string('x', 256) });
            foreach (PropertyInfo property in typeof(RegistrationData).GetProperties())
            {
                // GetCustomAttribute gives null when a property has no DisplayAttribute, and
                // GetName would then throw. Every RegistrationData property carries one.
                DisplayAttribute display = property.GetCustomAttribute<DisplayAttribute>();
                Console.WriteLine("{0}: \"{1}\" {2}", property.Name, display.GetName(), display.GetDescription());
            }
            User user = new User { Name = "mary" };
            // With no friendly name, this prints the Name, "mary".
            Console.WriteLine("DisplayName without a friendly name: {0}", user.DisplayName);
            user.FriendlyName = "Mary";
            Console.WriteLine("DisplayName with a friendly name: {0}", user.DisplayName);
        }

        static void Validate(string title, RegistrationData data)
        {
            List<ValidationResult> results = new List<ValidationResult>();
            // Passing true for validateAllProperties makes the validator check length and pattern
            // attributes too; with false, it checks only Required.
            Console.WriteLine("{0}: valid={1}", title, Validator.TryValidateObject(data, new ValidationContext(data, null, null), results, true));
            foreach (ValidationResult result in results)
                Console.WriteLine("  {0}: {1}", string.Join(",", result.MemberNames), result.ErrorMessage);
        }
    }
}
