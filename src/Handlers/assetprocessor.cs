/*
 * Manages one event processor record from portal_eventprocessor and runs its adapter. load or
 * datarow fills a private DataSet, and every read-only property reads that DataSet's first row by
 * column position, in the order of selectedcolumns. The update methods, issupported and invoke
 * take the record's id from that row, so load or datarow must run first. invoke loads the assembly
 * named by assemblypath, creates typename from it as an IAdapter, and hands it db and user. The
 * other query methods are separate lookups of thumbnails, services, threads and the processor
 * list.
 */
namespace Fendetec.Handlers
{
    #region using directives

    using System;
    using System.Data;
    using System.Reflection;
    using System.IO;
    using Fendetec.Security;
    using Fendetec.Application;
    using Fendetec.Util;

    #endregion

    public class assetprocessor :IDisposable
    {
        #region Variable Declaration
        
            private Fendetec.Util.karomidb obj_db;
            private Fendetec.Security.user obj_user;
            /// <summary>
            /// Holds the loaded record. It is null until load or datarow runs and is disposed
            /// together with this object.
            /// </summary>
            private System.Data.DataSet obj_dataset;
            private bool IsDisposed = false;

        #endregion

        #region Constructor

            public assetprocessor()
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
            /// Fills the record from a row already in memory instead of querying. Clone copies only
            /// the parent's schema, then ImportRow copies obj_row into the first table, so the
            /// columns must follow selectedcolumns for the properties to read the right cells.
            /// </summary>
            internal void datarow(ref System.Data.DataSet obj_parentdataset, ref System.Data.DataRow obj_row)
            {            
                obj_dataset = obj_parentdataset.Clone();            
                obj_dataset.Tables[0].ImportRow(obj_row);
            }

        #endregion

        #region Properties
        
            /// <summary>
            /// True only when a record is loaded and its first table has at least one row. Every
            /// property below checks this before reading row 0 and returns its default otherwise.
            /// </summary>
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

            public string processorname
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

