using System;
using System.Linq;
using System.Web;
using Minerex.Financial.Dsws.Security;
using Minerex.Financial.Dsws.Security.Web;
using Minerex.Financial.Framework.Security.Web;

/// <summary>
/// A web host's part for one request.
/// </summary>
public static class Example
{
    public static DswsIdentity Authenticate(string url, string thomletId, string token)
    {
        // Mono reads configuration through the virtual path that a web host sets: without it,
        // ConfigurationManager throws NullReferenceException.
        AppDomain.CurrentDomain.SetData(".appVPath", "/");
        HttpContext.Current = new HttpContext(new HttpRequest("", url, ""), new HttpResponse(null));
        ThomletIDVerificationModule.Current = new ThomletIDVerificationModule { UnverifiedThomletId = thomletId };
        return (DswsIdentity)new CoarseGrainedAuthenticationProvider().CreateIdentity(token);
    }

    public static void Main(string[] args)
    {
        DswsIdentity identity = Authenticate(args[0], args[1], args[2]);
        Console.WriteLine(identity.Name + "|" + identity.DisplayName + "|" + identity.SubId + "|" + identity.FirmId);
        Console.WriteLine(string.Join("\n", identity.EntitledThomlets.Cast<string>()));
    }
}
