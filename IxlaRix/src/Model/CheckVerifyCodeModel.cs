/*
 * Holds the token returned after a verify code check.
 */
using System.Security.Claims;

namespace IxlaRix.Model
{
    public class CheckVerifyCodeModel
    {
        public string token { get; set; }
    }
}