            /// <summary>
            /// Convert.ToInt32 is applied to the cell text with no fallback, so an empty or
            /// non-numeric cell throws here, unlike exitperiod below.
            /// </summary>
            public int istag
            {
                get
                {
                    if (ifexists)
                    {
                        return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][2].ToString());
                    }
                    return 0;
                }
            }

            public string assemblypath
            {
                get
                {
                    if (ifexists)
                    {
                        return obj_dataset.Tables[0].Rows[0][3].ToString();
                    }
                    return null;
                }
            }

            public string typename
            {
                get
                {
                    if (ifexists)
                    {
                        return obj_dataset.Tables[0].Rows[0][4].ToString();
                    }
                    return null;
                }
            }

            public string settingsurl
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

            public string settingsxml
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

            /// <summary>
            /// Defaults to 60000 both when no record is loaded and when the cell does not parse.
            /// </summary>
            public int exitperiod
            {
                get
                {
                    int int_retval = 60000;
                    if (ifexists)
                    {
                        // int.TryParse sets its out value to 0 on failure, so the default has to
                        // be restored here. For example, an empty cell gives 60000, not 0.
                        if (!int.TryParse(obj_dataset.Tables[0].Rows[0][7].ToString(), out int_retval))
                        {
                            int_retval = 60000;
                        }
                    }
                    return int_retval;
                }
            }

            /// <summary>
            /// Defaults to 0 when no record is loaded or the cell does not parse, the same pattern
            /// as threadid.
            /// </summary>
            public int serviceid
            {
                get
                {
                    int int_retval = 0;
                    if (ifexists)
                    {
                        if (!int.TryParse(obj_dataset.Tables[0].Rows[0][8].ToString(), out int_retval))
                        {
                            int_retval = 0;
                        }
                    }
                    return int_retval;
                }
            }

            public int threadid
            {
                get
                {
                    int int_retval = 0;
                    if (ifexists)
                    {
                        if (!int.TryParse(obj_dataset.Tables[0].Rows[0][9].ToString(), out int_retval))
                        {
                            int_retval = 0;
                        }
                    }
                    return int_retval;
                }
            }

            /// <summary>
            /// Returns empty text, not null, when no record is loaded, unlike the string properties
            /// above.
            /// </summary>
            public string sysfoldername
            {
                get
                {
                    string str_retval = "";
                    if (ifexists)
                    {
                        str_retval = obj_dataset.Tables[0].Rows[0][10].ToString();
                    }
                    return str_retval;
                }
            }

        #endregion

        #region Methods

            /// <summary>
            /// This column order fixes the indexes the properties use: processor_id is 0,
            /// processor_name is 1, and so on up to sysfolder_name at 10. Adding or reordering
            /// columns means changing those indexes.
            /// </summary>
            public string selectedcolumns
            {
                get
                {
                    return "processor_id,processor_name,istag,assembly_path,typename,setting_url,setting_xml,exit_period,service_id,thread_id,sysfolder_name";
                }
            }
            
            /// <summary>
            /// Replaces the loaded record. The code comes from GetDataSet, or is -1 when building
            /// or running the query throws; a null id, for example, throws in Replace.
            /// </summary>
            public int load(string str_processorid)
            {
                string str_query = "";
                int int_retval = -1;
                try
                {
                    // Table names in this class take obj_db.defaultdb as their prefix.
                    str_query = "select " + selectedcolumns + " from " + obj_db.defaultdb + "portal_eventprocessor " + obj_db.nolock + " where processor_id='"+ str_processorid.Replace("'","''")+"'";
                    int_retval = obj_db.GetDataSet(str_query, out obj_dataset);                    
                }
                catch (Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Handlers.assetprocessor.load", "");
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
                    // Shapes each processor as a generic object row. The id fills primaryid and
                    // objectid, and the name fills objectname and displayname. createdby is empty,
                    // createddate is the server's current time, mode and module_linked are 0, and
                    // objecttype and moduleid are fixed text cast to varchar(20).
                    str_query = "Select portal_eventprocessor.processor_id \"primaryid\",portal_eventprocessor.processor_id \"objectid\"," +
                                "portal_eventprocessor.processor_name \"objectname\",portal_eventprocessor.processor_name \"displayname\",'' \"createdby\"" +
                                ",getdate() \"createddate\",0 \"mode\",0 \"module_linked\",cast('2401' as varchar(20)) \"objecttype\"" +
                                ",cast('24' as varchar(20)) \"moduleid\" " +
                                "from " + obj_db.defaultdb + "portal_eventprocessor " + obj_db.nolock + "";
                    int_retval = obj_db.GetDataSet(str_query, out obj_screends);
                    // A non-zero code returns at once; on either path the returned value is the
                    // GetDataSet code.
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                }
                catch (Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Handlers.assetprocessor.getallobjects", str_query);
                    // Unlike the other methods here, this one rethrows the exception after
                    // logging, so callers must handle it.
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
                    // Lists every processor with the same columns as load, with no filter.
                    str_query = "Select " + selectedcolumns + " from " + obj_db.defaultdb + "portal_eventprocessor " + obj_db.nolock + "";
                    int_retval = obj_db.GetDataSet(str_query, out obj_ds);
                }
                catch (Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Handlers.getprocessor", str_query);
                }
                return int_retval;               
            }

            public int updateprocessorxml(string str_xml)
            {
                int int_retval = -1;
                string str_query = "";
                try
                {
                    // Targets the loaded record through id, after doubling any quotes in the XML.
                    // With nothing loaded, id is null and concatenates as empty text, so the where
                    // clause matches processor_id ''. Returns Execute's code, or -1 once an
                    // exception is logged.
                    str_query = "update " + obj_db.defaultdb + "portal_eventprocessor set setting_xml = '" + str_xml.Replace("'", "''") + "' where processor_id = '" + id + "' ";
                    int_retval = obj_db.Execute (str_query);
                }
                catch (Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Handlers.updateprocessorxml", str_query);
                }
                return int_retval;
            }

            public int updateexitperoid(int int_exitperiod,int int_serviceid,int int_threadid)
            {
                int int_retval = -1;
                string str_query = "";
                try
                {
                    // The three integers go in unquoted. For example, 30000, 2 and 5 produce
                    // exit_period = 30000,service_id=2,thread_id=5 for the loaded id.
                    str_query = "update " + obj_db.defaultdb + "portal_eventprocessor set exit_period = " + int_exitperiod + ",service_id=" + int_serviceid + ",thread_id=" + int_threadid + " where processor_id = '" +id + "'";
                    int_retval = obj_db.Execute(str_query);
                }
                catch (Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Handlers.updateexitperoid", str_query);
                }
                return int_retval;
            }

            public int getthumbnailsize(out System.Data.DataSet obj_dataset)
            {
                obj_dataset = null;
                int int_retval = -1;
                string str_query = "";
                try
                {
                    // Sorted by height, so the smallest thumbnail comes first.
                    str_query = "select thumb_id,width,height,thumb_text from " + obj_db.defaultdb + "kb_thumbnails " + obj_db.nolock +
                                "  order by height";
                    int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                }
                catch (Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Handlers.getthumbnailsize", str_query);
                }
                return int_retval;
            }

            public int getservices(out System.Data.DataSet obj_dataset)
            {
                obj_dataset = null;
                int int_retval = -1;
                string str_query = "";
                try
                {
                    str_query = "select service_id,service_name from " + obj_db.defaultdb + "portal_adapterservice " + obj_db.nolock +
                                "  order by service_name";
                    int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                }
                catch (Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Handlers.getservices", str_query);
                }
                return int_retval;
            }

            public int getthreads(string str_serviceid, out System.Data.DataSet obj_dataset)
            {
                obj_dataset = null;
                int int_retval = -1;
                string str_query = "";
                try
                {
                    // The service id is compared as quoted text. A null id throws in Replace, and
                    // the method returns -1 after logging.
                    str_query = "select thread_id,thread_name from " + obj_db.defaultdb + "portal_adapterthread " + obj_db.nolock + " where service_id='" + str_serviceid.Replace("'","''")+
                                "' order by thread_name";
                    int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                }
                catch (Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Handlers.getthreads", str_query);
                }
                return int_retval;
            }

            /// <summary>
            /// With no record loaded, returns 0 and empty error text without loading any assembly.
            /// Otherwise it returns the adapter's start code and errortext.
            /// </summary>
            public int invoke(bool bool_logenabled, string str_xml, out string str_errortext)
            {
                str_errortext = "";
                int int_retval = 0;
                try
                {
                    if (ifexists)
                    {
                        // If the type is missing or does not implement IAdapter, invokeadapter
                        // returns null and the next line throws. The catch logs the exception and
                        // -1 is returned with the exception message as the error text.
                        IAdapter obj_adapter = invokeadapter();
                        obj_adapter.Logenabled = bool_logenabled;
                        // db and user are passed by ref, so the adapter can replace the objects
                        // held in obj_db and obj_user for later calls on this instance.
                        int_retval = obj_adapter.start(ref obj_db, ref obj_user, id, str_xml);
                        str_errortext = obj_adapter.errortext;
                        obj_adapter.close();
                        // The adapter's error text is read before it is closed and then disposed.
                        obj_adapter.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Handlers.assetprocessor.invoke","");
                    int_retval = -1;
                    str_errortext = ex.Message;
                }
                return int_retval;
            }

            /// <summary>
            /// Counts this processor's kb_supportedextension rows whose object_id is either the
            /// extension itself or a document group that lists the extension in
            /// kb_documentgroupextension. For example, with pdf in group G and a row for G, the
            /// count is 1 and the result is true.
            /// </summary>
            public bool issupported(string str_extension)
            {
                bool bool_retval = false;
                string str_result = "";
                string str_query = "select count(*) from " + obj_db.defaultdb + "kb_supportedextension kb_supportedextension " + obj_db.nolock + "  where processor_id='" + id + "' and " +
                                   " ( object_id in (select doc_groupid from " + obj_db.defaultdb + "kb_documentgroupextension kb_documentgroupextension " + obj_db.nolock + "  where extension='" + str_extension.Replace("'", "''") + "') " +
                                   " or object_id='" + str_extension.Replace("'", "''") + "')";
                int int_count = 0;                
                // True only when GetSingleValue returns 0 and its text parses as a number above 0;
                // otherwise false. There is no try block, so exceptions from building or running
                // the query reach the caller.
                if (obj_db.GetSingleValue(str_query,0, out str_result) == 0)
                {
                    if (int.TryParse(str_result, out int_count))
                    {
                        if (int_count > 0)
                        {
                            bool_retval = true;
                        }
                    }
                }
                return bool_retval;
            }
            
            #region private methods

            /// <summary>
            /// Resolves assemblypath against the folder of the executing assembly; Path.Combine
            /// returns assemblypath unchanged if it is already rooted. CreateInstance looks up
            /// typename in that assembly and returns null if the type is not found.
            /// </summary>
            private IAdapter invokeadapter()
            {
                string str_assemblypath;
                str_assemblypath = System.IO.Path.Combine(System.IO.Directory.GetParent(System.Reflection.Assembly.GetExecutingAssembly().Location).FullName, assemblypath);
                Assembly obj_assembly = Assembly.LoadFrom(str_assemblypath);
                return obj_assembly.CreateInstance(typename) as IAdapter;
            }

            #endregion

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
                    // db and user are only released, not disposed. The DataSet from load or
                    // datarow is disposed because this object created it or filled it.
                    obj_db=null;
                    obj_user=null;
                    if(obj_dataset!=null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset=null;
                    IsDisposed = true;
                }
            }
        }

        #endregion
    }
}
