/*
 * Stands for one message rule destination and runs SQL against the rule destination table and its
 * parameter and data map tables. A destination is filled by load or loadbyname, which run the
 * master-to-destination join, or by datarow from a destinationlist. In every case the first row
 * follows the column order of selectedcolumns, and the id, name, xpath and other getters read it
 * by position. Edit, delete, resolve and the map and parameter methods key on id, so they need
 * that state first; those that check ifexists return 826 without it. No write refreshes the held
 * row, so the getters keep showing what was loaded.
 */
using System;
using System.Data;
using System.Data.OleDb;
using Fendetec.Util;
using Fendetec.Global;
using Fendetec.Security;


namespace Fendetec.Application
{
    //Class destination Start
    public class destination : IDisposable, IFendetecObject
    {
        
        private karomidb obj_db;
        private user obj_user;
        /// <summary>
        /// Holds the loaded row; load, loadbyname or datarow replaces it as a whole.
        /// </summary>
        private DataSet obj_dataset;

        private String str_objecttype;
        private String str_versionid;
        private String str_objectid;

        public destination()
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

        public String versionid
        {
            set
            {
                str_versionid = value;
            }
        }
        
        public String objecttype
        {
            set
            {
                str_objecttype = value;
            }
        }
        public String objectid
        {
            set
            {
                str_objectid = value;
            }
        }

        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Copies the parent's schema and only this row, so the destination stays readable
            // after the list disposes the parent dataset.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        /// <summary>
        /// This column order fixes the getter positions: 0 destination_id, 1 destination_name, 2
        /// xpath, 3 action_id, 4 dest_objectid, 5 event_type_id, 6 dest_objecttype. Reordering this
        /// list shifts every getter.
        /// </summary>
        public String selectedcolumns
        {
            get
            {
                return "portal_msg_rule_dest.destination_id,portal_msg_rule_dest.destination_name,portal_msg_rule_dest.xpath,portal_msg_rule_dest.action_id,portal_msg_rule_dest.dest_objectid,portal_msg_rule_dest.event_type_id,portal_msg_rule_dest.dest_objecttype";
            }
        }

        private static string sqlescape(string str_value)
        {
            return str_value == null ? null : str_value.Replace("'", "''");
        }

        /// <summary>
        /// Looks up one destination id through an inner join on event_type_id. A destination row
        /// whose event type has no master row is therefore not found, and ifexists stays false.
        /// </summary>
        public int load(String str_destid)
        {
            string str_sqlstmt = "";

            int int_errnum = -1;

            try
            {
                str_sqlstmt = "select " + selectedcolumns + " from " + obj_db.configdb + "portal_msg_rule_master portal_msg_rule_master " + obj_db.nolock;
                str_sqlstmt = str_sqlstmt + " inner join " + obj_db.configdb + "portal_msg_rule_dest portal_msg_rule_dest " + obj_db.nolock + " on ";
                str_sqlstmt = str_sqlstmt + " portal_msg_rule_dest.event_type_id = portal_msg_rule_master.event_type_id ";
                str_sqlstmt = str_sqlstmt + " where portal_msg_rule_dest.destination_id = '" + sqlescape(str_destid) + "'";
                int_errnum = obj_db.GetDataSet(str_sqlstmt, out obj_dataset);

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.destination.load", str_sqlstmt);
            }

            return int_errnum;


        }

        // appdev-02 #8

        public int loadbyname(String str_destname)
        {
            // Matches by destination_name. If several destinations share the name, the getters
            // read only the first row returned, and no ORDER BY fixes which row that is.
            string str_sqlstmt = "";

            int int_errnum = -1;

            try
            {
                str_sqlstmt = "select " + selectedcolumns + " from " + obj_db.configdb + "portal_msg_rule_master portal_msg_rule_master " + obj_db.nolock;
                str_sqlstmt = str_sqlstmt + " inner join " + obj_db.configdb + "portal_msg_rule_dest portal_msg_rule_dest " + obj_db.nolock + " on ";
                str_sqlstmt = str_sqlstmt + " portal_msg_rule_dest.event_type_id = portal_msg_rule_master.event_type_id ";
                str_sqlstmt = str_sqlstmt + " where portal_msg_rule_dest.destination_name = '" + sqlescape(str_destname) + "'";
                int_errnum = obj_db.GetDataSet(str_sqlstmt, out obj_dataset);

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.destination.loadbyname", str_sqlstmt);
            }

            return int_errnum;


        }

