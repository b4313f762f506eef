// Stand-in for WCF RIA Services (System.ServiceModel.DomainServices.*), which no registry here serves:
// only what the mobile web's authentication service uses. Sign-in is not rebuilt; the types only let
// that service's code compile and run.
using System;

namespace System.ServiceModel.DomainServices.Server.ApplicationServices
{
    /// <summary>
    /// A user's profile; Name is the user name.
    /// </summary>
    public class UserBase
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// The base of an authentication service for users of type T.
    /// </summary>
    public abstract class AuthenticationBase<T> where T : UserBase
    {
    }
}

namespace System.ServiceModel.DomainServices.Hosting
{
    /// <summary>
    /// Marks a domain service that clients may reach.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EnableClientAccessAttribute : Attribute
    {
    }
}
