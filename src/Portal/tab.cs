/*
 * Wraps a single portal tab row, read from portal_tabs joined to portal_tab_types, and exposes its
 * columns as read-only properties that take the first row of a cached DataSet, mostly by column
 * position. Callers set db and loggedinuser, then fill the DataSet with load or datarow. Property
 * getters, delete, export and raisevent all read that row. Most changes (add, edit, delete,
 * addrights) run SQL or stored procedures through db and then call raisevent, which records an
 * event containing the row as serialized XML. export writes an Object document with Tab, Security
 * and tags sections, and import reads the same paths back: it deletes any existing tab with that
 * id, then re-creates details, user rights and language tags, in that order.
 */
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Messaging;
using System.Xml;
using System.Collections;
using Fendetec.Global;

namespace Fendetec.Portal
{
    /// <summary>
    /// Holds at most one loaded tab at a time. Each call to load or datarow replaces obj_dataset,
    /// so every property reflects only the most recent load.
    /// </summary>
    public class tab : IDisposable
    {
        #region "Class Level Declarations"
        /// <summary>
        /// Used by every query, procedure call and log call. Assign it through db before calling
        /// any member, because gettenantcondition, load and bannerimage dereference it directly.
        /// </summary>
        private karomidb obj_db;
        /// <summary>
        /// Supplies user_kid to add, edit, addrights and addeveryone, and is handed to each helper
        /// object. Those methods dereference it, so it must be set before they run.
        /// </summary>
        private user obj_user;
        //provides access to database
        // to access user
        // tabid:The tab that is to be loaded
        private string str_tabid;
        //used to hold tabid for load 
        // This contains the tab that is to be loaded 
        // i.e This is in xml format(as dataset converted to xml) 
        private DataSet obj_dataset;
        // helps to check whether this class is released
        // from unmanaged memory.
        private bool IsDisposed;

        #endregion

        #region "Properties Definitions"

        /// <summary>
        /// Used to provide access to database
        /// </summary>
        public karomidb db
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
        /// <summary>
        /// Loads a row the caller already holds, with no query. Clone copies only the parent's
        /// schema and no rows, and ImportRow then copies the one given row. The instance ends up
        /// owning a one-row table. The parent's first table must have the same column order as
        /// selectedcolumns, or the positional getters read the wrong fields.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        /// <summary>
        /// Used to  access to loggedinuser
        /// </summary>
        public user loggedinuser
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

        /// <summary>
        /// Does no setup. db and loggedinuser must be assigned afterwards through their properties.
        /// </summary>
        public tab()
        {

        }


        /// <summary>
        /// To access/assign the tab that is to loaded
        /// </summary>
        public string id
        {
            get
            {
                // The getter returns tab_id from the loaded row, which is position 1 in
                // selectedcolumns. A value passed to the setter is stored in str_tabid and does
                // not change what this getter returns.
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                else
                {
                    // Returns null when no row is loaded, which is why delete and load fall back
                    // to an empty string with ?? "".
                    return null;
                }
            }
            set
            {
                str_tabid = value;
            }
        }

