/*
 * Each location object holds one row of the portal_location table for the tenant named by
 * db.tenantid, and locationlist holds many of them. A location fills a private one-row DataSet
 * through load, loadbyname or datarow, and its string properties read that row by column position.
 * add, edit and delete build SQL text with single quotes doubled, return 0 on success or a nonzero
 * code, and after a successful change call raisevent to post an event carrying the row. export
 * writes the row as Object/Location XML, and import reads that XML back through delete and add. db
 * must be set before any query, loggedinuser before add or raisevent, and a row must be loaded
 * before edit, delete, export or raisevent.
 */
using System;
using System.Data;
using System.Collections;
using Fendetec.Util;

namespace Fendetec.Portal
{
    /// <summary>
    /// Holds one location row. Most public methods return an int code where 0 means success. When
    /// an exception is thrown, the method logs it through db.logerror and returns -1.
    /// </summary>
    public class location : IDisposable
    {
        /// <summary>
        /// Supplies datadb, defaultdb, nolock, rowlock and tenantid for the SQL text, and runs the
        /// queries. Almost every method uses it without a null check, so it must be set first.
        /// </summary>
        private karomidb obj_db;
        /// <summary>
        /// Used by add(out id) to make a new id, and handed to the event service in raisevent.
        /// </summary>
        private Fendetec.Security.user obj_loggedinuser;
        /// <summary>
        /// The loaded row. load, loadbyname and datarow replace it. Table 0, row 0 is what every
        /// property and raisevent read.
        /// </summary>
        private DataSet obj_dataset;


        public location()
            : base()
        {

        }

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

        public Fendetec.Security.user loggedinuser
        {
            get
            {
                return obj_loggedinuser;
            }
            set
            {
                obj_loggedinuser = value;
            }
        }

        /// <summary>
        /// Lets locationlist give each location its own copy of one row from a shared result,
        /// instead of running a query per location.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies only the schema, so the new table starts empty and ends up holding just
            // the imported row.
            obj_dataset = obj_parentdataset.Clone();
            // ImportRow copies the values, so later changes to the parent DataSet do not reach
            // this object.
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// False before any load, and false when the last load or loadbyname matched no row. Every
        /// property getter checks it before reading.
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

