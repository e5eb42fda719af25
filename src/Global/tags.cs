/*
 * Three classes read and write rows of the portal_tags table in the config database, each keyed by
 * object id and object type. clientglobaltag and globaltagbytag work with one row per tag holding
 * a lang_<locale id> column per language. globaltagbytag also creates tags, sets one language
 * value at a time, imports tags from XML and deletes tags that are not in a list.
 * globaltagbylocale works with one row per tag and locale, using tag_value and locale_id columns.
 * Each getvalue answers from the DataSet that load stored, so load must run first, and db must be
 * set before any call. Caught errors are logged through db instead of thrown.
 */
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Portal;
using System.Xml;
namespace Fendetec.Global
{
    /// <summary>
    /// Loads every tag of one object once, then answers lookups by tag name and locale from memory.
    /// </summary>
    public class clientglobaltag:IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        /// <summary>
        /// Filled by load, read by getvalue and disposed in Dispose; a second load replaces the
        /// reference without disposing the earlier DataSet.
        /// </summary>
        private DataSet obj_dataset;
        private string str_objectid="";
        private string str_objecttype="";
        private bool IsDisposed;


        //constructors
        public clientglobaltag()
        {
        }

        //properties
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }
        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }
        public string objecttype
        {
            get { return str_objecttype; }
            set { str_objecttype = value; }
        }
        public string objectid
        {
            get { return str_objectid; }
            set { str_objectid = value; }
        }
        public string selectedcolumns
        {
            // Only these three lang columns are fetched. A getvalue call for any other locale id
            // names a missing column, throws, and returns an empty string after logging.
            get { return "object_id,object_type,tag_name,lang_1033,lang_1025,lang_2058"; }
        }

        //methods
        public int load()
        {
            string str_query = "";
            int int_result = -1;

            try
            {
                if (str_objectid != "" && str_objectid != null)
                    str_objectid = str_objectid.Replace("'", "''");
                if (str_objecttype != "" && str_objecttype != null)
                    str_objecttype = str_objecttype.Replace("'", "''");
                // Unset id or type concatenates as empty, so the query matches only rows whose
                // object_id or object_type is an empty string.
                str_query = "select "+ selectedcolumns +" from " + obj_db.configdb + "portal_tags portal_tags " + obj_db.nolock + " where  object_id ='" + str_objectid + "' and  object_type ='" + str_objecttype + "'";
                int_result = obj_db.GetDataSet(str_query, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Global.globaltag.load", str_query);
            }

            return int_result;
        }
        public string getvalue(string str_localeid, string str_tagname)
        {
            string str_value = "";
            string str_query = "";
            string str_localeidval = "";
            DataRow[] obj_rows;

            try
            {
                // Returns an empty string before load, after a failed load, or when the object has
                // no tags.
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    // DataTable.Select uses its own expression syntax, where a quote inside a
                    // literal is also written twice, so a tag named it's is filtered as 'it''s'. A
                    // null tag name throws and is logged.
                    obj_rows = obj_dataset.Tables[0].Select("tag_name='" + str_tagname.Replace("'","''") + "'");
                    str_localeidval = "lang_" + str_localeid;

                    if (obj_rows.Length > 0)
                    {
                        // The locale id picks the column, so "1025" reads lang_1025. Only the
                        // first matching row is used, and a null cell becomes an empty string.
                        str_value = obj_rows[0][str_localeidval].ToString();
                    }
                    obj_rows = null;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Global.globaltag.getvalue", str_query);
            }
            return str_value;
        }
        # region "disposing"
        /// <summary>
        /// Disposes the loaded DataSet and drops db and user, but only when called with true.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    if (obj_dataset != null)
                        obj_dataset.Dispose();
                    obj_dataset = null;
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // Take object off the finalization queue 
            // and prevent finalization code from 
            // executing a second time.
            GC.SuppressFinalize(this);
        }
        ~clientglobaltag()
        {
            Dispose(false);
        }
        # endregion
    }
    /// <summary>
    /// Works with one row per tag and locale, storing the text in tag_value. The object id, type
    /// and locale properties together select the rows that load, add and delete act on.
    /// </summary>
    public class globaltagbylocale:IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        private string str_objectid = "";
        private string str_objecttype = "";
        private string str_localeid = "";
        private DataSet obj_ds;
        private bool IsDisposed;
       
        //constructors
        public globaltagbylocale()
        {
        }

        //properties
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }
        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }
        public string objecttype
        {
            get { return str_objecttype; }
            set { str_objecttype = value; }
        }
        public string objectid
        {
            get { return str_objectid; }
            set { str_objectid = value; }
        }
        public string localeid
        {
            get { return str_localeid; }
            set { str_localeid = value; }
        }

        //methods
        public int delete()
        {
            // Removes every tag row of the current object and locale in a single statement, and
            // returns the Execute result.
            string str_query = "";
            int int_result = -1;

            try
            {
                str_query = "delete from " + obj_db.configdb + "portal_tags " + obj_db.rowlock + " where object_type='" + sqlsafe(str_objecttype) + "' and object_id='" + sqlsafe(objectid) + "' and locale_id='" + sqlsafe(str_localeid) + "'";
                int_result = obj_db.Execute(str_query);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Global.globaltag.delete", str_query);
            }
            return int_result;
        }
        /// <summary>
        /// Inserts one tag value for the current object and locale unless the same tag name already
        /// exists. For example, when the count comes back as "1", the method returns -1 and writes
        /// nothing. The insert also depends on the count query's result code being 0.
        /// </summary>
        public int add(string str_tagname, string str_tagvalue)
        {
            int int_result = -1;
            string str_query = "";
            string str_ordinal = "";

            try
            {
                // The tag name and type are escaped inline, while objectid goes through sqlsafe. A
                // null tag name or type throws here, and the catch logs it.
                str_query = "select count(*) from " + obj_db.configdb + "portal_tags "+ obj_db.nolock +" where tag_name = '" + str_tagname.Replace("'","''") + "' and object_type='" + str_objecttype.Replace("'","''") + "' and object_id='" + sqlsafe(objectid) + "' and locale_id='" + str_localeid.Replace("'","''") + "'";
                int_result = obj_db.GetSingleValue(str_query, 0, out str_ordinal);
                // A count that Convert.ToInt32 cannot parse throws. The catch then logs it and
                // returns the GetSingleValue result unchanged.
                if (Convert.ToInt32(str_ordinal) > 0)
                    return -1;
                if (int_result == 0)
                {
                    // The N prefix makes the value and locale Unicode string literals, so
                    // non-Latin tag text is stored intact.
                    str_query = "insert into  " + obj_db.configdb + "portal_tags " + obj_db.rowlock + " (object_type,object_id,tag_name,tag_value,locale_id) values('" + sqlsafe(str_objecttype) + "','" + sqlsafe(objectid) + "','" + str_tagname.Replace("'", "''") + "',N'" + str_tagvalue.Replace("'", "''") + "',N'" + str_localeid.Replace("'", "''") + "')";
                    int_result = obj_db.Execute(str_query);
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Global.globaltag.add", str_query);
            }
            return int_result;
        }
        public string selectedcolumns
        {
            get { return "object_id,object_type,tag_name,tag_value,locale_id"; }
        }
        /// <summary>
        /// Replaces the stored DataSet with the rows for this object, type and locale; a null id,
        /// type or locale throws on Replace.
        /// </summary>
        public int load()
        {
            string str_query = "";
            int int_result = -1;

            try
            {
                str_query = "select "+ selectedcolumns +" from " + obj_db.configdb + "portal_tags portal_tags " + obj_db.nolock + " where  object_id ='" + str_objectid.Replace("'","''") + "' and  object_type ='" + str_objecttype.Replace("'","''") + "' and locale_id ='" + str_localeid.Replace("'","''") + "'";
                int_result = obj_db.GetDataSet(str_query, out obj_ds);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Global.globaltag.load", str_query);
            }

            return int_result;
        }
        /// <summary>
        /// Returns tag_value from the first row whose tag_name matches, or an empty string before
        /// load or when nothing matches.
        /// </summary>
        public string getvalue(string str_tagname)
        {
            string str_value = "";
            string str_query = "";
            DataRow[] obj_rows;
            
            try
            {
                if (obj_ds != null)
                {
                    obj_rows = obj_ds.Tables[0].Select("tag_name='" + str_tagname.Replace("'","''") + "'");

                    if (obj_rows.Length > 0)
                    {
                        str_value = obj_rows[0]["tag_value"].ToString();
                    }
                    obj_rows = null;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Global.globaltag.getvalue", str_query);
            }
            return str_value;
        }
        /// <summary>
        /// Same quote doubling as in subscribelist: a'b becomes a''b, and null stays null.
        /// </summary>
        private static string sqlsafe(string str_value)
        {
            return str_value == null ? null : str_value.Replace("'", "''");
        }
        #region "Disposing"
        /// <summary>
        /// Only the explicit path, called with true, disposes the DataSet and drops db and user.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    if(obj_ds != null)
                        obj_ds.Dispose();
                    obj_ds = null;
                     obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // Take object off the finalization queue 
            // and prevent finalization code from 
            // executing a second time.
            GC.SuppressFinalize(this);
        }
        ~globaltagbylocale()
        {
            Dispose(false);
        }
        #endregion
    }
    /// <summary>
    /// Handles a single tag at a time. load(tagname) stores that tag's row, and tagname and
    /// getvalue read from it. The other methods manage all tags of the object.
    /// </summary>
    public class globaltagbytag:IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        private string str_objectid="";
        private string str_objecttype="";
        
        private DataSet obj_dataset;
        private bool IsDisposed;


        //constructors
        public globaltagbytag()
        {
        }


        //properties
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }
        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }
        public string objecttype
        {
            get { return str_objecttype; }
            set { str_objecttype = value; }
        }
        public string objectid
        {
            get { return str_objectid; }
            set { str_objectid = value; }
        }

        /// <summary>
        /// Index 2 is tag_name in selectedcolumns order, so this returns the loaded tag's name, or
        /// an empty string before a load that returned rows.
        /// </summary>
        public string tagname
        {
            get 
            {
                string str_tagname = "";
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    str_tagname = obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                return str_tagname;
            }
        }
        public string selectedcolumns
        {
            get { return "object_id,object_type,tag_name,lang_1033,lang_1025,lang_2058"; }
        }

        //methods
        public int load(string str_tagname)
        {
            // Also filters on the tag name, so the stored DataSet holds only rows for that one tag
            // of the current object.
            string str_query = "";
            int int_result = -1;

            try
            {
                str_query = "select " + selectedcolumns + " from " + obj_db.configdb + "portal_tags portal_tags " + obj_db.nolock + " where  object_id ='" + str_objectid.Replace("'", "''") + "' and  object_type ='" + str_objecttype.Replace("'", "''") + "' and tag_name ='" + str_tagname.Replace("'", "''") + "'";
                int_result = obj_db.GetDataSet(str_query, out obj_dataset);
                
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Global.globaltag.load", str_query);
            }
            return int_result;
        }
        /// <summary>
        /// Ensures a row exists for the tag, then sets one language column. For a new tag,
        /// add("title", "1025", "X") inserts a row with null lang columns and then sets lang_1025
        /// to N'X'. An empty value sets the column to null. The return value comes from the last
        /// statement run, which is the count query's code when nothing is written.
        /// </summary>
        public int add(string str_tagname, string str_localeid, string str_langvalue)
        {
            string str_query = "";
            string str_recordexist = "";
            int int_recordexist = 0;
            int int_result = -1;
           
            try
            {
                str_query = "select count(*) from " + obj_db.configdb + "portal_tags " + obj_db.nolock + " where tag_name='" + str_tagname.Replace("'","''") + "' and object_id ='" + str_objectid.Replace("'", "''") + "' and  object_type ='" + str_objecttype.Replace("'", "''") + "'";
                int_result = obj_db.GetSingleValue(str_query, 0, out str_recordexist);
                // TryParse leaves 0 when the count is unreadable. That case is treated as "no
                // row", so the insert is attempted.
                int.TryParse(str_recordexist, out int_recordexist);

                if (int_recordexist == 0)
                {
                    str_query = "insert into " + obj_db.configdb + "portal_tags " + obj_db.rowlock + " (object_id,object_type,tag_name,lang_1033,lang_1025,lang_2058) values('" + str_objectid.Replace("'", "''") + "','" + str_objecttype.Replace("'", "''") + "','" + str_tagname.Replace("'", "''") + "',null,null,null)";
                    int_result = obj_db.Execute(str_query);
                }

                // The locale id is placed into the column name without quotes, so it is used only
                // when it exactly equals one of the portal language ids. Any other id is skipped
                // silently.
                if (str_localeid != "" && str_localeid != null && isportallanguage(str_localeid))
                {
                    if (str_langvalue == "" || str_langvalue == null)
                        str_query = "update " + obj_db.configdb + "portal_tags " + obj_db.rowlock + " set lang_" + str_localeid + "=null where tag_name='" + str_tagname.Replace("'","''") + "' and object_id ='" + str_objectid.Replace("'","''") + "' and  object_type ='" + str_objecttype.Replace("'","''") + "'";
                    else
                        str_query = "update " + obj_db.configdb + "portal_tags " + obj_db.rowlock + " set lang_" + str_localeid + "=N'" + str_langvalue.Replace("'", "''") + "' where tag_name='" + str_tagname.Replace("'","''") + "' and object_id ='" + str_objectid.Replace("'","''") + "' and  object_type ='" + str_objecttype.Replace("'","''") + "'";
                    int_result = obj_db.Execute(str_query);
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Global.globaltag.load", str_query);
            }
            return int_result;
        }
        /// <summary>
        /// Looks up the stored DataSet by its own loaded tag name. For example, "2058" returns
        /// lang_2058 of the first row, and an unknown column returns an empty string after logging.
        /// </summary>
        public string getvalue(string str_localeid)
        {
            string str_value = "";
            string str_query = "";
            string str_localeidval = "";
            DataRow[] obj_rows;

            try
            {
                if (obj_dataset != null)
                {
                    obj_rows = obj_dataset.Tables[0].Select("tag_name='" + tagname.Replace("'", "''") + "'");
                    str_localeidval = "lang_" + str_localeid;

                    if (obj_rows.Length > 0)
                    {
                        str_value = obj_rows[0][str_localeidval].ToString();
                    }
                    obj_rows = null;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Global.globaltag.getvalue", str_query);
            }
            return str_value;
        }
        /// <summary>
        /// Selects tag_name plus one column per portal language for every tag of the object. The
        /// caller owns the returned DataSet and must dispose it.
        /// </summary>
        public int getlangtag(out DataSet obj_ds)
        {
            obj_ds = null;
            string str_query = "";
            int int_result = -1;

            try
            {
                str_query = "select tag_name," + getcolumns() + " from " + obj_db.configdb + "portal_tags portal_tags " + obj_db.nolock + " where  object_id ='" + str_objectid.Replace("'","''") + "' and  object_type ='" + str_objecttype.Replace("'","''") + "'";
                int_result = obj_db.GetDataSet(str_query, out obj_ds);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Global.globaltagbytag.getlangtag", str_query);
            }

            return int_result;
        }
        /// <summary>
        /// Joins the portal language ids into a column list. Ids 1033 and 1025 give
        /// "lang_1033,lang_1025". No languages, or a null DataSet, gives an empty string.
        /// </summary>
        private string getcolumns()
        {
            string str_columnstring = "";
            DataSet obj_ds = null;

            getportallanguages(out obj_ds);
            if (obj_ds != null)
            {
                if (obj_ds.Tables[0].Rows.Count > 0)
                {
                    for (int int_index = 0; int_index < obj_ds.Tables[0].Rows.Count; int_index++)
                    {
                        if (str_columnstring != "") str_columnstring += ",";
                        str_columnstring += "lang_" + obj_ds.Tables[0].Rows[int_index][0].ToString();
                    }
                }
                obj_ds.Clear();
                obj_ds.Dispose();
            }
            obj_ds = null;

            return str_columnstring;
        }
        /// <summary>
        /// Compares each language id to the given id as exact strings and stops at the first match.
        /// The language list is fetched again on each call.
        /// </summary>
        private bool isportallanguage(string str_localeid)
        {
            bool bln_found = false;
            DataSet obj_ds = null;

            getportallanguages(out obj_ds);
            if (obj_ds != null)
            {
                for (int int_index = 0; int_index < obj_ds.Tables[0].Rows.Count && !bln_found; int_index++)
                {
                    bln_found = obj_ds.Tables[0].Rows[int_index][0].ToString() == str_localeid;
                }
                obj_ds.Dispose();
            }
            return bln_found;
        }
        /// <summary>
        /// Accepts only a comma-separated list of single-quoted literals, each optionally prefixed
        /// with N or n and surrounded by whitespace, where '' stands for a quote inside a literal.
        /// For example, 'a', N'b''c' passes. An empty string, a, 'a' 'b' and 'a', are all rejected;
        /// in the last one, the trailing comma leads back to a position at the end of the string,
        /// which fails the opening-quote check.
        /// </summary>
        private static bool isquotedlist(string str_list)
        {
            int int_pos = 0;
            while (true)
            {
                while (int_pos < str_list.Length && char.IsWhiteSpace(str_list[int_pos])) int_pos++;
                if (int_pos < str_list.Length && (str_list[int_pos] == 'N' || str_list[int_pos] == 'n')) int_pos++;
                if (int_pos >= str_list.Length || str_list[int_pos] != '\'') return false;
                int_pos++;
                while (true)
                {
                    if (int_pos >= str_list.Length) return false;
                    if (str_list[int_pos] == '\'')
                    {
                        // A doubled quote is skipped as part of the literal; a single quote closes
                        // it.
                        if (int_pos + 1 < str_list.Length && str_list[int_pos + 1] == '\'') int_pos += 2;
                        else { int_pos++; break; }
                    }
                    else int_pos++;
                }
                while (int_pos < str_list.Length && char.IsWhiteSpace(str_list[int_pos])) int_pos++;
                // True only when the input ends right after a complete literal plus optional
                // whitespace.
                if (int_pos == str_list.Length) return true;
                if (str_list[int_pos] != ',') return false;
                int_pos++;
            }
        }
        /// <summary>
        /// Asks portallanguage, using this instance's db, for the language list; the caller must
        /// dispose the DataSet it receives.
        /// </summary>
        private void getportallanguages(out DataSet obj_ds)
        {
            obj_ds = null;
            portallanguage obj_portallanguage = new portallanguage();
            obj_portallanguage.db = obj_db;
            obj_portallanguage.getportallanguages(out obj_ds);
            obj_portallanguage.Dispose();
        }
        /// <summary>
        /// SelectNodes("//tag") searches the whole document that owns obj_tagnode, not just this
        /// node's descendants. Every tag element with a non-empty tagname attribute is imported.
        /// The result is 0 unless an exception reaches this method's own catch, since addtags
        /// results are not checked.
        /// </summary>
        public int importtag(ref System.Xml.XmlNode obj_tagnode)
        {
            int int_result = 0;
            string str_tagname = "";
            string str_tagobjecttype = "";

            try
            {
                System.Xml.XmlNodeList obj_list = obj_tagnode.SelectNodes("//tag");

                if (obj_list != null && obj_list.Count > 0)
                {
                    for (int int_index = 0; int_index < obj_list.Count; int_index++)
                    {
                        System.Xml.XmlNode obj_node = obj_list[int_index];

                        xmlutil.getattribute(null, obj_node, "tagname", out str_tagname);
                        xmlutil.getattribute(null, obj_node, "objecttype", out str_tagobjecttype);
                        if (str_tagname != "")
                        {
                            addtags(obj_node, str_tagname, str_tagobjecttype);
                        }
                        obj_node = null;
                    }
                }
                obj_list = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Global.globaltagbytag.importtag", "");
                int_result = -1;
            }

            return int_result;
        }
        /// <summary>
        /// For each portal language id, for example 1033, reads attribute lang_1033 from the node
        /// and passes it to add. Every language is therefore written, and a language with no
        /// attribute value has its column set to null.
        /// </summary>
        private int addtags(XmlNode obj_node, string str_tagname, string str_tagobjecttype)
        {
            int int_result = -1;
            DataSet obj_ds = null;
            string str_columnname = "";
            string str_langvalue = "";
            string str_localeid = "";

            try
            {
                // Assigns the instance's objecttype property, so later calls on this instance use
                // the imported node's type; objectid is left as it was.
                objecttype = str_tagobjecttype;
                getportallanguages(out obj_ds);
                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        for (int int_index = 0; int_index < obj_ds.Tables[0].Rows.Count; int_index++)
                        {
                            str_localeid = obj_ds.Tables[0].Rows[int_index][0].ToString();
                            str_columnname = "lang_" + str_localeid;
                            xmlutil.getattribute(null, obj_node, str_columnname, out str_langvalue);
                            add(str_tagname, str_localeid, str_langvalue);
                        }
                    }
                    obj_ds.Clear();
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Global.globaltagbytag.addtags", "");
                int_result = -1;
            }
            return int_result;
        }

        /// <summary>
        /// Deletes every tag of the current object whose name is not in the list. For example,
        /// 'title','footer' keeps only those two tags. A null or empty list deletes nothing and
        /// returns 0. Text that is not a quoted list returns -1 before any query runs, because the
        /// list is inserted into NOT IN as is.
        /// </summary>
        public int deleteunwanted(string str_tagsids)
        {
            int int_result = 0;
            string str_query= "";

            try
            {
                if (str_tagsids != null && str_tagsids != "")
                {
                    if (!isquotedlist(str_tagsids))
                        return -1;
                    str_query = "delete from " + obj_db.configdb + "portal_tags " + obj_db.rowlock + " where  object_id ='" + str_objectid.Replace("'", "''") + "' and  object_type ='" + str_objecttype.Replace("'", "''") + "' and tag_name not in (" + str_tagsids + ")";
                    int_result = obj_db.Execute(str_query);
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Global.globaltagbytag.deleteunwanted", "");
                int_result = -1;
            }
            return int_result;
        }
        # region "disposing"
        /// <summary>
        /// Only the explicit path, called with true, disposes the tag DataSet and drops db and
        /// user.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    if (obj_dataset != null)
                        obj_dataset.Dispose();
                    obj_dataset = null;
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // Take object off the finalization queue 
            // and prevent finalization code from 
            // executing a second time.
            GC.SuppressFinalize(this);
        }
        ~globaltagbytag()
        {
            Dispose(false);
        }
        # endregion
    }
}