        public string selectedcolumns
        {
            get
            {
                // Fixes the positional indexes used by the getters: 0 tab_name, 1 tab_id, 2
                // tab_display_type, 3 tab_url, 4 tab_type_id, 5 tab_order_id, 6 tab_customizable,
                // 7 tab_type_name, 8 tab_type_url, 9 frameload, 10 istag, 11 tab_created_date, 12
                // tab_creator, 13 tab_isdefault. The remaining columns are read by name.
                // Reordering or inserting a column shifts every positional getter after it.
                // tab_type_id is qualified with its table because both joined tables carry it, as
                // the join condition shows.
                return "tab_name,tab_id,tab_display_type,tab_url,portal_tabs.tab_type_id,tab_order_id,tab_customizable,portal_tab_types.tab_type_name,portal_tab_types.tab_type_url,portal_tab_types.frameload,istag,tab_created_date,tab_creator,tab_isdefault,tenant_id,access_type,appl_versionid,portal_tabs.tab_localeid";
            }
        }
        /// <summary>
        /// Builds the tenant filter that load adds to its join. For tenanttype 5 with tenantid T1
        /// it yields "((portal_tabs.tenant_id='T1' and access_type=1) or access_type=2)". Any other
        /// tenant type also accepts access_type 3. Rows with access_type 1 are visible only to the
        /// tenant that owns them.
        /// </summary>
        private string gettenantcondition()
        {
            string str_condition = "";
            // Only tenanttype 5 gets the narrower filter. Every other value, including 0, falls to
            // the else branch.
            if (obj_db.tenanttype == 5)
            {
                //=====================Customer Information========================//
                //We don't show tabs from vendor tenant for customer tenants
                //======================================================================//

                str_condition = "((portal_tabs.tenant_id='" + obj_db.tenantid + "' and access_type=1) or access_type=2)";
            }
            else
            {
                //=====================Vendor Information========================//
                //We show tabs from our zero tenant except if the tabs are zero tenant only.
                //======================================================================//
                str_condition = "((portal_tabs.tenant_id='" + obj_db.tenantid + "' and access_type=1) or access_type in (2,3) )";
            }
            return str_condition;
        }
        /// <summary>
        /// To load the tab which has to be accessed/assigned
        /// </summary>
        /// <returns>Errocode</returns>
        public int load(string str_tabid)
        {
            string str_SqlString = "";
            int error = -1;
            try
            {
                // Joins each tab to its type row on tab_type_id and restricts by the requested id
                // and the tenant filter. The id has single quotes doubled, and null becomes an
                // empty id. The tab table comes from configdb and the type table from defaultdb,
                // each with the nolock hint. If the tab is not visible to this tenant, no row
                // comes back and ifexists turns false.
                str_SqlString = " select " + selectedcolumns + " from " + obj_db.configdb + "portal_tabs portal_tabs " + obj_db.nolock + " inner join " + obj_db.defaultdb + "portal_tab_types portal_tab_types " + obj_db.nolock + " on portal_tabs.tab_id='" + (str_tabid ?? "").Replace("'", "''") + "' and " + gettenantcondition() + " and portal_tabs.tab_type_id=portal_tab_types.tab_type_id";
                // Replaces obj_dataset with the query result through the out parameter. The return
                // value of GetDataSet is this method's result, where 0 means success to every
                // caller shown here.
                error = obj_db.GetDataSet(str_SqlString, out obj_dataset);
            }
            catch (Exception e)
            {
                // On an exception, logs the SQL text built so far and returns -1. obj_dataset
                // keeps whatever it held before the call.
                obj_db.logerror(e, "Fendetec.Portal.tab.node", str_SqlString);
                error = -1;
            }
            return error;
        }
        /// <summary>
        /// To Check whether the tab exists or not
        /// returns true if record is found.
        /// </summary>
        public bool ifexists
        {
            get
            {
                // Every getter goes through this check, so reading a property before any load
                // returns null, 0 or an empty string instead of throwing. A non-null DataSet is
                // assumed to contain at least one table.
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;

                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// To Access the name of the tab. 
        /// This is a read only property
        /// </summary>
        public string name
        {
            get
            {
                if (ifexists == true)
                {
                    // Column 0 is tab_name.
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                else
                {
                    return null;
                }
            }

        }

        /// <summary>
        /// Used in refused to get Display type settings that are assigned for the tab
        /// </summary>	
        public int displaytype
        {
            get
            {
                if (ifexists == true)
                {
                    // Column 2 is tab_display_type. The value is turned into a string and then
                    // parsed. A DBNull value becomes an empty string, which Convert.ToInt32
                    // rejects with a FormatException, so this column is expected to be non-null.
                    // The other positional integer getters follow the same rule.
                    return System.Convert.ToInt32(obj_dataset.Tables[0].Rows[0][2].ToString());
                }
                else
                {
                    // Returns 0 when no row is loaded. tabfullurl treats 0 as not matching
                    // displaytype 1.
                    return 0;
                }
            }

        }



        /// <summary>
        /// Used to get the url that is assigned for the tab
        /// </summary>	
        public string taburl
        {
            get
            {
                if (ifexists == true)
                {
                    // Column 3 is tab_url. tabfullurl combines it with typeurl.
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                else
                {
                    return null;
                }
            }

        }

        /// <summary>
        /// Used to get the full url of the tab, built from the type url and the tab url
        /// </summary>
        public string tabfullurl
        {
            get
            {
                // The tests run in a fixed order: type ids 19, 1, 31 and 32 first, then
                // displaytype 1, then the plain tab url. For example, tabtypeid 1 with typeurl
                // "a.aspx" and taburl "x=5" gives "a.aspx?x=5&pagetype=0004". Type 2 with
                // displaytype 1 gives just the type url. With nothing loaded, both ids are 0, so
                // the getter returns taburl, which is null.
                if (tabtypeid == 19)
                {
                    return taburl;
                }
                if (tabtypeid == 1)
                {
                    // Only type 1 appends the fixed pagetype argument after the tab url.
                    return typeurl + "?" + taburl + "&pagetype=0004";
                }
                if (tabtypeid == 31)
                {
                    return typeurl + "?" + taburl;
                }
                if (tabtypeid == 32)
                {
                    return typeurl + "?" + taburl;
                }
                // Reached only for type ids not handled above. Display type 1 returns the type url
                // without any query string.
                if (displaytype == 1)
                {
                    return typeurl;
                }
                return taburl;
            }
        }
        /// <summary>
        /// Used to retrive the type id of the selected tab
        /// </summary>
        public int tabtypeid
        {
            get
            {
                if (ifexists == true)
                {
                    // Column 4 is portal_tabs.tab_type_id. The value is parsed again on every
                    // call, and tabfullurl may read it up to four times.
                    return System.Convert.ToInt32(obj_dataset.Tables[0].Rows[0][4].ToString());
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Used to retrieve the order in which the tab is to be placed 
        /// </summary>
        public int taborderid
        {
            get
            {
                if (ifexists == true)
                {
                    // Column 5 is tab_order_id. updatetaborder changes the stored value, but this
                    // getter shows it only after the next load.
                    return System.Convert.ToInt32(obj_dataset.Tables[0].Rows[0][5].ToString());
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Used to get whether or the tab is customizable
        /// </summary>

        public int customizable
        {
            get
            {
                if (ifexists == true)
                {
                    // Column 6 is tab_customizable. add and edit store 2 here for any tab type
                    // other than 1.
                    return System.Convert.ToInt32(obj_dataset.Tables[0].Rows[0][6].ToString());
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// To Access the type name of the tab. 
        /// This is a read only property
        /// </summary>
        public string typename
        {
            get
            {
                if (ifexists == true)
                {
                    // Column 7 is the type name from the joined portal_tab_types row.
                    return obj_dataset.Tables[0].Rows[0][7].ToString();
                }
                else
                {
                    return null;
                }
            }

        }

        /// <summary>
        /// To Access the type url of the tab. 
        /// This is a read only property
        /// </summary>
        public string typeurl
        {
            get
            {
                if (ifexists == true)
                {
                    // Column 8 is the type url from the joined type row. tabfullurl uses it as the
                    // base address.
                    return obj_dataset.Tables[0].Rows[0][8].ToString();
                }
                else
                {
                    return null;
                }
            }

        }

        /// <summary>
        /// To Access the frameload of the tab. 
        /// This is a read only property
        /// </summary>
        public int frameload
        {
            get
            {
                if (ifexists == true)
                {
                    // Column 9 is frameload from the joined type row.
                    return System.Convert.ToInt32(obj_dataset.Tables[0].Rows[0][9].ToString());
                }
                else
                {
                    return 0;
                }
            }

        }

        /// <summary>
        /// To Access the istag of the tab. 
        /// This is a read only property
        /// </summary>
        public int istag
        {
            get
            {
                if (ifexists == true)
                {
                    // Column 10 is istag.
                    return System.Convert.ToInt32(obj_dataset.Tables[0].Rows[0][10].ToString());
                }
                else
                {
                    return 0;
                }
            }

        }
        /// <summary>
        /// To Access the tab created date of the tab. 
        /// This is a read only property
        /// </summary>
        public string createddate
        {
            get
            {
                if (ifexists == true)
                {
                    // Column 11 is tab_created_date. It is returned as the string form the DataRow
                    // value produces.
                    return obj_dataset.Tables[0].Rows[0][11].ToString();
                }
                else
                {
                    return null;
                }
            }

        }
        /// <summary>
        /// To Access the creator of the tab. 
        /// This is a read only property
        /// </summary>
        public string tabcreator
        {
            get
            {
                if (ifexists == true)
                {
                    // Column 12 is tab_creator.
                    return obj_dataset.Tables[0].Rows[0][12].ToString();
                }
                else
                {
                    return null;
                }
            }

        }


        /// <summary>
        /// To Access the tab default setting status.
        /// This is a read only property
        /// </summary>
        public int tabisdefault
        {
            get
            {
                if (ifexists == true)
                {
                    // Column 13 is tab_isdefault.
                    return System.Convert.ToInt32(obj_dataset.Tables[0].Rows[0][13].ToString());
                }
                else
                {
                    return 0;
                }
            }

        }

        public string bannerimage
        {
            get
            {
                string  str_url="";
                 // Does not depend on the loaded tab. It reads header_url from the portal_setting
                 // row whose tab_id is '0' in datadb, so only db must be set. The property returns
                 // whatever GetSingleValue writes to str_url, and the error code is not read.
                 obj_db.GetSingleValue("select header_url from " + obj_db.datadb + "portal_setting portal_setting " + obj_db.nolock + " where tab_id='0'",0,out str_url);
                return  str_url;
            }
        }

        public int AccessType
        {
            get
            {
                if (ifexists == true)
                {
                   int intaccesstype=0;
                   // Read by column name with TryParse, so an empty or non-numeric value yields 0
                   // instead of throwing, unlike the positional integer getters.
                   int.TryParse(obj_dataset.Tables[0].Rows[0]["access_type"].ToString(),out intaccesstype);
                   return intaccesstype;
                }
                else
                {
                    return 0;                    
                }

            }
        }

        public string tenantid
        {
            get
            {
                if (ifexists == true)
                {                 
                    // Read by name. With no row loaded it returns an empty string, whereas name
                    // and taburl return null.
                    return obj_dataset.Tables[0].Rows[0]["tenant_id"].ToString();
                }
                else
                {
                    return "";
                }
            }

        }

        public string applversionid
        {
            get
            {
                if (ifexists == true)
                {
                    // Read by column name. The value is exported as the applversionid attribute
                    // and passed back to add on import.
                    return obj_dataset.Tables[0].Rows[0]["appl_versionid"].ToString();
                }
                else
                {
                    return "";
                }
            }

        }

        public string tablocaleid
        {
            get
            {
                if (ifexists == true)
                {
                    // Read by column name. The value is exported as tablocaleid and passed back to
                    // add on import.
                    return obj_dataset.Tables[0].Rows[0]["tab_localeid"].ToString();
                }
                else
                {
                    return "";
                }
            }

        }
        #endregion

        /// <summary>
        /// to export xml
        /// </summary>
        public int export(out string str_xml)
        {
            str_xml = "";
            int error = -1;
            string tabxml = "";
            string userxml = "";
            string tagsxml = "";
            try
            {
                //xml start
                str_xml = "<Object id=\"" + glbfunctions.encodexml(id) + "\" type=\"" + glbfunctions.encodexml("0001") + "\">";
                // The error codes from the three section builders are each overwritten by the next
                // call. The method's result depends only on raisevent or an exception. A builder
                // that fails may still have added partial text.
                error = getportaltabxml(out tabxml);
                str_xml = str_xml + tabxml;
                error = getuserxml(out userxml);
                str_xml = str_xml + userxml;
                error = getglobltag(out tagsxml);
                // The sections are appended as Tab, Security, tags. import reaches each one by
                // path, so it does not depend on this order.
                str_xml = str_xml + tagsxml;
                str_xml = str_xml + "</Object>";
                // Raised after the XML is complete. If this returns non-zero, str_xml still holds
                // the full document but the method returns the event error.
                error = raisevent("00E0051");
                if (error != 0)
                {
                    return error;
                }
                error = 0;
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Portal.tab.export", "");
                error = -1;
            } 
            return error;
        }
        /// <summary>
        /// Fetches this tab's language tags through globaltagbytag, keyed by id and the tab object
        /// type. It writes one tag element per row, using column 0 as tagname plus the lang_
        /// attributes. A null or empty result leaves the string empty, so export adds no tags
        /// section and addlangtags skips it on import. The method returns 0 on every path that does
        /// not throw.
        /// </summary>
        private int getglobltag(out string str_tagsxml)
        {
            str_tagsxml = "";
            DataSet obj_ds = null;
            int error = 0;
            Fendetec.Global.globaltagbytag obj_bytag = new Fendetec.Global.globaltagbytag();
            obj_bytag.db = this.obj_db;
            obj_bytag.loggedinuser = this.obj_user;
            obj_bytag.objectid = this.id;
            obj_bytag.objecttype = "0001"; //FOR PORTAL TAB
            obj_bytag.getlangtag(out obj_ds);
            obj_bytag.Dispose();
            if (obj_ds != null)
            {
                if (obj_ds.Tables[0].Rows.Count > 0)
                {
                    str_tagsxml = "<tags>";
                    for (int i = 0; i < obj_ds.Tables[0].Rows.Count; i++)
                    {
                        DataRow obj_row = obj_ds.Tables[0].Rows[i];
                        // getlangtags reloads the portal language list once per tag row. With 3
                        // tags and 4 languages that means 3 language queries, each adding 4
                        // attributes.
                        str_tagsxml = str_tagsxml + "<tag tagname=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][0].ToString()) + "\" " + getlangtags(ref obj_row, i) + " ></tag>";
                    }
                    str_tagsxml = str_tagsxml + "</tags>";
                }
                // Clear and Dispose run whenever a DataSet came back, including an empty one.
                obj_ds.Clear();
                obj_ds.Dispose();
            }
            obj_ds = null;
            return error;
        }
        /// <summary>
        /// Fills obj_ds with the portal language list. getlangtags takes column 0 of each row as
        /// the language code suffix.
        /// </summary>
        private void getportallanguages(out DataSet obj_ds)
        {
            obj_ds = null;
            portallanguage obj_language = new portallanguage();
            obj_language.db = this.obj_db;
            obj_language.getportallanguages(out obj_ds);
            obj_language.Dispose();
        }
        /// <summary>
        /// For each language code L, reads the column "lang_L" from the tag row and emits
        /// lang_L="value". For example, languages en and fr with a row holding lang_en Home and
        /// lang_fr Accueil give: lang_en="Home" lang_fr="Accueil" with a trailing space. The tag
        /// row needs a lang_ column for every portal language, or the DataRow indexer throws.
        /// </summary>
        private string getlangtags(ref DataRow obj_row, int int_index)
        {
            string str_xml = "";
            string st_temp = "";
            DataSet obj_ds = null;
            getportallanguages(out obj_ds);
            if (obj_ds != null)
            {
                if (obj_ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < obj_ds.Tables[0].Rows.Count; i++)
                    {
                        st_temp = obj_row["lang_" + obj_ds.Tables[0].Rows[i][0].ToString()].ToString();
                        str_xml = str_xml + "lang_" + obj_ds.Tables[0].Rows[i][0].ToString() + "=\"" + glbfunctions.encodexml(st_temp) + "\" ";
                    }
                }
                obj_ds.Clear();
                obj_ds.Dispose();
            }
            obj_ds = null;
            return str_xml;
        }
        /// <summary>
        /// Writes the Tab element from the current property values. import reads back name, taburl,
        /// displaytype, tabtypeid, customizable, accesstype, applversionid and tablocaleid.
        /// tabcreator, taborderid and istag are written but not read on import. With no row loaded,
        /// the numeric attributes are 0.
        /// </summary>
        private int getportaltabxml(out string str_tabxml)
        {
            str_tabxml = "";
            int error = 0;
            str_tabxml = "<Tab name =\"" + name + "\" tabcreator=\"" + tabcreator + "\" displaytype=\"" + displaytype + "\" taburl =\"" + glbfunctions.encodexml(taburl) + "\" tabtypeid=\"" + tabtypeid + "\" taborderid=\"" + taborderid + "\" customizable=\"" + customizable + "\" istag=\"" + istag + "\" tablocaleid=\"" + tablocaleid + "\" applversionid=\"" + applversionid + "\"   accesstype=\"" + AccessType + "\" ></Tab>";
            return error;
        }
        /// <summary>
        /// Wraps the security XML produced by usermodules.getsetsecurityxml in a Security element.
        /// The arguments give the tab table, the tab user table, the isdefault column, the data db,
        /// the group and type columns, and the key column with this tab's id. addtabusers later
        /// passes the inner XML of Security to addrights, which expects items/item. Returns the
        /// helper's code, or -1 after an exception.
        /// </summary>
        private int getuserxml(out string str_userxml)
        {
            str_userxml = "";
            int error = -1;
            try
            {
                string str_security = "";
                str_userxml = "<Security>";
                usermodules obj_usermodules = new usermodules();
                obj_usermodules.db = this.obj_db;
                obj_usermodules.loggedinuser = this.obj_user;

                // Unlike getaccessxml, this call passes tab_user_isdefault as the isdefault
                // column, so exported items can carry that attribute for addrights to read.
                error = obj_usermodules.getsetsecurityxml(obj_db.configdb, "portal_tabs", "portal_tab_users", "tab_user_isdefault", obj_db.datadb, "tab_user_group_id", "tab_user_type", "tab_id", this.id, "", out str_security);
                obj_usermodules.Dispose();
                str_userxml = str_userxml + str_security;
                str_userxml = str_userxml + "</Security>";
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Portal.tab.getuserxml", "");
                error = -1;
            } 
            return error;
        }

        /// <summary>
        /// This function to import tab
        /// </summary>
        /// <param name="str_xml">xml string </param>
        /// <returns>error code</returns>
        public int import(string str_xml)
        {
            // Runs its steps in order: parse, load by the exported id, validate, delete any
            // existing tab, rebuild, raise an event. The first non-zero code stops the sequence
            // and is returned. Parse errors and missing nodes surface as exceptions, which are
            // logged and give -1.
            int error = -1;
            string str_tabid = "";
            try
            {
                XmlDocument obj_xmldoc = new XmlDocument();
                obj_xmldoc.LoadXml(str_xml);
                // The // prefix matches an Object element at any depth, and the first one found is
                // used.
                XmlNode obj_xmlnode = obj_xmldoc.SelectSingleNode("//Object");
                xmlutil.getattribute(null, obj_xmlnode, "id", out str_tabid);
                // Loads through the tenant filter, so only a tab visible to the current tenant
                // counts as existing and gets deleted below.
                error = load(str_tabid);
                if (error != 0)
                {
                    return error;
                }
                // Validation runs before delete, so malformed numeric attributes return -1 and
                // leave the existing tab untouched.
                if (validtabattributes(obj_xmldoc) == false)
                {
                    return -1;
                }
                if (ifexists == true)
                {
                    // Removes the tab and its user rows through two procedures before re-creation.
                    // Nothing here restores them if a later import step returns an error.
                    error = this.delete();
                    if (error != 0)
                    {
                        return error;
                    }
                }

                error = importtab(obj_xmldoc, str_tabid);
                if(error!=0)
                {
                    return error;
                }
                error = raisevent("00E0052");
                if (error != 0)
                {
                    return error;
                }
                obj_xmldoc = null;
                obj_xmlnode = null;
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Portal.tab.import", "");
                error = -1;
            }
            return error;
        }
        /// <summary>
        /// Checks that displaytype, tabtypeid and customizable parse as integers. If getattribute
        /// yields null for one of them, the check passes, and addtabdetails later hands that null
        /// to Convert.ToInt32, which returns 0. For example, displaytype="abc" fails the check and
        /// import returns -1. accesstype is not checked because addtabdetails falls back to 1 for
        /// it.
        /// </summary>
        private bool validtabattributes(XmlDocument obj_xmldoc)
        {
            XmlNode obj_tabnode = obj_xmldoc.SelectSingleNode("//Object/Tab");
            string str_temp = "";
            int i_temp = 0;
            foreach (string str_name in new string[] { "displaytype", "tabtypeid", "customizable" })
            {
                xmlutil.getattribute(null, obj_tabnode, str_name, out str_temp);
                if (str_temp != null && int.TryParse(str_temp, out i_temp) == false)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Details must come first, because addtabdetails reloads the row. addtabusers and
        /// addlangtags then rely on this.id, which comes from that reloaded row.
        /// </summary>
        private int importtab(XmlDocument obj_xmldoc, string str_tabid)
        {
            int error = -1;
            try
            {
                error = addtabdetails(obj_xmldoc, str_tabid);
                if (error != 0)
                {
                    return error;
                }
                error = addtabusers(obj_xmldoc);
                if (error != 0)
                {
                    return error;
                }
                error = addlangtags(obj_xmldoc);
                if (error != 0)
                {
                    return error;
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Portal.tab.importtab", "");
                error = -1;
            }
            
            return error;
      }
        private int addlangtags(XmlDocument obj_xmldoc)
        {
            int error = 0;
            try
            {
                // The tags section is optional. If it is absent, nothing is imported and the
                // method returns 0.
                XmlNode obj_xmlnode = obj_xmldoc.SelectSingleNode("//Object/tags");
                if (obj_xmlnode != null)
                {
                    Fendetec.Global.globaltagbytag obj_gtag = new Fendetec.Global.globaltagbytag();
                    obj_gtag.db = this.obj_db;
                    obj_gtag.loggedinuser = this.obj_user;
                    obj_gtag.objectid = this.id;
                    obj_gtag.objecttype = "0001"; //FOR PORTAL TAB
                    // The result of importtag is not read, so tag import problems do not change
                    // this method's return value.
                    obj_gtag.importtag(ref obj_xmlnode);
                    obj_gtag.Dispose();
                }
                obj_xmlnode = null;
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Portal.tab.addlangtags", "");
                error = -1;
            }
            return error;
        }

        private int addtabusers(XmlDocument obj_xmldoc)
        {
            string str_xml = "";
            int error = -1;
            try
            {
                // If the Security element is missing, SelectSingleNode returns null and the
                // property access throws. The catch turns that into -1, which stops importtab
                // before tags are added.
                str_xml = obj_xmldoc.SelectSingleNode("//Object/Security").InnerXml.ToString();
                error = addrights(str_xml);
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Portal.tab.addtabusers", "");
                error = -1;
            }
            return error;
        }

        /// <summary>
        /// used to take xml string into portal_tabusers
        /// xml is not encrypted and input xml
        /// this function assume that input is itself users xml
        /// not any other xml
        /// </summary>
        /// <param name="str_xml">string xml of tabusers(security part)</param>
        /// <returns>int errorcode</returns>
        public int addrights(string str_xml)
        {
            // Replaces all of this tab's user rights for the current tenant with the items in
            // str_xml. The insert column list is fixed columns, then one column per user module's
            // columnprimary, then tenant_id. Values are added in the same order. With modules m1
            // and m2 an item becomes values ('tab','grp','g',0,'uniq','v1','v2','tenant'). Module
            // values come from item attributes named like the columns.
            XmlNode obj_xmlnode;
            XmlNodeList obj_xmlnodelist;
            // XmlDataDocument derives from XmlDocument, so LoadXml and SelectNodes behave as they
            // do on an XmlDocument.
            XmlDocument obj_xmldoc = new XmlDataDocument();
            string xml_data = "";
            string str_type;
            string str_value = "";
            int error = -1;
            string strsql_comm = "";
            string str_uniqueid;
            string strsql_val;
            string str_rights = "";

            ICollection obj_collection;
            usermodulelist obj_modulelist = new usermodulelist();
            try
            {
                obj_modulelist.db = this.obj_db;
                obj_modulelist.loggedinuser = this.obj_user;
                // The module list decides which extra columns appear. A null items collection
                // leaves only the fixed columns and tenant_id.
                obj_modulelist.getmodules();
                obj_collection = obj_modulelist.items;
                strsql_comm = "Insert into " + obj_db.datadb + "portal_tab_users " + obj_db.rowlock + " (tab_id,tab_user_group_id,tab_user_type,tab_user_isdefault,tab_instance_id";
                if (obj_collection != null)
                {
                    foreach (usermodules obj_module in obj_collection)
                    {
                        strsql_comm = strsql_comm + "," + obj_module.columnprimary;
                    }
                }
                strsql_comm = strsql_comm + ",tenant_id) values ";
                obj_xmldoc.LoadXml(str_xml);
                // The path is relative to the document, so the root element must be items. Any
                // other root gives an empty list.
                obj_xmlnodelist = obj_xmldoc.SelectNodes("items/item");
                // Clears existing rights before any item is inspected, so even an empty item list
                // removes all rights. deletetabrights returns -1 when no row is loaded, so this
                // method needs a prior load.
                error = deletetabrights();
                if (error != 0)
                {
                    return error;
                }
                if (obj_xmlnodelist.Count > 0)
                {
                    for (int i = 0; i < obj_xmlnodelist.Count; i++)
                    {
                        obj_xmlnode = obj_xmlnodelist.Item(i);
                        // Each inserted row gets its own unique number, derived from the user's
                        // kid, as tab_instance_id.
                        str_uniqueid = glbfunctions.getuniquenumber(obj_user.user_kid);
                        xmlutil.getattribute(null, obj_xmlnode, "type", out str_type);
                        xmlutil.getattribute(null, obj_xmlnode, "value", out str_value);
                        string str_tabisdefault="";
                        xmlutil.getattribute(null, obj_xmlnode, "tab_user_isdefault", out str_tabisdefault);
                        int intisdefault=0;
                        // A missing or non-numeric tab_user_isdefault is stored as 0.
                        if (int.TryParse(str_tabisdefault, out intisdefault) == false) 
                        {
                            intisdefault=0;
                        }
                        // Builds the values in the same order as the column list. this.id comes
                        // from the loaded row, and single quotes are doubled in every
                        // user-supplied string.
                        strsql_val = "('" + this.id.Replace("'", "''") + "','" + str_value.Replace("'", "''") + "','" + str_type.Replace("'", "''") + "',"+intisdefault+",'" + str_uniqueid + "'";
                        if (obj_collection != null)
                        {
                            string str_tempvalue = "";
                            foreach (usermodules obj_module in obj_collection)
                            {
                                xmlutil.getattribute(null, obj_xmlnode, obj_module.columnprimary, out str_tempvalue);
                                strsql_val = strsql_val + ",'" + str_tempvalue.Replace("'", "''") + "'";
                            }
                        }
                        strsql_val = strsql_val + ",'" + obj_db.tenantid + "')";
                        str_rights = strsql_comm + strsql_val;                  
                        // Items with an empty value are skipped with no insert. The statement is
                        // still built for them, so a module attribute problem can throw even for
                        // skipped items.
                        if (str_value != "")
                        {                            
                            // The first failed insert returns immediately. Earlier inserts and the
                            // deletion above remain in place.
                            error = obj_db.Execute(str_rights);                           
                            if (error != 0)
                            {
                                return error;
                            }
                        }                        
                    }
                }
                // Raised once after all inserts, not once per item.
                error = raisevent("00E0053");
                if (error != 0)
                {
                    return error;
                }
                obj_collection = null;
                obj_xmlnode = null;
                obj_xmlnodelist = null;
                obj_xmldoc = null;
                // Disposed and set to null here so the finally block does not dispose it a second
                // time.
                obj_modulelist.Dispose();
                obj_modulelist = null;
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Portal.tab.addtabusers", str_rights);
                error = -1;
            }
            finally
            {
                // Covers early returns and exceptions, where the module list has not yet been
                // disposed.
                if (obj_modulelist != null)
                {
                    obj_modulelist.Dispose();
                }
                obj_modulelist = null;
                obj_xmlnodelist = null;
                obj_xmldoc = null;
            }
            return error;
        }


        /// <summary>
        /// Counts the rights rows for this tab and tenant, and deletes only when the count is
        /// non-zero. It returns -1 when no row is loaded. When no rights exist it returns the count
        /// query's code, normally 0. After a delete it returns raisevent's code. For example, a
        /// loaded tab with no rights gives 0, so addrights goes on to insert.
        /// </summary>
        public int deletetabrights()
        {
            string str_sql;
            string str_uservalue="";
            int error = -1;

            if (ifexists == true)
            {

                str_sql = "Select Count(*) from " + this.obj_db.datadb + "portal_tab_users " + obj_db.nolock + " Where tab_id =" + "'" + this.id.Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "'";
                error = obj_db.GetSingleValue(str_sql, 0, out str_uservalue);
                // The && short-circuits, so when the count query fails its code is returned
                // without parsing str_uservalue.
                if (Convert.ToInt32(error) == 0 && Convert.ToInt32(str_uservalue) != 0)
                {
                    str_sql = "Delete from " + this.obj_db.datadb + "portal_tab_users " + obj_db.rowlock + " Where tab_id =" + "'" + this.id.Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "'";
                    error = obj_db.Execute(str_sql);
                    if (error != 0)
                    {
                        return error;
                    }
                    // The event is raised only when rows were actually deleted.
                    error = raisevent("00E0054");
                     return error;
                   
                }

            }
            return error;
        }

        /// <summary>
        /// to add tabdetails from xml
        /// </summary>
        /// <param name="obj_xmldoc">xmldocument</param>
        /// <param name="str_tabid">tabid</param>
        ///  <returns>int </returns>
        private int addtabdetails(XmlDocument obj_xmldoc, string str_tabid)
        {
            // Reads the Tab attributes, normalises accesstype, creates the tab through add, and
            // reloads the row. add returns 1 when a tab with the same name already exists in the
            // tenant and 2 when the name fails validation. Either code stops the import.
            int error = -1;
            string str_tabname = "";
            string str_taburl = "";
            string str_displaytype = "";
            string str_tabtypeid = "";
            string str_customizable = "";
            string str_accesstype="";
            string str_applvrsionid = "";
            string str_tablocaleid = "";
            int intaccesstype = 0;
            try
            {
                // Expects a Tab element directly under Object. validtabattributes has already read
                // the same node.
                XmlNode obj_xmlnode = obj_xmldoc.SelectSingleNode("//Object/Tab");

                xmlutil.getattribute(null, obj_xmlnode, "name", out str_tabname);
                xmlutil.getattribute(null, obj_xmlnode, "taburl", out str_taburl);
                xmlutil.getattribute(null, obj_xmlnode, "displaytype", out str_displaytype);
                xmlutil.getattribute(null, obj_xmlnode, "tabtypeid", out str_tabtypeid);
                xmlutil.getattribute(null, obj_xmlnode, "customizable", out str_customizable);
                xmlutil.getattribute(null, obj_xmlnode, "accesstype", out str_accesstype);
                xmlutil.getattribute(null, obj_xmlnode, "applversionid", out str_applvrsionid);
                xmlutil.getattribute(null, obj_xmlnode, "tablocaleid", out str_tablocaleid);


                // accesstype falls back to 1 when missing or non-numeric, and 0 is also changed to
                // 1. For example, "" gives 1, "0" gives 1 and "3" gives 3.
                if (int.TryParse(str_accesstype, out intaccesstype) == false)
                {
                    intaccesstype = 1;
                }               

                if (intaccesstype == 0)
                {
                    intaccesstype = 1;
                }

                obj_xmlnode = null;
               
                // The three integer fields have already passed validtabattributes, so
                // Convert.ToInt32 either parses them or returns 0 for null.
                error = add(str_tabid, str_tabname, str_taburl, System.Convert.ToInt32(str_displaytype), System.Convert.ToInt32(str_tabtypeid), System.Convert.ToInt32(str_customizable), intaccesstype, str_applvrsionid, str_tablocaleid);
               
                if (error != 0)
                {
                    return error;
                }
                // Reloads so that this.id and the row reflect the new tab for addtabusers and
                // addlangtags.
                error = load(str_tabid);

            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Portal.tab.addtabdetails", "");
                error = -1;
            }
            return error;
        }

        /// <summary>
        /// To add a new tab
        /// </summary>
        /// <param name="str_tabid">string tabid</param>
        /// <param name="str_tabname">string tabname</param>
        /// <param name="str_taburl">string taburl</param>
        /// <param name="int_displaytype">int displaytype</param>
        /// <param name="int_tabtypeid">int tabtype</param>
        /// <param name="int_customizable">int customizable</param>
        /// <returns>int errorcode</returns>
        public int add(string str_tabid, string str_tabname, string str_taburl, int int_displaytype, int int_tabtypeid, int int_customizable, int int_accestype, string str_applversionid,string str_tablocaleid)
        {
            string str_sql = "";
            int error = -1;

            try
            {
                int int_cust;
                string str_tabvalue = "";
                // Returns 2 when the name fails ValidateParameter, which is called with a limit of
                // 50 as its last argument. No query is run in that case.
                if (glbfunctions.ValidateParameter(str_tabname, true, true, false, 50) == false)
                {
                    return 2;
                }

                // Counts tabs in this tenant whose lowercased name equals the given name. The tab
                // type plays no part in the match.
                str_sql = "select count(tab_id) from " + this.obj_db.configdb + "portal_tabs portal_tabs" + obj_db.nolock + " where  LOWER(tab_name)=N'" + str_tabname.Replace("'", "''") + "' and tenant_id='"+ obj_db.tenantid+"'";
                error = (int)obj_db.GetSingleValue(str_sql, 0, out str_tabvalue);
                if (error != 0)
                {
                    return error;
                }
                
                // Inserts only when the count is zero. Otherwise the method returns 1 without any
                // change.
                if (Convert.ToInt32(str_tabvalue) == 0)
                {
                    // Customizable is kept only for tab type 1. Every other type stores 2, and the
                    // check at 1034 gives the same result for those types. For example, type 2
                    // with customizable 1 stores 2, and type 1 with customizable 1 stores 1.
                    if (int_tabtypeid == 1)
                    {
                        int_cust = int_customizable;
                    }
                    else
                    {
                        //since the user cannot editable the tab details and tab type is not customize tab, so set the default value
                        int_cust = 2;
                    }
                    if (int_tabtypeid != 1 && int_tabtypeid != 2)
                    {
                        int_cust = 2;
                    }
                    // The procedure arguments are, in order: id, name, creator kid, display type,
                    // url, type id, customizable, tenant id, access type, version id, locale id.
                    // The name and url are sent as N'' literals, and every string has its single
                    // quotes doubled.
                    error = (int)obj_db.ExecuteProcedure(this.obj_db.configdb + "portal_addtab", "'" + (str_tabid ?? "").Replace("'", "''") + "',N'" + str_tabname.Replace("'", "''") + "','" + this.obj_user.user_kid + "'," + int_displaytype + ",N'" + str_taburl.Replace("'","''") + "'," + int_tabtypeid + "," + int_cust + ",'"+this.obj_db.tenantid+"'," + int_accestype + ",'"+str_applversionid.Replace("'","''")+"','"+(str_tablocaleid ?? "").Replace("'", "''")+"'");
                    if (error != 0)
                    {
                        return error;
                    }
                    // Loads the new row so that raisevent has data to serialize and id returns the
                    // new tab's id.
                    error = load(str_tabid);
                    if (error!=0)
                    {
                        return error;
                    }
                    error = raisevent("00E0010");
                    if (error!=0)
                    {
                        return error;
                    }
                }
                else
                {
                    error = 1;
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Portal.tab.add", str_sql);
                error = -1;
            }
            return error;
        }
        /// <summary>
        /// To edit a tab
        /// </summary>
        /// <param name="str_tabid">string tabid</param>
        /// <param name="str_tabname">string tabname</param>
        /// <param name="str_taburl">string taburl</param>
        /// <param name="int_displaytype">int displaytype</param>
        /// <param name="int_tabtypeid">int tabtype</param>
        /// <param name="int_customizable">int customizable</param>
        /// <returns>int errorcode</returns>
        public int edit(string str_tabid, string str_tabname, string str_taburl, int int_displaytype, int int_tabtypeid, int int_customizable,int int_accesstype,string str_applversionid)
        {

            // Updates a tab's fields after a duplicate-name check that excludes the tab itself. It
            // returns 1 on a name clash and otherwise the procedure or event code. It does not
            // reload, so obj_dataset still holds the values from before the edit.
            string str_sql = "";
            int error = 0;
            int i_temp = 0;
            try
            {
                int int_cust;
                string str_value = "";
                //First get the value for duplicate record to be false
                str_sql = "select count(tab_id) from " + this.obj_db.configdb + "portal_tabs portal_tabs" + obj_db.nolock + "where LOWER(tab_name)=N'" + str_tabname.Replace("'","''") + "' and tenant_id='"+ obj_db.tenantid+"' and tab_id<>'" + (str_tabid ?? "").Replace("'", "''") + "'";
                error = (int)obj_db.GetSingleValue(str_sql, 0, out str_value);
                if (error != 0)
                {
                    return error;
                }
                // A count that does not parse is treated the same as a duplicate and returns 1.
                if (int.TryParse(str_value, out i_temp) == true && i_temp == 0)
                {
                    if (int_tabtypeid == 1)
                    { //if the tab is customizable
                        int_cust = int_customizable;
                    }
                    else//since the user cannot editable the tab details and tab type is not customize tab, so set the default value
                    {
                        int_cust = 2;
                    }
                    if (int_tabtypeid != 1 && int_tabtypeid != 2)
                    {
                        int_cust = 2;
                    }
                    // Passes today's date as the modified date, converted to text with the current
                    // culture through string concatenation. The locale id is not passed, so edit
                    // leaves it as it is.
                    error = (int)obj_db.ExecuteProcedure(obj_db.configdb + "portal_edittab", "'" + (str_tabid ?? "").Replace("'", "''") + "',N'" + str_tabname.Replace("'", "''") + "','" + obj_user.user_kid + "','" + System.DateTime.Now.Date + "'," + int_displaytype + ",N'" + str_taburl.Replace("'","''") + "'," + int_tabtypeid + "," + int_cust + ",'"+obj_db.tenantid+"',"+int_accesstype+",'"+str_applversionid.Replace("'","''")+"'");
                    if (error != 0)
                    {
                        return error;
                    }
                    // raisevent serializes obj_dataset, so edit needs a prior load. The event
                    // model shows the row as it was before this edit.
                    error = raisevent("00E0011");
                    if (error != 0)
                    {
                        return error;
                    }
                }
                else
                {
                    error = 1;
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Portal.tab.edit", str_sql);
                error = -1;
            }
            return error;
        }


        /// <summary>
        /// To Delete a portal tab
        /// </summary>
        /// <returns>int errorcode</returns>
        public int delete()
        {
            int error = -1;
            try
            {
                // Removes the tab record from configdb first and then its user rows from datadb.
                // Both procedures use the loaded id, and an empty id is sent when nothing is
                // loaded.
                error = (int)obj_db.ExecuteProcedure(obj_db.configdb + "portal_deletetab", "'" + (id ?? "").Replace("'", "''") + "'");
                if (error != 0)
                {
                    return error;
                }
                error = (int)obj_db.ExecuteProcedure(obj_db.datadb + "portal_deletetabusers", "'" + (id ?? "").Replace("'", "''") + "'");
                if (error != 0)
                {
                    return error;
                }
                // With no row loaded, raisevent throws. The catch then returns -1 after both
                // deletes have already run.
                error = raisevent("00E0012");
                if (error != 0)
                {
                    return error;
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Portal.tab.delete", "");
                error = -1;
            }
            return error;
        }

        public int updatetaborder(string str_tabid, int int_taborderid)
        {
            int error = -1;
            try
            {
                // Takes the id directly, so it needs no load. No event is raised.
                error = (int)obj_db.ExecuteProcedure(obj_db.configdb + "portal_admin_ordertab", "'" + (str_tabid ?? "").Replace("'", "''") + "'," + int_taborderid);
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Portal.tab.updatetaborder", "");
                error = -1;
            }
            return error;
        }

        //------------------------------------------------------------------------
        // Function Name	: getaccessxml
        // Parameters		: int errorcode,  string saccessxml (output parameter-to get the access xml)
        // Purpose			: To get the security settings that are assigned for the tab
        //------------------------------------------------------------------------
        public int getaccessxml(out string str_securityxml)
        {
            // Returns the same security XML as getuserxml, but passes an empty isdefault column
            // name and adds no Security wrapper.
            str_securityxml = string.Empty;
            int error = -1;

            try
            {
                //call the function "getsetsecurityxml" defined in class usermodules
                usermodules obj_usermodules = new usermodules();
                obj_usermodules.db = this.obj_db;
                obj_usermodules.loggedinuser = this.obj_user;

                error = obj_usermodules.getsetsecurityxml(obj_db.configdb, "portal_tabs", "portal_tab_users","", obj_db.datadb, "tab_user_group_id", "tab_user_type", "tab_id", this.id, "", out str_securityxml);
                obj_usermodules.Dispose();

            }
            catch (Exception e)
            {
                // The exception is logged. If it happened before the helper returned, error is
                // still -1.
                this.obj_db.logerror(e, "Fendetec.Portal.tab.getsecurityxml", "");
            }
            return error;
        }

        //------------------------------------------------------------------------
        // Function Name	: addeveryone
        // Parameters		: int errorcode
        // Purpose			: To add everyone to the tab rights
        //------------------------------------------------------------------------
        public int addeveryone()
        {
            // Grants this tab to the global group loaded through loadglobal, stored as a 'g' row
            // for the current tenant. The existence check makes repeated calls add at most one
            // such row. When the row already exists, the method returns the count query's code,
            // normally 0. No event is raised.
            int error = -1;
            string insertstatement = "";
            string str_temp = "";
            string str_widgetinstanceid = "";
            try
            {
                //Get the everyonegrouip id

                Fendetec.Security.group obj_group = new Fendetec.Security.group();
                obj_group.db = obj_db;
                obj_group.loadglobal();
                // Despite the variable name, this holds the global group's id, which is used as
                // tab_user_group_id.
                str_widgetinstanceid = obj_group.groupid;
                obj_group.Dispose();  
                // The unique number becomes tab_instance_id, as in addrights.
                str_temp = glbfunctions.getuniquenumber(obj_user.user_kid);
                string str_tabvalue = "";
                insertstatement = "select count(*) from  " + this.obj_db.datadb + "portal_tab_users portal_tab_users " + obj_db.nolock + " where tab_id='" + this.id.Replace("'", "''") + "' and tab_user_group_id='" + str_widgetinstanceid.Replace("'", "''") + "' and tab_user_type='g'  and tenant_id='"+this.obj_db.tenantid+"'";

                error = (int)obj_db.GetSingleValue(insertstatement, 0, out str_tabvalue);
                if (error != 0)
                {
                    return error;
                }
                else
                {
                    if (Convert.ToInt32(str_tabvalue) == 0)
                    {
                        //Now add everyone
                        insertstatement = "Insert into " + this.obj_db.datadb + "portal_tab_users (tab_id,tab_user_group_id,tab_user_type,tab_user_isdefault,tab_instance_id,tenant_id) values('" + this.id.Replace("'", "''") + "','" + str_widgetinstanceid.Replace("'", "''") + "','g',0,'" + str_temp + "','"+this.obj_db.tenantid+"')";
                        error = this.obj_db.Execute(insertstatement);
                    }
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Portal.tab.addeveryone", insertstatement);
            }
            return error;
        }
        /// <summary>
        /// to raise events
        /// </summary>
        public int raisevent(string str_actionid)
        {
            // Serializes the loaded row and records it as an event for this tab. The message is
            // Event/source containing the id, the object type, the action id, and the row XML as
            // model. With no row loaded, the row access throws. That exception is not caught here,
            // so each caller's catch logs it and returns -1.
            int error = -1;
            //Fetch XML from the db
            string str_xml;
            bool bool_audit = false;
            xform.converttoxform(obj_dataset.Tables[0].Rows[0], "tab", out str_xml);
            string str_eventmessage = "<Event><source><objectid>" + this.id + "</objectid><objecttype>0001</objecttype><actionid>" + str_actionid + "</actionid><model>" + str_xml + "</model></source></Event>";
            eventms obj_recordeventlist = null;
            eventms obj_raisevent = new eventms();
            obj_raisevent.db = obj_db;
            obj_raisevent.loggedinuser = this.obj_user;
            // Any non-zero result from addevent is reported as the single code 221071, and the
            // original code is dropped.
            error = obj_raisevent.addevent("0", this.id, "0001", str_actionid, 3, "", str_eventmessage, out obj_recordeventlist, out bool_audit);
            if (error != 0)
            {
                error = 221071;
                return error;
            }
            if (obj_recordeventlist != null)
            {
                // Disposes the event list produced by addevent. This method does not read anything
                // from it.
                obj_recordeventlist.Dispose();
            }
            obj_recordeventlist = null;
            obj_raisevent.Dispose();
            obj_raisevent = null;
            return error;
        }

        #region "Dispose Methods and Destructor"
        /// <summary>
        /// Dispose the unmanged memory pointed by this class
        /// </summary>
        /// <param name="disposedStatus"></param>
        protected virtual void Dispose(bool disposedStatus)
        {
            // Only a call with true releases the DataSet, clears db and user, and marks the object
            // disposed. The finalizer's false call does nothing. Later calls are ignored once
            // IsDisposed is set.
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Dispose the unmanged memory pointed by this class
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize runs after a full dispose, so the finalizer does not run for this
            // object.
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Destructor
        /// Calls the Dispose Method with false Status
        /// </summary>
        ~tab()
        {
            // Passes false, which the Dispose overload ignores, so finalization frees no
            // resources.
            Dispose(false);
        }
        #endregion

    }
}
