/*
 * Makes WebClient requests honour a timeout in milliseconds, 1000 by default, by setting it on
 * each WebRequest the base class creates.
 */
using System;
using System.Net;

namespace IxlaRix.Global
{
    public class SWebClient : WebClient
    {
        private int timeout;
        public int Timeout
        {
            get
            {
                return timeout;
            }
            set
            {
                timeout = value;
            }
        }
        public SWebClient()
        {
            this.timeout = 1000;

        }
        public SWebClient(int time)
        {
            this.timeout = time;
        }

        /// <summary>
        /// The timeout is read on each request, so a change to Timeout applies from the next call
        /// on.
        /// </summary>
        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest w = base.GetWebRequest(address);
            w.Timeout = timeout;

            return w;
        }

    }
}
