// Stand-in for the maker's MToolKit.Helper.HtmlHelper: fetch a page, list its <img> sources.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace MToolKit.Helper
{
    public static class HtmlHelper
    {
        /// <summary>The page body, or null when it cannot be fetched.</summary>
        public static string DownloadHtml(string url)
        {
            try
            {
                using (var client = new WebClient { Encoding = Encoding.UTF8 })
                    return client.DownloadString(url);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The src values of the img tags, in document order, as written.</summary>
        public static IEnumerable<string> GetHtmlImageUrlList(string html)
        {
            var list = new List<string>();
            if (string.IsNullOrEmpty(html)) return list;
            foreach (Match match in Regex.Matches(html, "<img\\b[^>]*?\\bsrc\\s*=\\s*[\"']?([^\"'\\s>]+)", RegexOptions.IgnoreCase))
                list.Add(match.Groups[1].Value);
            return list;
        }
    }
}
