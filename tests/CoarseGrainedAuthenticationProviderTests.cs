/*
 * Drives Example.Authenticate end to end against a sessions file, checking the identity fields,
 * the entitlements, a rejected URL, an empty token and a missing verification module.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Web;
using Minerex.Financial.Dsws.Security;
using Minerex.Financial.Dsws.Security.Web;
using Minerex.Financial.Framework.Security.Web;
using Xunit;

public class CoarseGrainedAuthenticationProviderTests
{
    [Fact]
    public void VerifiesTheRequestAndEntitlesTheHostCluster()
    {
        // The path is relative to the test run's working directory.
        Environment.SetEnvironmentVariable("DSWS_SESSIONS", "../../../../stubs/sessions.txt");
        DswsIdentity identity = Example.Authenticate("http://alpha.test/q/", "101", "t1");
        Assert.Equal(new[] { "ann", "Ann", "7", "F42" }, new[] { identity.Name, identity.DisplayName, identity.SubId, identity.FirmId });
        Assert.Equal(new[] { "101", "102" }, identity.EntitledThomlets.Cast<string>());
        Assert.Throws<HttpException>(() => Example.Authenticate("http://alpha.test/n/", "101", "t1"));
        // IsAuthenticated is false only when the GenericIdentity's name is empty.
        Assert.False(Example.Authenticate("http://alpha.test/q/", "101", "").IsAuthenticated);
        ThomletIDVerificationModule.Current = null;
        // Calls the provider directly, because Example.Authenticate would install a new module.
        Assert.Throws<ConfigurationErrorsException>(() => new CoarseGrainedAuthenticationProvider().CreateIdentity("t1"));
    }
}
