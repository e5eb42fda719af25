/*
 * Builds a fragment of Ext JS panel configuration that shows a URL inside an
 * Ext.ux.IFrameComponent, from values given through write-only properties. Set the properties
 * first, because getscript reads them when called. Title and url go through jsquote, while height
 * and tools are inserted as they are, so they must already be valid script expressions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Text;

namespace Fendetec.Portal.Extjs
{
    public class exturl:IDisposable
    {
        bool IsDisposed = false;
        string str_title = "";
        string str_height = "";
        string str_id = "";
        string str_tool = "";
        string str_url = "";
        string str_style = "";

        public exturl()
        {
        }
        public string title
        {
            set { str_title = value; }
        }
        public string style
        {
            set { str_style = value; }
        }
        public string id
        {
            set { str_id = value; }
        }
        public string height
        {
            set { str_height = value; }
        }
        public string tools
        {
            set { str_tool = value; }
        }
        public string url
        {
            set { str_url = value; }
        }

        /// <summary>
        /// 取rss的值
        /// </summary>
        /// <param name="str_objectname">rss所屬div的容器objectname</param>
        /// <param name="str_script">取到的資料的script</param>
        /// <param name="str_loadscript">first load時script</param>
        /// <returns></returns>
        public int getscript(out string str_objectname, out string str_script, out string str_loadscript)
        {
            StringBuilder obj_res = new StringBuilder();
            str_script = "";
            str_objectname = "";
            str_loadscript = "";

            // The id is not escaped. With id news, the frame id is 'url_news' and the returned
            // object name is obj_news.
            string str_url_id = "'url_" + str_id + "'";
            str_objectname = "obj_" + str_id;

            obj_res.Append("title: '" + jsquote(str_title) + "', ");
            obj_res.Append(" height: " + str_height + ", ");
            // The tools entry is left out when tools is empty.
            if (str_tool != "")
                obj_res.Append("tools: " + str_tool + ", ");

            // windowUrl drops every occurrence of &displaycontrols=0, for example
            // a.aspx?x=1&displaycontrols=0 becomes a.aspx?x=1. The frame url instead gets
            // &partheight= plus the height appended.
            string str_newurl = str_url.Replace("&displaycontrols=0", "");

            obj_res.Append("items: [new Ext.ux.IFrameComponent({id: " + str_url_id + ", url: '" + jsquote(str_url) + "&partheight=" + str_height + "', windowUrl: '" + jsquote(str_newurl) + "'})]");

            str_script = obj_res.ToString();
            obj_res.Remove(0, obj_res.Length);
            obj_res = null;

            // Always returns 0; the result is carried by the out parameters.
            return 0;
        }

        // Makes a value safe to place inside a single-quoted script string.
        private static string jsquote(string str_value)
        {
            // Backslashes are doubled before quotes are escaped, so the backslash added before
            // each quote is not doubled again; for example, it's becomes it\'s.
            return (str_value ?? "").Replace("\\", "\\\\").Replace("'", "\\'");
        }

        //disposed function
        protected virtual void Dispose(bool disposedStatus)
        {
            // Only the explicit path sets the flag; there is nothing else to release.
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~exturl()
        {
            Dispose(false);
        }
    }
}
