/*
 * A WebClient that stamps a timeout in milliseconds onto each request it creates, 10000 unless
 * another value is given to the constructor, so a new Timeout takes effect from the next request.
 */
using System;
using System.Net;

namespace MControls.Controls
{
    public class MWebClient : WebClient
    {
        private int timeout;

        public int Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }

        public MWebClient()
        {
            timeout = 10000;
        }

        public MWebClient(int time)
        {
            timeout = time;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            request.Timeout = timeout;
            return request;
        }
    }
}