        // appdev-02 #8     
        public Boolean ifexists
        {
            // True only when a dataset is held and its first table has at least one row.
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                else
                    return false;
            }
        }
        /// <summary>
        /// Column 0, destination_id; every write and lookup below keys on this value.
        /// </summary>
        public String id
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                else
                    return null;
            }
        }


        public String xpath
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                else
                    return null;
            }
        }



        public String destinationname
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                else
                    return null;
            }
        }


        /// <summary>
        /// Reads the same column 1 as destinationname.
        /// </summary>
        public String name
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                else
                    return null;
            }

        }


        public String actionid
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                else
                    return null;
            }
        }

        public String destobjectid
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 5 holds event_type_id, which resolve passes on as the event.
        /// </summary>
        public String eventid
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][5].ToString();
                }
                else
                    return null;
            }
        }

        public String destobjecttype
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][6].ToString();
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Checks run in this order: loaded state (826), name (815), object id (811), action id
        /// (812); the object type has no check. The update targets the loaded id and leaves the
        /// held row unchanged, so the getters return the old values until the next load.
        /// </summary>
        public int edit(String str_destname, String str_destobjectid, String str_destobjecttype, String str_actionid)
        {
            int int_errnum;
            String str_sqlstmt = "";
            int_errnum = -1;
            try
            {
                if (ifexists == false)
                {
                    return 826;
                }

                if (!glbfunctions.ValidateParameter(str_destname, true, true, true, 50))
                {
                    return 815;
                }

                if (!glbfunctions.ValidateParameter(str_destobjectid, false, false, true, 50))
                {
                    return 811;
                }
                if (!glbfunctions.ValidateParameter(str_actionid, false, false, true, 50))
                {
                    return 812;
                }
            
                str_sqlstmt = "update " + obj_db.configdb + "portal_msg_rule_dest " + obj_db.rowlock + " set destination_name = '" + str_destname.Replace("'", "''") + "',action_id = '" + sqlescape(str_actionid) + "',dest_objecttype = '" + sqlescape(str_destobjecttype) + "',dest_objectid = '" + sqlescape(str_destobjectid) + "' where destination_id = '" + sqlescape(id) + "'";
                int_errnum = obj_db.Execute(str_sqlstmt);
            }
            catch (Exception e)
            {
               obj_db.logerror(e, "Fendetec.Application.destination.edit", str_sqlstmt);
            }
            return int_errnum;
        }

        /// <summary>
        /// Removes the destination row, then its destparam rows, and skips the second delete if the
        /// first returns nonzero. Datamap rows are left to truncate. ifexists stays true afterward
        /// because the held row is kept.
        /// </summary>
        public int delete()
        {
            int int_errnum;
            String str_sqlstmt = "";
            int_errnum = -1;
            try
            {
                if (ifexists == false)
                {
                    return 826;
                }

                str_sqlstmt = "delete from " + obj_db.configdb + "portal_msg_rule_dest " + obj_db.rowlock + " where destination_id = '" + sqlescape(id) + "'";
                int_errnum = obj_db.Execute(str_sqlstmt);
                if (int_errnum != 0)
                {
                    return int_errnum;
                }

                str_sqlstmt = "delete from " + obj_db.configdb + "portal_msg_rule_destparam " + obj_db.rowlock + " where destination_id = '" + sqlescape(id) + "'";
                int_errnum = obj_db.Execute(str_sqlstmt);


            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.destination.delete", str_sqlstmt);
            }
            return int_errnum;
        }

        /// <summary>
        /// Source and destination parameter pairs added by addmap for this destination; returns 826
        /// when nothing is loaded.
        /// </summary>
        public int getdatamap(out DataSet obj_dataset)
        {
            obj_dataset = null;

            int int_errnum = -1;
            string str_sqlstmt = "";
            try
            {
                if (ifexists == false)
                {
                    return 826;
                }

                str_sqlstmt = "select source_parameter_id,dest_parameter_id from " + obj_db.configdb + "portal_msg_rule_datamap " + obj_db.nolock + " where destination_id='" + sqlescape(id) + "'";
                int_errnum = obj_db.GetDataSet(str_sqlstmt, out obj_dataset);
            
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.destination.getdatamap", str_sqlstmt);
            }
            return int_errnum;
        }

        // appdev-02 #8

        public int truncate()
        {
            // Clears this destination's destparam rows and then its datamap rows but keeps the
            // destination row itself. A nonzero code from the first delete skips the second.
            int inst_result = -1;
            string str_sqlstmt = "";
            try
            {
                if (ifexists == false)
                {
                    return 826;
                }

                str_sqlstmt = "delete from " + obj_db.configdb + "portal_msg_rule_destparam " + obj_db.rowlock + " where destination_id = '" + sqlescape(id) + "' ";
                inst_result = obj_db.Execute(str_sqlstmt);
                if (inst_result != 0)
                {
                    return inst_result;
                }

                str_sqlstmt = "delete from " + obj_db.configdb + "portal_msg_rule_datamap " + obj_db.rowlock + " where destination_id = '" + sqlescape(id) + "' ";
                inst_result = obj_db.Execute(str_sqlstmt);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.destination.truncate", str_sqlstmt);
            }

            return inst_result;
        }

        /// <summary>
        /// Inserts one destparam row for the loaded id. The operator goes to condition_type, the
        /// variable to condition_text, andor to condition_extend and the custom condition to
        /// cond_exttype. int_order becomes order_id, which getcondition and getdestparameters sort
        /// by. loggedinuser must be set, because the map id comes from glbfunctions.getuniquenumber
        /// with its user_kid. A null user or null string argument throws, and the catch returns -1.
        /// </summary>
        public int adddestparameter(String str_srcparamid, String str_destparamid, String str_cond_operator, String str_cond_variable, String str_andor, int int_order, string str_customcondtion)
        {
            int int_errnum = -1;
            String str_sqlstmt = "";
            String str_mapid = "";
            try
            {
              
                if (ifexists == false)
                {
                    return 826;
                }

                str_mapid = glbfunctions.getuniquenumber(obj_user.user_kid);
                str_sqlstmt = "Insert into " + obj_db.configdb + "portal_msg_rule_destparam " + obj_db.rowlock + " (source_parameterid,dest_parameterid,destination_id,map_id,order_id,condition_type,condition_text,condition_extend,cond_exttype";
                str_sqlstmt = str_sqlstmt + ") Values ('" + str_srcparamid.Replace("'", "''") + "','" + str_destparamid.Replace("'", "''") + "','" + sqlescape(id) + "','" + str_mapid + "'," + int_order + ",'" + str_cond_operator.Replace("'", "''") + "','" + str_cond_variable.Replace("'", "''") + "','" + str_andor.Replace("'", "''") + "','" + str_customcondtion.Replace("'", "''") + "')";


                int_errnum = obj_db.Execute(str_sqlstmt);
                if (int_errnum != 0)
                {
                    return int_errnum;
                }


            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.destination.adddestparameter", str_sqlstmt);
            }
            return int_errnum;
        }



        /// <summary>
        /// Same rows and order as getdestparameters, but the second column is an empty literal in
        /// place of dest_parameterid, so both result sets share column positions. Has no ifexists
        /// check.
        /// </summary>
        public int getcondition(out DataSet obj_dataset)
        {
            string str_sqlstmt = "";
            obj_dataset = null;
            int int_errnum = -1;
            try
            {

                str_sqlstmt = "Select source_parameterid,'',condition_type,condition_text,condition_extend,cond_exttype from " + obj_db.configdb + "portal_msg_rule_destparam " + obj_db.nolock + " where destination_id = '" + sqlescape(id) + "' order by order_id";


                int_errnum = obj_db.GetDataSet(str_sqlstmt, out obj_dataset);

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.destination.getcondition", str_sqlstmt);
            }
            return int_errnum;

        }

        /// <summary>
        /// Hands the XML to a new listener with fixed action and process codes, this destination's
        /// destobjectid as the object and eventid as the event. The three output strings are
        /// dropped and 0 is returned regardless. An exception from invoke is not caught here and
        /// skips the listener's Dispose.
        /// </summary>
        public int resolve(string str_xmldata)
        {
            string str_retval, str_dummy1, str_dummy2;
            string str_action = "22";
            string str_processId = "2201";
            string str_objectId = destobjectid; 
            listener obj_listener = new listener();
            obj_listener.db = obj_db;
            obj_listener.loggedinuser = obj_user;
            obj_listener.invoke(str_action, str_objectId, str_processId, eventid,
                                str_xmldata, out str_retval, out str_dummy1, out str_dummy2);

            obj_listener.Dispose();           
            return 0;
        }

        /// <summary>
        /// Same query as getdatamap, without the loaded-state check.
        /// </summary>
        public int getmapparameter(out DataSet obj_dataset)
        {
            string str_sqlstmt = "";
            obj_dataset = null;
            int int_errnum = -1;
            try
            { 
                str_sqlstmt = "select source_parameter_id,dest_parameter_id from " + obj_db.configdb + "portal_msg_rule_datamap " + obj_db.nolock + " where destination_id = '" + sqlescape(id) + "'";

                int_errnum = obj_db.GetDataSet(str_sqlstmt, out obj_dataset);

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.destination.getmapparameter", str_sqlstmt);
            }

            return int_errnum;
        }

        /// <summary>
        /// Returns destparam rows ordered by order_id. Unlike the other methods it rethrows after
        /// logging, so callers get the exception instead of a -1 code.
        /// </summary>
        public int getdestparameters(out DataSet obj_dataset)
        {
            int int_errnum = -1;
            string str_sqlstmt = "";
            try
            {

                str_sqlstmt = "Select source_parameterid,dest_parameterid,condition_type,condition_text,condition_extend,cond_exttype from " + obj_db.configdb + "portal_msg_rule_destparam " + obj_db.nolock + " where destination_id='" + sqlescape(id) + "' order by order_id";

                int_errnum = obj_db.GetDataSet(str_sqlstmt, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Screen.screenmenu.getmenuparameters", str_sqlstmt);
                throw;
            }

            return int_errnum;

        }

        /// <summary>
        /// Adds one source-to-destination parameter pair for the loaded destination, with a map id
        /// from getuniquenumber. Returns 826 when nothing is loaded, and 816 or 817 when
        /// ValidateParameter rejects the source or the destination id.
        /// </summary>
        public int addmap(String str_srcparamid, String str_destparamid)
        {
            int int_errnum = -1;
            String str_sqlstmt = "";
            try
            {
                if (ifexists == false)
                {
                    return 826;
                }

                if (!glbfunctions.ValidateParameter(str_srcparamid, true, true, true, 100))
                {
                    return 816;
                }
                if (!glbfunctions.ValidateParameter(str_destparamid, true, true, true, 100))
                {
                    return 817;
                }

                str_sqlstmt = "insert into " + obj_db.configdb + "portal_msg_rule_datamap   " + obj_db.rowlock + "  (destination_id,source_parameter_id,dest_parameter_id,map_id) values ('" + sqlescape(id) + "','" + sqlescape(str_srcparamid) + "','" + sqlescape(str_destparamid) + "','" + glbfunctions.getuniquenumber(obj_user.user_kid) + "')";


                int_errnum = obj_db.Execute(str_sqlstmt);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.destination.addmap", str_sqlstmt);
            }
            return int_errnum;
        }

        // appdev-en-pcs 071019 #12

        bool IsDisposed = false;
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
        /// <summary>
        /// Only the call with true runs. It disposes the held row, so ifexists becomes false and
        /// every getter returns null, and it sets IsDisposed so later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            // If you need thread safety, use a lock around these  
            // operations, as well as in your methods that use the resource. 
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // Dispose all managed resources.
                    obj_user = null;
                    obj_db = null;
                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    IsDisposed = true;
                }
            }
        }

        ~destination()
        {

            Dispose(false);
        }
        // appdev-en-pcs 071019 #12
    }
    //Class destination end

}
