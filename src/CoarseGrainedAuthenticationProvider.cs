using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Globalization;
using System.Security.Principal;
using System.Web;
using Minerex.Financial.Dsws.Security.Configuration;
using Minerex.Financial.Dsws.Security.SessionManagement;
using Minerex.Financial.Framework.Security;
using Minerex.Financial.Framework.Security.Web;

namespace Minerex.Financial.Dsws.Security.Web
{
    /// <summary>
    /// Authentication provider that implements a coarse grained DSWS scheme.
    /// </summary>
    public class CoarseGrainedAuthenticationProvider : DswsAuthenticationProvider
    {
        /// <summary>
        /// Decodes a token to create a new identity, verifies that the passed token is valid,
        /// and then populates the URIs the Thomlet is entitled to.
        /// </summary>
        /// <param name="token">Encoded token.</param>
        /// <returns>A new identity that represents the caller.</returns>
        public override ITFIdentity CreateIdentity(string token)
        {
            // A null or empty token yields the empty identity without contacting the session
            // service.
            if (String.IsNullOrEmpty(token))
            {
                return Empty();
            }

            // fail fast - verification module must be present
            ThomletIDVerificationModule module = ThomletIDVerificationModule.Current;
            if (module == null)
            {
                // Thrown before the session service call, so a missing module is reported even
                // when the token would be valid.
                throw new ConfigurationErrorsException("ThomletIDVerificationModule must be present for CoarseGrainedAuthenticationProvider to validate request");
            }

            // retrieve entitlement
            SessionManagementWse client = GetSessionManager(token);
            ValidateAndCheckAccessRequest request = new ValidateAndCheckAccessRequest();
            // The address patterns are needed for SetRegex below, so they must be requested.
            request.ReturnUriPattern = true;
            request.Cluster = GetCluster();
            ValidateAndCheckAccessResponse response = client.ValidateAndCheckAccess(request);

            // note which APIs we are entitled to
            StringCollection serviceInterfaceIds = new StringCollection();
            // With no access list, no patterns are registered and the identity carries an empty
            // entitlement list.
            if (response.AccessList != null)
            {
                foreach (Access access in response.AccessList)
                {
                    string id = access.serviceInterfaceId.ToString(CultureInfo.InvariantCulture);
                    // Each service interface id gets its address pattern on the module before
                    // Verify runs, so the current request is checked against the full entitlement
                    // list.
                    module.SetRegex(id, access.uriPattern);
                    serviceInterfaceIds.Add(id);
                }
            }

            // preemptively verify request by thomletId
            module.Verify(module.UnverifiedThomletId);

            // retrieve entitled user info
            User user = response.Session.User;

            // create identity
            DswsIdentity identity = new DswsIdentity(
                user.PrincipalName,
                user.DisplayName,
                user.SubId.ToString(CultureInfo.InvariantCulture),
                user.FirmId,
                token,
                ProviderName
                );
            identity.EntitledThomlets = serviceInterfaceIds;
            return identity;
        }

        /// <summary>
        /// Gets the cluster to make request from.
        /// </summary>
        private string GetCluster()
        {
            // use cluster override or fully qualified domain of request
            if (!String.IsNullOrEmpty(DswsConfig.DefaultInstance.Cluster))
            {
                // A configured cluster always takes precedence over the request host.
                return DswsConfig.DefaultInstance.Cluster;
            }
            else
            {
                // With no configured cluster, the first label of the request host is used, e.g.
                // "alpha.example.com" gives "alpha"; a host without a dot is returned whole.
                string domain = HttpContext.Current.Request.Url.Host;
                int dot = domain.IndexOf('.');
                return dot < 0 ? domain : domain.Substring(0, dot);
            }
        }
    }
}