        /// <summary>
        /// Reads column 0 (location_id). The order of selectedcolumns fixes each position, so that
        /// list and these getters must change together. If no row is loaded, the getter returns
        /// null. A DBNull column value gives an empty string, because DBNull.ToString returns "".
        /// </summary>
        public string id
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Column 1 of selectedcolumns, location_name.
        /// </summary>
        public string locationname
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string address
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Column 3, location_phone. The insert statement in add lists columns in its own order,
        /// but these reads follow the select order.
        /// </summary>
        public string phone
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string fax
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string city
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][5].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string state
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][6].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string country
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][7].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string pincode
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][8].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Column 9, tenant_id as stored on the row.
        /// </summary>
        public string tenantid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][9].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
       
        /// <summary>
        /// Column 10, location_code, the last column in selectedcolumns.
        /// </summary>
        public string locationcode
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][10].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The select list shared by load, loadbyname and locationlist.getitems. Its leading space
        /// lets callers append it directly after "select".
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                return " location_id,location_name,location_address,location_phone,location_fax,location_city,location_state,location_country,location_pincode,tenant_id,location_code";

            }
        }

        /// <summary>
        /// Loads the row with the given id for the current tenant. A query that matches nothing
        /// leaves ifexists false, and the caller should check ifexists, not just the return code. A
        /// null id throws in Replace, and the method then logs and returns -1.
        /// </summary>
        public int load(string str_locationid)
        {
            string sqlcmd = "";
            int int_return = -1;
            try
            {
                // Quotes are doubled so the value stays inside its literal. For example, the id
                // a'b becomes 'a''b'.
                sqlcmd = "select " + selectedcolumns + " from " + obj_db.datadb + "portal_location portal_location" + obj_db.nolock + " where portal_location.location_id = '" + str_locationid.Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "' ";
                // GetDataSet's out argument replaces obj_dataset even when the query finds no row,
                // so the previous row is lost.
                int_return = obj_db.GetDataSet(sqlcmd, out obj_dataset);

            }
            catch (Exception obj_exp)
            {
                obj_db.logerror(obj_exp, "Fendetec.Portal.location.load", (sqlcmd));
            }
            return int_return;
        }

        /// <summary>
        /// Same as load but matches on location_name. If several rows share a name, the properties
        /// show only the first one returned.
        /// </summary>
        public int loadbyname(string str_locationname)
        {
            string sqlcmd = "";
            int int_return = -1;
            try
            {
                // The N prefix makes the literal a Unicode string, so non-ASCII names compare
                // correctly.
                sqlcmd = "select " + selectedcolumns + " from " + obj_db.datadb + "portal_location portal_location" + obj_db.nolock + " where portal_location.location_name = N'" + str_locationname.Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "' ";
                int_return = obj_db.GetDataSet(sqlcmd, out obj_dataset);

            }
            catch (Exception obj_exp)
            {
                obj_db.logerror(obj_exp, "Fendetec.Portal.location.loadbyname", (sqlcmd));
            }
            return int_return;
        }

        /// <summary>
        /// Returns country_id and country_name in its own DataSet. It reads defaultdb rather than
        /// datadb, has no tenant filter, and leaves the loaded row untouched.
        /// </summary>
        public int getcountrylist(out System.Data.DataSet obj_ds)
        {
            obj_ds = null;
            string sqlcmd = "";
            int int_return = -1;
            try
            {
                sqlcmd = "select country_id,country_name from " + obj_db.defaultdb + "portal_country portal_country" + obj_db.nolock;
                int_return = obj_db.GetDataSet(sqlcmd, out obj_ds);

            }
            catch (Exception obj_exp)
            {
                obj_db.logerror(obj_exp, "Fendetec.Tenant.location.getcountrylist", (sqlcmd));
            }
            return int_return;
        }

        /// <summary>
        /// Makes a new id from the logged-in user's user_kid, then runs the other add overload. The
        /// id is assigned before that call, so the caller receives it even when the inner add
        /// returns a nonzero code. If id creation throws, str_locationid stays "" and -1 is
        /// returned.
        /// </summary>
        public int add(string str_locationname, string str_locaddress, string str_city, string str_state, string str_country, string str_pincode, string str_phone, string str_fax, string str_locationcode, out string str_locationid)
        {
            int retval = -1;
            str_locationid = "";
            try
            {
                // Throws if loggedinuser is not set. The catch below then logs the error and
                // returns -1.
                str_locationid = glbfunctions.getuniquenumber(obj_loggedinuser.user_kid);
                retval = add(str_locationname, str_locaddress,  str_city, str_state, str_country, str_pincode, str_phone, str_fax, str_locationcode, str_locationid);
            }
            catch (Exception obj_err)
            {
                obj_db.logerror(obj_err, "Fendetec.Portal.location.add", "");
                retval = -1;
            }
            return retval;
        }
        /// <summary>
        /// Validates, checks for clashes, inserts, reloads and raises an event, in that order. Each
        /// step runs only after the previous one returned 0.
        /// </summary>
        public int add(string str_locationname, string str_locaddress, string str_city, string str_state, string str_country, string str_pincode, string str_phone,string str_fax,string str_locationcode, string str_locationid)
        {
            int retval = -1;
            string str_sqlcmd = "";
            string str_count = "";
            int int_count = 0;
           
            try
            {
                // The checks run in a fixed order and the first failure decides the code. For
                // example, a valid name and address with an invalid city returns 2005, and the
                // state, country, pincode, phone and fax checks are never reached.
                // str_locationcode is not validated.
                if (glbfunctions.ValidateParameter(str_locationname, true, true, true, 100) == false)
                {
                    return (2003);
                }
                if (glbfunctions.ValidateParameter(str_locaddress, false, false, false, 400) == false)
                {
                    return (2004);
                }
                if (glbfunctions.ValidateParameter(str_city, false, false, true, 50) == false)
                {
                    return (2005);
                }
                if (glbfunctions.ValidateParameter(str_state, false, false, true, 50) == false)
                {
                    return (2006);
                }
                if (glbfunctions.ValidateParameter(str_country, false, false, true, 2) == false)
                {
                    return (2007);
                }
                if (glbfunctions.ValidateParameter(str_pincode, false, false, true, 7) == false)
                {
                    return (2008);
                }
                if (glbfunctions.ValidateParameter(str_phone, false, false, true, 15) == false)
                {
                    return (2009);
                }
                if (glbfunctions.ValidateParameter(str_fax, false, false, true, 15) == false)
                {
                    return (2010);
                }
                // Counts tenant rows that already use either this name or this id. Either match
                // blocks the insert, so an import cannot re-add an id that still exists.
                str_sqlcmd = "select count(*) from " + obj_db.datadb + "portal_location " + obj_db.nolock + " where (location_name = N'" + str_locationname.Replace("'", "''") + "' or location_id = N'" + str_locationid.Replace("'","''") + "') and tenant_id='" + obj_db.tenantid + "' ";
                retval = obj_db.GetSingleValue(str_sqlcmd, 0, out str_count);
                if (retval != 0)
                {
                    return retval;
                }
                // If the count does not parse as an integer, this test is false and the insert
                // still goes ahead.
                if (Int32.TryParse(str_count, out int_count) && int_count > 0)
                {
                    return (2001);
                }


                // The insert names its columns explicitly, so its value order (phone and fax after
                // pincode) does not need to match selectedcolumns. Country, id and tenant_id are
                // written without the N prefix.
                str_sqlcmd = "insert into  " + obj_db.datadb + "portal_location " + obj_db.rowlock + "(location_id,location_name,location_address,location_city,location_state,location_country,location_pincode,location_phone,location_fax,tenant_id,location_code) values('" + str_locationid.Replace("'", "''") + "',N'" + str_locationname.Replace("'", "''") + "',N'" + str_locaddress.Replace("'", "''") + "',N'" + str_city.Replace("'", "''") + "',N'" + str_state.Replace("'", "''") + "','" + str_country.Replace("'", "''") + "',N'" + str_pincode.Replace("'", "''") + "',N'" + str_phone.Replace("'", "''") + "',N'" + str_fax.Replace("'", "''") + "','" + obj_db.tenantid + "',N'" + str_locationcode.Replace("'","''") + "')";

                retval = obj_db.Execute(str_sqlcmd);
                if (retval == 0)
                {
                    // Reloading puts the new row into obj_dataset. raisevent reads Rows[0], and
                    // the properties (such as id) must show the new location.
                    retval = load(str_locationid);
                    if (retval != 0)
                    {
                        return (retval);
                    }
                    // The event result becomes add's return value, so a failure to post the event
                    // makes a completed insert report nonzero.
                    retval = raisevent("00E0019");
                }
            }
            catch (Exception obj_err)
            {
                obj_db.logerror(obj_err, "Fendetec.Portal.location.add", (str_sqlcmd));
                retval = -1;
            }
            return retval;
        }

        /// <summary>
        /// Updates the currently loaded row, identified by the id property, so load or loadbyname
        /// must run first. The row's id is never changed.
        /// </summary>
        public int edit(string str_locationname, string str_locaddress, string str_city, string str_state, string str_country, string str_pincode, string str_phone,string str_fax,string str_locationcode)
        {
            int retval = -1;
            string str_sqlcmd = "";
            string str_count = "";
            int int_count = 0;
            try
            {
                if (glbfunctions.ValidateParameter(str_locationname, true, true, true, 100) == false)
                {
                    return (2003);
                }
                if (glbfunctions.ValidateParameter(str_locaddress, false, false, false, 400) == false)
                {
                    return (2004);
                }
                if (glbfunctions.ValidateParameter(str_city, false, false, true, 50) == false)
                {
                    return (2005);
                }
                if (glbfunctions.ValidateParameter(str_state, false, false, true, 50) == false)
                {
                    return (2006);
                }
                if (glbfunctions.ValidateParameter(str_country, false, false, true, 2) == false)
                {
                    return (2007);
                }
                if (glbfunctions.ValidateParameter(str_pincode, false, false, true, 7) == false)
                {
                    return (2008);
                }
                if (glbfunctions.ValidateParameter(str_phone, false, false, true, 15) == false)
                {
                    return (2009);
                }
                if (glbfunctions.ValidateParameter(str_fax, false, false, true, 15) == false)
                {
                    return (2010);
                }
                // Excludes the row itself, so keeping the current name passes. Only another
                // location in the same tenant with this name blocks the update.
                str_sqlcmd = "select count(*) from " + obj_db.datadb + "portal_location " + obj_db.nolock + " where location_id <>'" + id + "' and  location_name = N'" + str_locationname.Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "' ";
                retval = obj_db.GetSingleValue(str_sqlcmd, 0, out str_count);
                if (retval != 0)
                {
                    return retval;
                }
                // A count that does not parse as an integer gives -1 without updating. A count
                // above zero gives 2001.
                if (Int32.TryParse(str_count, out int_count))
                {
                    if (int_count == 0)
                    {
                        // obj_dataset is not reloaded after this update. The properties, and the
                        // model that raisevent builds, still show the values from before the edit
                        // until load runs again.
                        str_sqlcmd = "Update " + obj_db.datadb + "portal_location " + obj_db.rowlock + " Set location_name = N'" + str_locationname.Replace("'", "''") + "',location_address =N'" + str_locaddress.Replace("'", "''") + "',location_phone = N'" + str_phone.Replace("'", "''") + "', location_fax = N'" + str_fax.Replace("'", "''") + "', location_city = N'" + str_city.Replace("'", "''") + "', location_state = N'" + str_state.Replace("'", "''") + "',location_country = N'" + str_country.Replace("'", "''") + "', location_pincode = N'" + str_pincode.Replace("'", "''") + "',location_code = N'" + str_locationcode.Replace("'", "''") + "' Where location_id = '" + id + "' and tenant_id='" + obj_db.tenantid + "' " ;

                        retval = obj_db.Execute(str_sqlcmd);
                        if (retval == 0)
                        {
                            retval = raisevent("00E0020");
                        }
                    }
                    else
                    {
                        retval = 2001;
                    }
                }
                else
                {
                    retval = -1;
                }
            }
            catch (Exception obj_err)
            {
                obj_db.logerror(obj_err, "Fendetec.Portal.location.edit", (str_sqlcmd));
                retval = -1;
            }
            return retval;
        }

        /// <summary>
        /// This function to delete
        /// </summary>
        /// <returns>An integer</returns>
        public int delete()
        {
            string str_sqlcmd = "";
            string str_count = "";
            int retval = -1;
            try
            {
                str_sqlcmd = "select count(*) from " + obj_db.datadb + "portal_location " + obj_db.nolock + " where  location_id <> '" + id + "' and tenant_id='" + obj_db.tenantid + "' ";
                retval = obj_db.GetSingleValue(str_sqlcmd, 0, out str_count);
                // A nonzero result from the count query is returned as is, and nothing is deleted.
                if (retval != 0)
                {
                    return retval;
                }
                // With no loaded row there is no id to delete by, so 2002 is returned.
                if (ifexists)
                {
                    str_sqlcmd = "Delete from " + obj_db.datadb + "portal_location " + obj_db.rowlock + " where location_id='" + id + "' and tenant_id='" + obj_db.tenantid + "' ";
                    retval = obj_db.Execute(str_sqlcmd);
                    if (retval == 0)
                    {
                        // The in-memory row survives the database delete, so raisevent can still
                        // build the event from it.
                        retval = raisevent("00E0021");
                    }
                }
                else
                {
                    retval = 2002;
                }
            }
            catch (Exception obj_err)
            {
                obj_db.logerror(obj_err, "Fendetec.Tenant.location.delete", (str_sqlcmd));
                retval = -1;
            }
            return retval;
        }

        /// <summary>
        /// Removes this location's rows from portal_userlocation, then calls delete. The two
        /// statements run separately, so if delete then fails, the user-location rows are already
        /// gone.
        /// </summary>
        public int deletelocationusers()
        {
            string str_sqlcmd = "";
            int retval = -1;
            try
            {
                if (ifexists)
                {
                    str_sqlcmd = "Delete from " + obj_db.datadb + "portal_userlocation " + obj_db.rowlock + " where location_id='" + id + "' and tenant_id='" + obj_db.tenantid + "' ";

                    retval = obj_db.Execute(str_sqlcmd);
                    if (retval == 0)
                    {
                        // delete repeats the ifexists check and raises the delete event. Its code
                        // becomes this method's result.
                        retval = delete();
                    }
                }
                else
                {
                    retval = 2002;
                }
            }
            catch (Exception obj_err)
            {
                obj_db.logerror(obj_err, "Fendetec.Tenant.location.deletelocationusers", (str_sqlcmd));
                retval = -1;
            }
            return retval;
        }

        /// <summary>
        /// Writes the exported XML to a file named after the id in the given folder. It returns 0
        /// in every case, so failures show up only in the error log.
        /// </summary>
        public int export(string str_path)
        {
            string str_xml = "";
            string str_filename = "";
           
            try
            {
                this.export(out str_xml);
                // Example: a path of C:\out and an id of 42 give C:\out\42.xml. No separator check
                // is made, so a path that already ends in a backslash gets a second one.
                str_filename = str_path + "\\" + this.id + ".xml";
                // The XML is written even if the export event failed, because export(out) fills
                // str_xml before it raises the event.
                this.addfile(str_filename, str_xml);
            }
            catch (Exception obj_err)
            {
                obj_db.logerror(obj_err, "Fendetec.Portal.location.export(path)", "");
            }
            return 0;
        }

        /// <summary>
        /// Wraps the location attributes in an Object element that carries the id and the object
        /// type 0007, the same type string that raisevent sends. A loaded row is required, since
        /// raisevent reads it.
        /// </summary>
        public int export(out string str_xml)
        {
            str_xml = "";
            int retval = -1;
            string str_locationxml = "";
            try
            {
                // The id is stored here rather than on Location, and import reads it back from
                // //Object.
                str_xml = "<Object id=\"" + glbfunctions.encodexml(id) + "\" type=\"" + glbfunctions.encodexml("0007") + "\">";
                getlocationxml(out str_locationxml);
                str_xml = str_xml + str_locationxml;
                str_xml = str_xml + "</Object>";
                retval = 0;
                // retval was just set to 0, but the event result replaces it. The XML in str_xml
                // is already complete whatever the event returns.
                retval = raisevent("00E0025");
                if (retval != 0)
                {
                    return retval;
                }
            }
            catch (Exception obj_err)
            {
                obj_db.logerror(obj_err, "Fendetec.Portal.location.export(xml)", "");
                retval = -1;
            }
            return retval;
        }

        /// <summary>
        /// Builds one Location element with an encoded attribute for each column except id and
        /// tenant_id. These attribute names are the ones getlocationdetails reads back. It always
        /// returns 0.
        /// </summary>
        private int getlocationxml(out string str_locationxml)
        {
            str_locationxml = "";
            int retval = 0;
            
            str_locationxml = str_locationxml + "<Location locationname=\"" + glbfunctions.encodexml(locationname) + "\" address=\"" + glbfunctions.encodexml(address) + "\"  phone=\"" + glbfunctions.encodexml(phone) + "\" fax=\"" + glbfunctions.encodexml(fax) + "\" city=\"" + glbfunctions.encodexml(city) + "\" state=\"" + glbfunctions.encodexml(state) + "\" country=\"" + glbfunctions.encodexml(country) + "\" pincode=\"" + glbfunctions.encodexml(pincode) + "\" locationcode=\"" + glbfunctions.encodexml(locationcode) + "\">";
           
            str_locationxml = str_locationxml + "</Location>";


            return retval;
        }

        /// <summary>
        /// Writes str_xml to a new file. Null or empty XML writes nothing and still returns 0.
        /// </summary>
        private int addfile(string str_filename, string str_xml)
        {
            int retval = 0;
            System.IO.FileStream objFilestrm = null;
            System.IO.StreamWriter objWriter = null;

            try
            {
                if (str_xml != null && str_xml != "")
                {
                    if (System.IO.File.Exists(str_filename))
                    {
                        // The existing file is removed first, because FileMode.CreateNew throws if
                        // the file is already there.
                        System.IO.File.Delete(str_filename);
                    }
                    objFilestrm = new System.IO.FileStream(str_filename, System.IO.FileMode.CreateNew, System.IO.FileAccess.Write);
                    objWriter = new System.IO.StreamWriter(objFilestrm);
                    // The file was just created, so the end is position 0 and the write starts at
                    // the beginning.
                    objWriter.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                    objWriter.Write(str_xml);
                    objWriter.Flush();
                    objWriter.Close();
                    objWriter.Dispose();
                    objFilestrm.Close();
                    objFilestrm.Dispose();
                }
            }
            catch (Exception obj_err)
            {
                obj_db.logerror(obj_err, "Fendetec.Portal.location.addfile", "");
                retval = -1;
            }
            return retval;
        }

        /// <summary>
        /// Replaces or creates a location from XML made by export. If the id exists, the old row is
        /// deleted and added again with the same id. Otherwise the location is simply added, and
        /// add's own check returns 2001 if the name clashes.
        /// </summary>
        public int import(string str_xml)
        {
            int retval = -1;
            try
            {
                string str_locationid = "";
                System.Xml.XmlDocument objXmldoc = new System.Xml.XmlDocument();
                // A null resolver stops LoadXml from fetching external DTDs or entities referenced
                // by the document.
                objXmldoc.XmlResolver = null;
                objXmldoc.LoadXml(str_xml);
                System.Xml.XmlNode objNode = objXmldoc.SelectSingleNode("//Object");
                xmlutil.getattribute(null, objNode, "id", out str_locationid);
                // Loading by the XML id decides whether the location already exists for this
                // tenant.
                retval = this.load(str_locationid);
                if (retval != 0)
                {
                    return retval;
                }
                if (this.ifexists)
                {
                    // The name from the xml is checked before the existing location is removed.
                    string str_newname = "";
                    DataSet obj_names = null;
                    xmlutil.getattribute(null, objXmldoc.SelectSingleNode("//Object/Location"), "locationname", out str_newname);
                    if (glbfunctions.ValidateParameter(str_newname, true, true, true, 100) == false)
                    {
                        return (csconstants.CS_LOCNAMEINVALID);
                    }
                    // Uses ? placeholders through dbparameters rather than joined text. It counts
                    // rows with the new name under any other id. For example, importing id L1 with
                    // the name South fails if L2 is already named South, but not if L1 itself is.
                    dbparameters.getdataset(obj_db, "select count(*) from " + obj_db.datadb + "portal_location " + obj_db.nolock + " where location_name=? and location_id<>? and tenant_id=?", out obj_names, str_newname, str_locationid, obj_db.tenantid);
                    int int_count = Convert.ToInt32(obj_names.Tables[0].Rows[0][0]);
                    obj_names.Dispose();
                    if (int_count > 0)
                    {
                        return (csconstants.CS_LOCNAMEEXIST);
                    }
                    // delete raises its own event, and the following add raises another, so a
                    // replacing import posts two events.
                    retval = this.delete();
                    if (retval != 0)
                    {
                        return retval;
                    }
                }
                // Passes the id from the XML, so the recreated row keeps its original id.
                retval = this.addlocation(objXmldoc, str_locationid);
                objXmldoc = null;
                objNode = null;
            }
            catch (Exception obj_err)
            {
                obj_db.logerror(obj_err, "Fendetec.Portal.location.import(xml)", "");
                retval = -1;
            }
            return retval;
        }

        /// <summary>
        /// Passes the document and id to getlocationdetails, and returns its code unchanged.
        /// </summary>
        private int addlocation(System.Xml.XmlDocument obj_xmldoc, string str_locationid)
        {
            int retval = -1;
            try
            {
                retval = getlocationdetails(obj_xmldoc, str_locationid);
                if (retval != 0)
                {
                    return retval;
                }
            }
            catch (Exception obj_err)
            {
                obj_db.logerror(obj_err, "Fendetec.Portal.location.addlocation", "");
                retval = -1;
            }
            return retval;
        }

        /// <summary>
        /// Reads the Location attributes and adds them under the given id, so every validation and
        /// clash rule in add applies. It then loads the row again, and that load's code is the
        /// final result.
        /// </summary>
        private int getlocationdetails(System.Xml.XmlDocument obj_xmldoc, string str_locationid)
        {
            int retval = -1;
            string str_locationname = "", str_address = "", str_city = "", str_state = "", str_country = "", str_pincode = "", str_phone = "", str_fax = "", str_locationcode = "";
            try
            {
                // The path matches the element written by getlocationxml. If it is missing, the
                // getattribute calls receive a null node.
                System.Xml.XmlNode objNode = obj_xmldoc.SelectSingleNode("//Object/Location");
                xmlutil.getattribute(null, objNode, "locationname", out str_locationname);
                xmlutil.getattribute(null, objNode, "address", out str_address);
                xmlutil.getattribute(null, objNode, "phone", out str_phone);
                xmlutil.getattribute(null, objNode, "fax", out str_fax);
                xmlutil.getattribute(null, objNode, "city", out str_city);
                xmlutil.getattribute(null, objNode, "state", out str_state);
                xmlutil.getattribute(null, objNode, "country", out str_country);
                xmlutil.getattribute(null, objNode, "pincode", out str_pincode);
                xmlutil.getattribute(null, objNode, "locationcode", out str_locationcode);
                objNode = null;
                // add already loads the new row and raises the add event before it returns.
                retval = this.add(str_locationname, str_address, str_city, str_state, str_country, str_pincode, str_phone, str_fax,str_locationcode, str_locationid);
                if (retval != 0)
                {
                    return retval;
                }
                retval = load(str_locationid);
            }
            catch (Exception obj_err)
            {
                obj_db.logerror(obj_err, "Fendetec.Portal.location.getlocationdetails", "");
                retval = -1;
            }
            return retval;
        }

        /// <summary>
        /// Builds an event from the loaded row and hands it to the event service. There is no try
        /// block, so a missing row (Rows[0] with no row) throws into the caller's catch.
        /// </summary>
        public int raisevent(string str_actionid)
        {
            int retval = -1;
            string str_xform = "";
            bool bool_export = false;
            // The event model comes from obj_dataset, so it shows the row as last loaded, not
            // necessarily as stored now.
            xform.converttoxform(this.obj_dataset.Tables[0].Rows[0], "location", out str_xform);
            // id, the action id and the model text are joined into the XML as they are, without
            // encodexml.
            string str_eventdata = "<Event><source><objectid>" + id + "</objectid><objecttype>0007</objecttype><actionid>" + str_actionid + "</actionid><model>" + str_xform + "</model></source></Event>";
            Fendetec.Messaging.eventms objProcessor = null;
            Fendetec.Messaging.eventms obj_eventms = new Fendetec.Messaging.eventms();
            obj_eventms.db = this.obj_db;
            obj_eventms.loggedinuser = this.obj_loggedinuser;
            // The type string 0007 matches the type written by export.
            retval = obj_eventms.addevent("0", this.id, "0007", str_actionid, 3, "", str_eventdata, out objProcessor, out bool_export);
            if (retval != 0)
            {
                // Any nonzero result from addevent becomes 221071, so the caller never sees the
                // original code.
                retval = 221071;
                return retval; 
            }
            if (objProcessor != null)
            {
                objProcessor.Dispose();
            }
            objProcessor = null;
            obj_eventms.Dispose();
            obj_eventms = null;
            return retval;
        }

        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose()
        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        /* This finalize method will run only if the
            Dispose method does not get called.
            By default, methods are NotOverridable.
            This prevents a derived class from overriding ~Base(). */

        ~location()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal for readability and maintainability.
            Dispose(false);
        }

        //Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the 
        // runtime from inside the finalizer and you should not reference  
        // other objects. Only unmanaged resources can be disposed.

        // This bool will be true if the class has been disposed.
        private bool IsDisposed = false;
        /// <summary>
        /// Drops only the db and user references. The finalizer path (false) does nothing, and
        /// IsDisposed is set only on the true path.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            // Process only if mananged and unmanaged resources have 
            // not been disposed. 
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_loggedinuser = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }

        // End Dispose
    }

    /// <summary>
    /// A typed collection of location objects, filled from one tenant-scoped query. Each item gets
    /// its own one-row copy of its row.
    /// </summary>
    public class locationlist : CollectionBase, IDisposable
    {
        /// <summary>
        /// Handed to each location that getitems creates. It must be set before getitems runs.
        /// </summary>
        private karomidb obj_db;
        private Fendetec.Security.user obj_user;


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

        /// <summary>
        /// Returns the index of the new item. The same object can be added more than once.
        /// </summary>
        public int Add(location item)
        {
            return List.Add(item);
        }
        
        public void Remove(location item)
        {
            List.Remove(item);
        }

        public bool Contains(location item)
        {
            return List.Contains(item);
        }

        public int IndexOf(location item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(location[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// The setter stores any location at the index. A null value passes the cast.
        /// </summary>
        public location this[int index]
        {
            get { return (location)List[index]; }
            set { List[index] = (location)value; }
        }

        /// <summary>
        /// Returns the live inner list, so later Add or Remove calls show up through this view.
        /// </summary>
        public ICollection items
        {
            get
            {
                return List;
            }
        }


        public locationlist()
            : base()
        {

        }

        /// <summary>
        /// Appends one location per matching row. Existing items are not cleared, so a second call
        /// adds them again. If the query returns nonzero, nothing is added.
        /// </summary>
        public int getitems(string str_search)
        {
            int retval = -1;
            DataSet objds = null;
            DataRow objRow;
            location objlocation;
            try
            {
                retval = getitems(str_search, out objds);
                if (retval != 0)
                {
                    return retval;
                }
                if (objds != null)
                {
                    if (objds.Tables[0].Rows.Count > 0)
                    {
                        for (int int_count = 0; int_count < objds.Tables[0].Rows.Count; int_count++)
                        {
                            objRow = objds.Tables[0].Rows[int_count];
                            // Each item shares this list's db and user, so the items can run add,
                            // edit or delete without further setup.
                            objlocation = new location();
                            objlocation.db = obj_db;
                            objlocation.loggedinuser = obj_user;
                            // datarow copies the row into the item's own DataSet, which lets the
                            // shared result be disposed below.
                            objlocation.datarow(ref objds, ref objRow);
                            this.Add(objlocation);
                            objlocation = null;
                            objRow = null;
                        }
                    }
                    objds.Dispose();
                }
                // Setting the reference to null keeps the finally block from disposing the same
                // DataSet a second time.
                objds = null;
            }
            catch (Exception obj_err)
            {
                obj_db.logerror(obj_err, "Fendetec.Portal.locationlist.getitems", "");
            }
            finally
            {
                // Disposes the DataSet only when an exception stopped the try block before the
                // dispose there.
                if (objds != null)
                {
                    objds.Dispose();
                }
                objds = null;
            }
            return retval;
            
        }
        

        /// <summary>
        /// Returns every tenant location ordered by name. An empty search adds no filter. A null
        /// search throws in Replace and returns -1 after logging.
        /// </summary>
        public int getitems(string str_search, out System.Data.DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_sqlcmd = "";
            int retval = -1;
            try
            {
                // The temporary location supplies selectedcolumns, so the column order here
                // matches what datarow and the getters expect.
                location objlocation = new location();
                objlocation.db = obj_db;
                str_sqlcmd = "select " + objlocation.selectedcolumns + " from " + obj_db.datadb + "portal_location portal_location  " + obj_db.nolock + " where tenant_id='" + obj_db.tenantid + "' ";
                objlocation.Dispose();
                objlocation = null;

                if (str_search != "")
                {
                    // Matches the text anywhere in the name. For example, "ab" adds: and
                    // portal_location.location_name like '%ab%'. The literal has no N prefix,
                    // unlike the name checks in location.
                    str_sqlcmd = str_sqlcmd + " and portal_location.location_name like '%" + str_search.Replace("'", "''") + "%'";
                }
                str_sqlcmd = str_sqlcmd + " order by portal_location.location_name asc  ";

                retval = obj_db.GetDataSet(str_sqlcmd, out obj_dataset);

            }
            catch (Exception obj_err)
            {
                obj_db.logerror(obj_err, "Fendetec.Portal.locationlist.getitems", (str_sqlcmd));
            }
            return retval;
        }



        /// <summary>
        /// Empties the list from the last index down. The location objects are only removed, not
        /// disposed.
        /// </summary>
        private void disposechilds()
        {
            if (List.Count > 0)
            {
                for (int int_count = List.Count - 1; int_count >= 0; int_count--)
                {
                    List.Remove(List[int_count]);
                }
            }
        }

        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose()
        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        /* This finalize method will run only if the
            Dispose method does not get called.
            By default, methods are NotOverridable.
            This prevents a derived class from overriding ~Base(). */

        ~locationlist()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal for readability and maintainability.
            Dispose(false);
        }

        //Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the 
        // runtime from inside the finalizer and you should not reference  
        // other objects. Only unmanaged resources can be disposed.

        // This bool will be true if the class has been disposed.
        private bool IsDisposed = false;
        protected virtual void Dispose(bool disposedStatus)
        {
            // Process only if mananged and unmanaged resources have 
            // not been disposed. 
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    // Runs only on the disposing path, so the finalizer never touches the list.
                    disposechilds();
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }

        // End Dispose
    }
}
