/*
 * Base for providers that turn a token into an ITFIdentity, giving subclasses a session-service
 * client bound to that token and a blank fallback identity.
 */
using Minerex.Financial.Dsws.Security.SessionManagement;
using Minerex.Financial.Framework.Security;

namespace Minerex.Financial.Dsws.Security.Web
{
    /// <summary>
    /// Base of the authentication providers.
    /// </summary>
    public abstract class DswsAuthenticationProvider
    {
        public abstract ITFIdentity CreateIdentity(string token);

        public string ProviderName => GetType().Name;

        protected ITFIdentity Empty()
        {
            // An empty name makes GenericIdentity report IsAuthenticated as false.
            return new DswsIdentity("", "", "", "", "", ProviderName);
        }

        protected SessionManagementWse GetSessionManager(string token)
        {
            return new SessionManagementWse { Token = token };
        }
    }
}
