// Stand-ins for the host framework and the session management service, whose accesses are
// the lines of the file that DSWS_SESSIONS names:
// token|principal name|display name|sub id|firm id|cluster|service interface id|uri pattern
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Web;

namespace Minerex.Financial.Framework.Security
{
    public interface ITFIdentity : IIdentity
    {
    }
}

namespace Minerex.Financial.Framework.Security.Web
{
    public class ThomletIDVerificationModule
    {
        private readonly Dictionary<string, string> patterns = new Dictionary<string, string>();

        public static ThomletIDVerificationModule Current { get; set; }

        public string UnverifiedThomletId { get; set; }

        public void SetRegex(string thomletId, string pattern)
        {
            patterns[thomletId] = pattern;
        }

        public void Verify(string thomletId)
        {
            string pattern;
            if (!patterns.TryGetValue(thomletId, out pattern) || !Regex.IsMatch(HttpContext.Current.Request.Url.ToString(), pattern))
            {
                throw new HttpException(403, "Forbidden");
            }
        }
    }
}

namespace Minerex.Financial.Dsws.Security.SessionManagement
{
    public class SessionManagementWse
    {
        public string Token;

        public ValidateAndCheckAccessResponse ValidateAndCheckAccess(ValidateAndCheckAccessRequest request)
        {
            ValidateAndCheckAccessResponse response = new ValidateAndCheckAccessResponse();
            foreach (string line in File.ReadAllLines(Environment.GetEnvironmentVariable("DSWS_SESSIONS")))
            {
                string[] f = line.Split('|');
                if (f[0] == Token)
                {
                    response.Session = new Session { User = new User { PrincipalName = f[1], DisplayName = f[2], SubId = int.Parse(f[3]), FirmId = f[4] } };
                    if (f[5] == request.Cluster)
                    {
                        response.AccessList.Add(new Access { serviceInterfaceId = int.Parse(f[6]), uriPattern = request.ReturnUriPattern ? f[7] : null });
                    }
                }
            }
            if (response.Session == null)
            {
                throw new UnauthorizedAccessException();
            }
            return response;
        }
    }

    public class ValidateAndCheckAccessRequest
    {
        public bool ReturnUriPattern;
        public string Cluster;
    }

    public class ValidateAndCheckAccessResponse
    {
        public List<Access> AccessList = new List<Access>();
        public Session Session;
    }

    public class Access
    {
        public int serviceInterfaceId;
        public string uriPattern;
    }

    public class Session
    {
        public User User;
    }

    public class User
    {
        public string PrincipalName;
        public string DisplayName;
        public int SubId;
        public string FirmId;
    }
}
