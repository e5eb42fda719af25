/*
 * Holds approval objects in a typed CollectionBase and fills it from kb_approval through paired
 * methods. Each overload with an out DataSet builds and runs one query and hands the result to the
 * caller. The matching overload without it calls that query, turns every returned row into an
 * approval that shares this list's db and user and has its own one-row copy, and appends it. The
 * review methods instead return workitem rows from the wf_ tables for workflows tied to a file or
 * version, and they leave the collection untouched. db must be set before any query, objectid
 * before getitems, and loggedinuser before the review methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.DMS;

namespace Fendetec.DMS.SqlStorage
{
    public class approvallist : CollectionBase, IDisposable
    {
        Fendetec.Util.karomidb obj_db;
        Fendetec.Security.user obj_user;
        /// <summary>
        /// Filter used by getitems; it has only a setter, so it must be assigned before getitems is
        /// called.
        /// </summary>
        private string str_objectid;
        private string str_repositoryid;
        //cache Dispose call status
        private bool IsDisposed = false;
        public approvallist()
        {

        }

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
        /// <summary>
        /// Passed on to each approval the fill methods create, and read by the review queries,
        /// which match participant_name against its user_kid.
        /// </summary>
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
        //id of parent object
        public string objectid
        {
            set
            {
                str_objectid = value;
            }
        }
        //id of parent object
        public string repositoryid
        {
            set
            {
                str_repositoryid = value;
            }
        }
        //add method to directly add items to list
        public int Add(Fendetec.DMS.SqlStorage.approval item)
        {
            // Returns the index reported by the underlying list; nothing checks for duplicates, so
            // the same approval can be added twice.
            return List.Add(item);
        }

        public void Remove(Fendetec.DMS.SqlStorage.approval item)
        {
            List.Remove(item);
        }

        public bool Contains(Fendetec.DMS.SqlStorage.approval item)
        {
            return List.Contains(item);
        }
        //find index of specific resource
        public int IndexOf(Fendetec.DMS.SqlStorage.approval item)
        {
            return List.IndexOf(item);
        }
        //copyto command
        public void CopyTo(Fendetec.DMS.SqlStorage.approval[] array, int index)
        {
            List.CopyTo(array, index);
        }
        public Fendetec.DMS.SqlStorage.approval this[int index]
        {
            get
            {
                // The appropriate item is retrieved from the List object and
                // explicitly cast to the approval type, then returned to the 
                // caller.
                return (Fendetec.DMS.SqlStorage.approval)List[index];
            }
            set
            {
                // The appropriate item is set in the List object.
                List[index] = value;
            }
        }
        /// <summary>
        /// Returns the inner list itself as an ICollection, so items added later show up in it.
        /// </summary>
        public System.Collections.ICollection items
        {
            get
            {
                return List;
            }
        }

        /// <summary>
        /// Appends to whatever the collection already holds and does not clear it first, so calling
        /// it twice lists every row twice.
        /// </summary>
        public int getitems()
        {
            //definition and initialization 
            DataSet obj_dataset = null;
            DataRow obj_row;
            Fendetec.DMS.SqlStorage.approval obj_object;
            int int_res = -1;
            try
            {

                // A non-zero status from the query is returned at once, and the finally block
                // still disposes any DataSet it produced.
                int_res = this.getitems(out obj_dataset);
                if (int_res != 0)
                {
                    return int_res;
                }
                //datarow source
                if ((obj_dataset.Tables[0].Rows.Count) > 0)
                {
                    //loop propagation
                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        //initialize object
                        obj_object = new approval();
                        //get row values
                        obj_row = obj_dataset.Tables[0].Rows[i];
                        //assign database information
                        obj_object.db = this.obj_db;
                        //assign logged in user information
                        obj_object.loggedinuser = this.obj_user;
                        //set method variables to parent object
                        obj_object.datarow(ref obj_dataset, ref obj_row);
                        if (int_res != 0)
                        {
                            return int_res;
                        }
                        //add an object to collection
                        this.Add(obj_object);
                        //release resources
                        obj_row = null;
                        obj_object = null;
                    }

                }
                //release database resources
                if (obj_dataset != null)
                {
                    // Each approval already holds its own one-row DataSet copied in datarow, so
                    // the shared result set can be disposed here without affecting the items.
                    obj_dataset.Dispose();
                }
                //release resources
                obj_dataset = null;


            }
            catch (Exception e)
            {
                //log error
               this.obj_db.logerror(e, "Fendetec.DMS.SqlStorage.approvallist.getitems", "");
                //return result
               int_res = -1;
            }
            finally
            {
                // Runs on every exit; after the normal path the DataSet is already null, so this
                // takes effect only after an early return or an exception.
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                //release resources
                obj_dataset = null;

            }
            //return
            return int_res;

        }

        // Populate this collection from database.
        public int getitems(out DataSet obj_dataset)
        {
            string str_sql = "";
            int int_result = -1;
            obj_dataset = null;
            // obj_dataset starts as null, so the caller sees null whenever the query is not
            // reached, for example when objectid was never set and Replace throws.
            try
            {
                //initialize approval object
                Fendetec.DMS.SqlStorage.approval obj_object = new approval();
                //get selected columns for approval object
                str_sql = "Select " + obj_object.selectedcolumns + " from " + obj_db.datadb + "kb_approval kb_approval" + obj_db.nolock + " where object_id='" + str_objectid.Replace("'", "''") + "'";
                //release resources
                obj_object.Dispose();
                //release resources
                obj_object = null;
                // The caller owns the returned DataSet and must dispose it; the no-argument
                // getitems does this itself.
                int_result = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                //log error
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.approvallist.getitems" , str_sql);
                //return result
                int_result = -1;
            }
            return int_result;
        }
        /// <summary>
        /// Same row-to-approval loop as getitems, fed by the union query of getfileitems(string,
        /// out DataSet); its log tag reads getversionitems, which is the name to search for in the
        /// error log.
        /// </summary>
        public int getfileitems(string str_fileid)
        {
            //definition and initialization 
            DataSet obj_dataset = null;
            DataRow obj_row;
            Fendetec.DMS.SqlStorage.approval obj_object;
            int int_res = -1;
            try
            {

                int_res = this.getfileitems(str_fileid, out obj_dataset);
                if (int_res != 0)
                {
                    return int_res;
                }
                //datarow source
                if ((obj_dataset.Tables[0].Rows.Count) > 0)
                {
                    //loop propagation
                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        //initialize object
                        obj_object = new approval();
                        //get row values
                        obj_row = obj_dataset.Tables[0].Rows[i];
                        //assign database information
                        obj_object.db = this.obj_db;
                        //assign logged in user information
                        obj_object.loggedinuser = this.obj_user;
                        //set method variables to parent object
                        obj_object.datarow(ref obj_dataset, ref obj_row);
                        if (int_res != 0)
                        {
                            return int_res;
                        }
                        //add an object to collection
                        this.Add(obj_object);
                        //release resources
                        obj_row = null;
                        obj_object = null;
                    }

                }
                //release database resources
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                //release resources
                obj_dataset = null;


            }
            catch (Exception e)
            {
                //log error
                this.obj_db.logerror(e, "Fendetec.DMS.SqlStorage.approvallist.getversionitems", "");
                //return result
                int_res = -1;
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                //release resources
                obj_dataset = null;

            }
            //return
            return int_res;

        }
        public int getfileitems(string str_fileid, out DataSet obj_dataset)
        {
            string str_sql = "";
            string str_selectedcolumns="";
            int int_result = -1;
            obj_dataset = null;
            try
            {
                //get selected columns for approval object
                approval obj_approval = new approval();
                // A throwaway approval is created only to read its column list, so both halves of
                // the union return the same columns in the same order, as UNION ALL requires.
                str_selectedcolumns = obj_approval.selectedcolumns;
                obj_approval.Dispose();

                //loop through all the version associated with given file
                //order by by the request initial date
        
                
                str_sql = "Select " + str_selectedcolumns + " from " + obj_db.datadb + "kb_approval kb_approval" + obj_db.nolock + " inner join  " + obj_db.datadb + "kb_version kb_version" + obj_db.nolock + " on  kb_version.fileid='" + (str_fileid ?? "").Replace("'", "''") + "' and kb_version.versionid=kb_approval.object_id" +
                    " union all " +
                    "Select " + str_selectedcolumns + " from " + obj_db.datadb + "kb_approval kb_approval" + obj_db.nolock + " where object_id='" + (str_fileid ?? "").Replace("'", "''") + "' order by initiated_date";

                // The first half finds approvals on any version of the file through
                // kb_version.fileid, and the second finds those placed on the file id itself;
                // ORDER BY applies to the combined rows. For example, an approval on version V1
                // and an earlier-initiated approval on the file come back with the file's row
                // first. A null file id is treated as an empty string.
                int_result = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                //log error
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.approvallist.getversionitems", str_sql);
                //return result
                int_result = -1;
            }
            return int_result;
        }
        // Populate this collection object
        public int getfileversionitems(string str_fileversionid)
        {
            //definition and initialization 
            DataSet obj_dataset = null;
            DataRow obj_row;
            Fendetec.DMS.SqlStorage.approval obj_object;
            int int_res = -1;
            try
            {

                int_res = this.getfileversionitems(str_fileversionid, out obj_dataset);
                if (int_res != 0)
                {
                    return int_res;
                }
                //datarow source
                if ((obj_dataset.Tables[0].Rows.Count) > 0)
                {
                    //loop propagation
                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        //initialize object
                        obj_object = new approval();
                        //get row values
                        obj_row = obj_dataset.Tables[0].Rows[i];
                        //assign database information
                        obj_object.db = this.obj_db;
                        //assign logged in user information
                        obj_object.loggedinuser = this.obj_user;
                        //set method variables to parent object
                        obj_object.datarow(ref obj_dataset, ref obj_row);
                        if (int_res != 0)
                        {
                            return int_res;
                        }
                        //add an object to collection
                        this.Add(obj_object);
                        //release resources
                        obj_row = null;
                        obj_object = null;
                    }

                }
                //release database resources
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                //release resources
                obj_dataset = null;


            }
            catch (Exception e)
            {
                //log error
                this.obj_db.logerror(e, "Fendetec.DMS.SqlStorage.approvallist.getfileversionitems", "");
                //return result
                int_res = -1;
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                //release resources
                obj_dataset = null;

            }
            //return
            return int_res;

        }
        // Populate this collection from database.
        public int getfileversionitems(string str_fileversionid, out DataSet  obj_dataset)
        {
            string str_sql = "";
            string str_selectedcolumns = "";
            int int_result = -1;
            obj_dataset = null;
            try
            {
                //get selected columns for approval object
                approval obj_approval = new approval();
                str_selectedcolumns = obj_approval.selectedcolumns;
                obj_approval.Dispose();

                //order by by the request initial date


                str_sql = "Select " + str_selectedcolumns + " from " + obj_db.datadb + "kb_approval kb_approval" + obj_db.nolock + " inner join  " + obj_db.datadb + "kb_version kb_version" + obj_db.nolock + " on  kb_version.versionid='" + (str_fileversionid ?? "").Replace("'", "''") + "' and kb_version.versionid=kb_approval.object_id order by initiated_date";


                // Returns only approvals whose object_id equals the given version id and whose id
                // appears as a versionid in kb_version, oldest initiated_date first; an id with no
                // kb_version row gives an empty table even if kb_approval has rows for it.
                int_result = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                //log error
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.approvallist.getfileversionitems", str_sql);
                //return result
                int_result = -1;
            }
            return int_result;
        }

        //get review items
        public int getreviewitems(string str_fileid, out DataSet obj_dataset)
        {
            string str_sql = "";
            int int_result = -1;
            obj_dataset = null;
            try
            {
                // Package ids come from every kb_approval row on the file. For those packages,
                // only workitems of type 3 with implementation 1 or 2 and status 1 are kept,
                // because the two status tests together admit only 1. Activities '1' and '2' of
                // instances with access_type 2 are dropped, and a row is kept only where the
                // current user's user_kid is a participant with status 1. DISTINCT removes repeats
                // produced by the joins.
                str_sql = "select distinct * from ( select wf_package.definition_id, wf_participant.participant_instance_id  as  [participant.participantinstanceid],wf_package.package_id  as  [workflow.workflowid],wf_workitem.workitem_id  as  [workitem.workitemid],wf_package.package_name  as  [workflow.name],wf_workitem.activity_name,wf_workitem.workitem_eed  as  [workitem.estimatedenddate] from " + obj_db.datadb + "wf_package wf_package " + obj_db.nolock + "inner join " + obj_db.datadb + "wf_instance wf_instance " + obj_db.nolock + "on  wf_package.package_id in ( Select package_id from " + 
                    obj_db.datadb + "kb_approval kb_approval " + obj_db.nolock + " where object_id='" + (str_fileid ?? "").Replace("'", "''") + "' ) and  wf_package.package_id=wf_instance.package_id inner join " + obj_db.datadb + "wf_workitem wf_workitem " + obj_db.nolock + "on wf_instance.instance_id=wf_workitem.instance_id and wf_workitem.workitem_status in (0,1)  and not (wf_instance.access_type=2 and wf_workitem.activity_id in ('1','2')) and wf_workitem.workitem_type=3  and wf_workitem.workitem_implementation in (1,2) and wf_workitem.workitem_status=1 inner join " + obj_db.datadb + "wf_participant wf_participant " + obj_db.nolock + "on wf_workitem.workitem_id=wf_participant.workitem_id and wf_participant.participant_status=1 and wf_participant.participant_name='" + 
                    obj_user.user_kid + "') as  a";

                // The rows carry dotted aliases such as [workitem.workitemid] and go back to the
                // caller, who must dispose them; this collection is not filled.
                int_result = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                //log error
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.approvallist.getreviewitems", str_sql);
                //return result
                int_result = -1;
            }
            return int_result;
        }
        //get review items
        public int getversionreviewitems(string str_fileversionid, out DataSet obj_dataset)
        {
            string str_sql = "";
            int int_result = -1;
            obj_dataset = null;
            try
            {
                // Same query as getreviewitems, except that the package ids come from approvals on
                // the given version, matched through kb_version.
                str_sql = "select distinct * from ( select wf_package.definition_id, wf_participant.participant_instance_id  as  [participant.participantinstanceid],wf_package.package_id  as  [workflow.workflowid],wf_workitem.workitem_id  as  [workitem.workitemid],wf_package.package_name  as  [workflow.name],wf_workitem.activity_name,wf_workitem.workitem_eed  as  [workitem.estimatedenddate] from " + obj_db.datadb + "wf_package wf_package " + obj_db.nolock + "inner join " + obj_db.datadb + "wf_instance wf_instance " + obj_db.nolock + "on  wf_package.package_id in (Select package_id from " + obj_db.datadb + "kb_approval kb_approval" + obj_db.nolock + " inner join  " + obj_db.datadb + "kb_version kb_version" + obj_db.nolock + " on kb_version.versionid='" + (str_fileversionid ?? "").Replace("'", "''") + "' and kb_version.versionid=kb_approval.object_id) and  wf_package.package_id=wf_instance.package_id inner join " + obj_db.datadb + "wf_workitem wf_workitem " + obj_db.nolock + "on wf_instance.instance_id=wf_workitem.instance_id and wf_workitem.workitem_status in (0,1)  and not (wf_instance.access_type=2 and wf_workitem.activity_id in ('1','2')) and wf_workitem.workitem_type=3  and wf_workitem.workitem_implementation in (1,2) and wf_workitem.workitem_status=1 inner join " + obj_db.datadb + "wf_participant wf_participant " + obj_db.nolock + "on wf_workitem.workitem_id=wf_participant.workitem_id and wf_participant.participant_status=1 and wf_participant.participant_name='" +
                    obj_user.user_kid + "') as  a";

                int_result = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                //log error
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.approvallist.getversionreviewitems", str_sql);
                //return result
                int_result = -1;
            }
            return int_result;
        }

        //implementing method of IDisposable interface
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);

        }
        //internal structure to dispose all child objects from the colleciton
        private void disposechilds()
        {
            //loop through all items and delete their accociations
            if (List.Count > 0)
            {
                if (List.Count > 0)
                {
                    // Walks from the end so that removing an entry never shifts the indexes still
                    // to be visited; the approvals are only removed from the list, and their own
                    // Dispose is not called here.
                    for (int i = (List.Count - 1); i >= 0; i--)
                    {
                        //remove item from list
                        List.Remove(List[i]);
                    }
                }

            }
        }
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                // Only the explicit Dispose path empties the list and drops the references; the
                // finalizer's Dispose(false) does nothing.
                if (disposedStatus)
                {
                    this.disposechilds();
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }
        ~approvallist()
        {

            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }
    }
}
