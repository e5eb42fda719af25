/*
 * Holds one external web service definition from portal_webservice, calls it over HTTP, and
 * records each call in portal_webservice_history. load or datarow fills a private DataSet, and the
 * properties read its first row by position, in the order of selectedcolumns. invoke first checks
 * that the input is well-formed XML. It then passes the input to GetContent, which sends it to the
 * stored URI after getformatteduri runs that URI through placeholder, and finally writes input,
 * response and status with addhistory. Definitions sit under obj_db.configdb and history under
 * obj_db.logdb, and the history methods work without a loaded definition.
 */
using System;
using System.Xml;
using System.Text;
using System.Data;
using System.IO;
using System.Net;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Application;
namespace Fendetec.Handlers
{
    public class externalwebservice : IDisposable
    {
        #region Variable Declaration
        
            private Fendetec.Util.karomidb obj_db;
            private Fendetec.Security.user obj_user;
            /// <summary>
            /// The loaded definition. invoke and GetContent read the URI, method, timeout and
            /// credentials from its first row.
            /// </summary>
            private System.Data.DataSet obj_dataset;
            private bool IsDisposed = false;

        #endregion

        #region Constructor

            public externalwebservice()
            {
            }

        #endregion

        #region Mandatory Properties

            public Fendetec.Util.karomidb db
            {
                get
                {
                    return obj_db;
                }
                set
                {
                    obj_db = value;
                }
            }

            public Fendetec.Security.user loggedinuser
            {
                get
                {
                    return obj_user;
                }
                set
                {
                    obj_user = value;
                }
            }

        #endregion

        #region Non usable Methods

            /// <summary>
            /// Like load, but from a row already in memory. Clone copies only the schema and
            /// ImportRow copies the row into the first table, so the columns must follow
            /// selectedcolumns.
            /// </summary>
            internal void datarow(ref System.Data.DataSet obj_parentdataset, ref System.Data.DataRow obj_row)
            {
                obj_dataset = obj_parentdataset.Clone();
                obj_dataset.Tables[0].ImportRow(obj_row);
            }

        #endregion

        #region Properties

            public bool ifexists
            {
                get
                {
                    if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        return true;
                    }
                    return false;
                }
            }

            public string id
            {
                get
                {
                    if (ifexists)
                    {
                        return obj_dataset.Tables[0].Rows[0][0].ToString();
                    }
                    return null;
                }
            }

            public string webserviceuri
            {
                get
                {
                    if (ifexists)
                    {
                        return obj_dataset.Tables[0].Rows[0][1].ToString();
                    }
                    return null;
                }
            }
            
            public string webservicename
            {
                get
                {
                    if (ifexists)
                    {
                        return obj_dataset.Tables[0].Rows[0][2].ToString();
                    }
                    return null;
                }
            }
            
