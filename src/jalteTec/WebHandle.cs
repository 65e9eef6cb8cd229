/*
 * Downloads a page as text decoded with the named charset. Any failure, including an unknown
 * charset or a network error, returns an empty string, which callers can't tell apart from an
 * empty page.
 */
using System;
using System.Net;
using System.Text;

namespace jalteTec
{
    public class WebHandle
    {
        /// <summary>
        /// 读取网页内容，任何失败都返回空字符串
        /// </summary>
        public string GetHtmlStr(string url, string charset)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.GetEncoding(charset);
                    return client.DownloadString(url);
                }
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
