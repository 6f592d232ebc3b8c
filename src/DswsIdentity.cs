/*
 * Identity of a caller: a GenericIdentity whose authentication type is the provider's name,
 * carrying display name, sub id, firm id, token and a list of entitled thomlets.
 */
using System.Collections.Specialized;
using System.Security.Principal;
using Minerex.Financial.Framework.Security;

namespace Minerex.Financial.Dsws.Security
{
    /// <summary>
    /// Identity of a DSWS caller.
    /// </summary>
    public class DswsIdentity : GenericIdentity, ITFIdentity
    {
        public DswsIdentity(string principalName, string displayName, string subId, string firmId, string token, string providerName)
            : base(principalName, providerName)
        {
            DisplayName = displayName;
            SubId = subId;
            FirmId = firmId;
            Token = token;
        }

        public string DisplayName { get; }

        public string SubId { get; }

        public string FirmId { get; }

        public string Token { get; }

        /// <summary>
        /// Starts empty and has a setter, so callers fill it after construction.
        /// </summary>
        public StringCollection EntitledThomlets { get; set; } = new StringCollection();
    }
}