            /// <summary>
            /// Passed unchanged to HttpWebRequest.Timeout, which counts milliseconds.
            /// Convert.ToInt32 has no fallback here, so an empty cell throws.
            /// </summary>
            public int timeout
            {
                get
                {
                    if (ifexists)
                    {
                        return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][3].ToString());
                    }
                    return 0;
                }
            }
            
            public int authtype
            {
                get
                {
                    if (ifexists)
                    {
                        return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][4].ToString());
                    }
                    return 0;
                }
            }
            
            /// <summary>
            /// Maps auth_type to the scheme name given to CredentialCache: 1 to Anonymous, 2 to
            /// Digest, 3 to Basic. Any other value, or no record, gives empty text, and GetContent
            /// registers credentials only for 2 and 3.
            /// </summary>
            public string authmethod
            {
                get
                {
                    string str_ret = "";
                    int int_authtype = authtype;
                    if (ifexists)
                    {
                        if (int_authtype == 1)
                        {
                            str_ret = "Anonymous";
                        }
                        else if (int_authtype == 2)
                        {
                            str_ret = "Digest";
                        }
                        else if (int_authtype == 3)
                        {
                            str_ret = "Basic";
                        }
                    }
                    return str_ret;
                }
            }
            
            public string method
            {
                get
                {
                    if (ifexists)
                    {
                        return obj_dataset.Tables[0].Rows[0][5].ToString();
                    }
                    return null;
                }
            }
            
            public string username
            {
                get
                {
                    if (ifexists)
                    {
                        return obj_dataset.Tables[0].Rows[0][6].ToString();
                    }
                    return null;
                }
            }
            
            public string password
            {
                get
                {
                    if (ifexists)
                    {
                        return obj_dataset.Tables[0].Rows[0][7].ToString();
                    }
                    return null;
                }
            }
            
            public string domain
            {
                get
                {
                    if (ifexists)
                    {
                        return obj_dataset.Tables[0].Rows[0][8].ToString();
                    }
                    return null;
                }
            }

        #endregion

        #region Methods

            public string selectedcolumns
            {
                get
                {
                    // Positions 0 to 8 here match the Rows[0][n] indexes of the properties above,
                    // from webservice_id at 0 to domain at 8.
                    return "webservice_id, webservice_uri, webservice_name, time_out, auth_type, method, username, password, domain";
                }
            }
            
            /// <summary>
            /// The argument is matched against webservice_id. Returns GetDataSet's code, or -1
            /// after logging.
            /// </summary>
            public int load(string str_processorid)
            {
                string str_query = "";
                int int_retval = -1;
                try
                {
                    str_query = "select " + selectedcolumns + " from " + obj_db.configdb + "portal_webservice " + obj_db.nolock + " where webservice_id='" + str_processorid.Replace("'", "''") + "'";
                    int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                }
                catch (Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Handlers.externalwebservice.load", "");
                }
                return int_retval;
            }
            
            public int loadhistory(string str_webserviceid, string str_fromdate, string str_todate, out System.Data.DataSet obj_ds)
            {
                obj_ds = null;
                int int_retval = -1;
                string str_query = "";
                try
                {
                    // BETWEEN includes both end dates. The dates go in as quoted text, so their
                    // format must be one the database can convert to a date.
                    str_query = "select queue_id,webservice_id,invoked_date,input_xml,output_response,status from " + obj_db.logdb + "portal_webservice_history portal_webservice_history  " + obj_db.nolock +
                                " where webservice_id='" + str_webserviceid.Replace("'", "''") + "' and invoked_date between '" + str_fromdate.Replace("'", "''") + "' and '" + str_todate.Replace("'", "''") + "'";
                    int_retval = obj_db.GetDataSet(str_query, out obj_ds);
                }
                catch (Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Handlers.externalwebservice.loadhistory",str_query);
                }
                return int_retval;
            }

            public int loadhistorybyid(string str_queueid, out DataSet obj_ds)
            {
                int int_retval = -1;
                string str_query = "";
                obj_ds = null;
                try
                {
                    // Joins each history row to its definition to add webservice_name. The inner
                    // join drops a history row whose service has no definition.
                    str_query = " select webservice_name,invoked_date, input_xml ,status from " + obj_db.logdb + "portal_webservice_history portal_webservice_history " + obj_db.nolock + "" +
                                "inner join " + obj_db.configdb + "portal_webservice portal_webservice " + obj_db.nolock + "" +
                                "on portal_webservice.webservice_id=portal_webservice_history.webservice_id " +
                                "and portal_webservice_history.queue_id='" + str_queueid.Replace("'", "''") + "'";
                    int_retval = obj_db.GetDataSet(str_query, out obj_ds);
                }
                catch (Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Handlers.externalwebservice.loadhistorybyid", str_query);
                }
                return int_retval;
            }
            
            public int getwebservices(out System.Data.DataSet obj_ds)
            {
                int int_retval = -1;
                obj_ds = null;
                string str_query = "";
                try
                {
                    str_query = "select webservice_id, webservice_uri, webservice_name, time_out, auth_type, method, username, password, domain from " + obj_db.configdb + "portal_webservice portal_webservice " + obj_db.nolock + "";
                    int_retval = obj_db.GetDataSet(str_query, out obj_ds);                    
                }
               catch (Exception ex)
               {
                    // Logged through errorlogger, not obj_db.logerror, unlike the other methods in
                    // this class.
                    errorlogger.logerror(ex);
               }
               return int_retval;
            }

            public int getallobjects(out System.Data.DataSet obj_screends)
            {
                int int_retval = -1;
                string str_query = "";
                obj_screends = null;
                try
                {
                    // Same generic row shape as assetprocessor.getallobjects but with its own
                    // fixed objecttype, and it is rethrown after logging in the same way.
                    str_query = "Select portal_webservice.webservice_id \"primaryid\",portal_webservice.webservice_id \"objectid\"," +
                                "portal_webservice.webservice_name \"objectname\",portal_webservice.webservice_name \"displayname\",'' \"createdby\"" +
                                ",getdate() \"createddate\",0 \"mode\",0 \"module_linked\",cast('2403' as varchar(20)) \"objecttype\"" +
                                ",cast('24' as varchar(20)) \"moduleid\" " +
                                "from " + obj_db.configdb + "portal_webservice " + obj_db.nolock + "";
                    int_retval = obj_db.GetDataSet(str_query, out obj_screends);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                }
                catch (Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Handlers.externalwebservice.getallobjects", str_query);
                    throw;
                }
                return int_retval;
            }

            public int getprocessor(out System.Data.DataSet obj_ds)
            {
                obj_ds = null;
                string str_query = "";
                int int_retval = -1;
                try
                {
                    str_query = "Select " + selectedcolumns + " from " + obj_db.configdb + "portal_webservice portal_webservice " + obj_db.nolock + "";
                    int_retval = obj_db.GetDataSet(str_query, out obj_ds);
                }
                catch (Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Handlers.getprocessor", str_query);
                }
                return int_retval;
            }
            
            /// <summary>
            /// The XmlDocument is only a check. LoadXml throws on malformed input, so nothing is
            /// sent or recorded and -1 is returned after logging. With no definition loaded, -1 is
            /// returned as well.
            /// </summary>
            public int invoke(bool bool_logenabled, string str_xml)
            {
                int int_retval = -1;
                string str_result = "";
                string str_status = "";
                try
                {
                    XmlDocument obj_xmlcheck = new XmlDocument();
                    obj_xmlcheck.LoadXml(str_xml);
                    if (ifexists)
                    {
                        int_retval = GetContent(webserviceuri, str_xml, out str_result, out str_status);
                        // The GetContent code is overwritten, so the returned value is
                        // addhistory's. A failed call still writes a history row, with an empty
                        // response and status.
                        int_retval = addhistory(id, str_xml, str_result, str_status);
                    }
                }
                catch (Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Handlers.externalwebservice.invoke","");
                }
                return int_retval;
            }

            /// <summary>
            /// Same flow as the other overload, except the response text returns through
            /// str_outputxml. It stays empty when the call fails or the status is not 200.
            /// </summary>
            public int invoke(string str_inputxml, out string str_outputxml)
            {
                int int_retval = -1;
                str_outputxml = "";
                string str_status = "";
                try
                {
                    XmlDocument obj_xmlcheck = new XmlDocument();
                    obj_xmlcheck.LoadXml(str_inputxml);
                    if (ifexists)
                    {
                        int_retval = GetContent(webserviceuri, str_inputxml, out str_outputxml, out str_status);
                        int_retval = addhistory(id, str_inputxml, str_outputxml, str_status);
                    }
                }
                catch (Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Handlers.externalwebservice.invoke(string str_inputxml,out string str_outputxml)", "");
                }
                return int_retval;
            }

            private int GetContent(string str_url, string str_postxml, out string str_result, out string str_status)
            {
                str_result = "";
                str_status = "";
                System.Net.HttpWebRequest obj_req = null;
                System.Net.HttpWebResponse obj_response = null;
                string str_formatteduri = "";
                int int_retval = 0;
                try
                {
                    // The stored URI passes through placeholder first, and the request is built
                    // from the formatted text.
                    int_retval = getformatteduri(str_url, out str_formatteduri);
                    obj_req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(str_formatteduri);
                    // Credentials are attached only for Digest and Basic, keyed by the formatted
                    // URI and the scheme name from authmethod. Anonymous sends none.
                    if (authtype == 2 || authtype == 3)
                    {
                        NetworkCredential obj_credential = new NetworkCredential(username, password, domain);
                        CredentialCache obj_cache = new CredentialCache();
                        obj_cache.Add(new Uri(str_formatteduri), authmethod, obj_credential);
                        obj_req.Credentials = obj_cache;
                    }
                    obj_req.Method = method;
                    obj_req.Timeout = timeout;
                    // Only POST sends a body, and only when the XML is non-empty. The body is
                    // encoded as UTF-8, and its byte count is set as the content length before the
                    // request stream is opened; for example, <a/> gives 4.
                    if (method.ToUpper() == "POST")
                    {
                        if (str_postxml != "" && str_postxml != null)
                        {
                            StringBuilder sb = new StringBuilder();
                            sb.Append(str_postxml);
                            byte[] buffer = Encoding.UTF8.GetBytes(sb.ToString());
                            obj_req.ContentType = "application/x-www-form-urlencoded";
                            obj_req.ContentLength = buffer.Length;
                            Stream PostData = obj_req.GetRequestStream();
                            PostData.Write(buffer, 0, buffer.Length);
                            PostData.Close();
                        }
                    }
                    // GetResponse throws for error status codes. That path ends in the catch with
                    // an empty result and status, and a return of -1.
                    obj_response = (System.Net.HttpWebResponse)obj_req.GetResponse();
                    // Only a 200 response body is read. Other success codes keep an empty result
                    // but still set the status text.
                    if (obj_response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        StreamReader sr = new StreamReader(obj_response.GetResponseStream(), Encoding.UTF8);
                        str_result = sr.ReadToEnd();
                    }
                    str_status = obj_response.StatusCode.ToString();
                    obj_response.Close();
                    obj_response = null;
                    if (obj_req != null)
                    {
                        obj_req.Abort();
                    }
                }
                catch (Exception ex)
                {
                    if (obj_req != null)
                    {
                        obj_req.Abort();
                    }
                    int_retval = -1;
                    // The log entry is the stored URI with its placeholders unfilled.
                    obj_db.logerror(ex, "Fendetec.Handlers.exeternalwebservice.GetContent", str_url);
                }
                return int_retval;
            }
            
            /// <summary>
            /// The queue id comes from glbfunctions.getuniquenumber with the logged-in user's
            /// user_kid, so loggedinuser must be set. A null service id becomes empty text, but the
            /// input, output and status must not be null, since Replace is called on each.
            /// invoked_date is the database's current time.
            /// </summary>
            public int addhistory(string str_webservice_id, string str_input_xml, string str_output_response,string str_status)
            {
                int int_retval = -1;
                string str_query = "";
                string str_queueid=""; 
                try
                {
                    str_queueid = glbfunctions.getuniquenumber(obj_user.user_kid);
                    str_query = "insert into " + obj_db.logdb + "portal_webservice_history " + obj_db.rowlock +
                                " (queue_id,webservice_id,invoked_date,input_xml,output_response,status) values ('"+ str_queueid +"','" + (str_webservice_id ?? "").Replace("'", "''") + "',getdate(),'" + str_input_xml.Replace("'", "''") + "','" + str_output_response.Replace("'", "''") + "','" + str_status.Replace("'","''") + "')";
                    int_retval = obj_db.Execute(str_query);
                }
                catch (Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Hanadlers.externalwebservice", "addhistory");
                }
                return int_retval;
            }

            /// <summary>
            /// Removes the history row with this queue id. A null id becomes empty text.
            /// </summary>
            public int deletehistory(string str_id)
            {
                int int_retval = -1;
                string str_query = "";
                try
                {
                    str_query = "delete from " + obj_db.logdb + "portal_webservice_history " + obj_db.rowlock + " where queue_id = '" + (str_id ?? "").Replace("'", "''") + "'";
                    int_retval = obj_db.Execute(str_query);
                }
                catch (Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Handlers.externalwebservice.delete", str_query);
                }
                return int_retval;
            }
            
            /// <summary>
            /// Creates a placeholder that shares this object's db and user, lets
            /// formatdbcredentials write the formatted URI, and then disposes it. If formatting
            /// throws, the error is logged and str_formattedurl stays empty.
            /// </summary>
            private int getformatteduri(string str_url,out string str_formattedurl)
            {
                int int_retval = -1;
                str_formattedurl="";
                try
                {
                    placeholder obj_placeholder = new placeholder();
                    obj_placeholder.db=obj_db;
                    obj_placeholder.loggedinuser=obj_user;
                    obj_placeholder.formatdbcredentials(str_url, out str_formattedurl);
                    obj_placeholder.Dispose();
                }
                catch (Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.WebService.clientwebservice.getformatteduri", "");
                }
              return int_retval;
            }

        #endregion

        #region IDisposable Members

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            protected virtual void Dispose(bool disposedStatus)
            {
                if (!IsDisposed)
                {
                    if (disposedStatus)
                    {
                        // The loaded DataSet is disposed, while db and user are only released.
                        obj_db = null;
                        obj_user = null;
                        if (obj_dataset != null)
                        {
                            obj_dataset.Dispose();
                        }
                        obj_dataset = null;
                        IsDisposed = true;
                    }
                }
            }

        #endregion

    }
}
