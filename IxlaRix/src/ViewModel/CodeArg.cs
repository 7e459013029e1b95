/*
 * Event data that carries a verification code and the account it was entered for; ConfirmAction
 * sends it through OnRecvCode.
 */
using System;

namespace IxlaRix.ViewModel
{
    public class CodeArg : EventArgs
    {
        public string AuthCode { get; set; }
        public string AuthNumber { get; set; }

        public CodeArg(string authCode, string authNumber)
        {
            AuthCode = authCode;
            AuthNumber = authNumber;
        }
    }
}
