/*
 * Merges an e-mail template's subject and body with XML or DataSet data, works out every recipient
 * address, and hands one message per address to the email class along with any attachments. A
 * caller sets db, loggedinuser and the source and related object fields, and then takes one of two
 * paths. The first is to call load and then one of the single-argument resolve overloads, which
 * read the stored body, recipient rows and attachments. The second is to call the multi-argument
 * resolve with its own subject, body and comma-separated recipient ids. Recipient rows are
 * expanded through subscription lists, folder distribution lists and resolveuser, and every final
 * address goes through sendmail, which creates the message and then attaches files. Step results
 * travel back through a status integer passed by reference, and each nonzero code overwrites it,
 * so callers see the last failure rather than the first.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web;
using System.Xml;
using System.Web.UI;
using Fendetec.Messaging;
using Fendetec.Security;
using Fendetec.Global;
using Fendetec.Application;
using Fendetec.Util;

namespace Fendetec.Messaging
{
    /// <summary>
    /// Holds one loaded template row plus the source context used for merging and subscription
    /// lookup; all work happens synchronously inside the resolve overloads.
    /// </summary>
    public class clientemailtemplate : IDisposable, IFendetecObject
    {
        /// <summary>
        /// Used for every query, for error logging and for each helper object created here; Dispose
        /// only drops this reference, so the caller's database object stays usable.
        /// </summary>
        private karomidb obj_db;
        /// <summary>
        /// Handed as loggedinuser or user to every helper this class creates (resolveuser,
        /// mergetemplate, email, objects, preview forms).
        /// </summary>
        private user obj_user;
        /// <summary>
        /// Filled by load; ifexists, id, name, subject and body all read the first row of its first
        /// table.
        /// </summary>
        private DataSet obj_dataset;

        /// <summary>
        /// Set only on the Dispose(true) path, which makes a second Dispose call do nothing.
        /// </summary>
        private bool IsDisposed = false;

        /// <summary>
        /// Mode codes for sendmailtousers: TYPE_XML passes the XML string to recipient resolution,
        /// TYPE_DATASET passes the input DataSet and the mode code instead.
        /// </summary>
        private const int TYPE_XML = 1;
        private const int TYPE_DATASET = 2;

        /// <summary>
        /// Source object and event; they drive parameter lookup, the merge context and the
        /// subscription query. They start empty, which turns off parameter lookup and the
        /// subscription-list expansion.
        /// </summary>
        private string str_srcobjectid = string.Empty;
        private string str_srcobjecttype = string.Empty;
        private string str_srceventid = string.Empty;

        /// <summary>
        /// Related object and message event only widen the subscription query in
        /// getsubscribedusers; an empty event id adds no extra clause there.
        /// </summary>
        private string str_relatedobjectid = "";
        private string str_relatedobjecttype = "";
        private string str_relatedmsgeventid = "";

        /// <summary>
        /// main default constructor
        /// </summary>
        public clientemailtemplate()
        {
        }

        /// <summary>
        /// Gets and sets the db.
        /// </summary>
        public karomidb db
        {
            get
            {
                return this.obj_db;
            }
            set
            {
                this.obj_db = value;
            }
        }

        /// <summary>
        /// Gets and sets the loggedinuser.
        /// </summary>
        public user loggedinuser
        {
            get
            {
                return this.obj_user;
            }
            set
            {
                this.obj_user = value;
            }
        }

        /// <summary>
        /// Gets and sets the sourceobjectid.
        /// </summary>
        public string sourceobjectid
        {
            get
            {
                return this.str_srcobjectid;
            }
            set
            {
                this.str_srcobjectid = value;
            }
        }
        /// <summary>
        /// Gets and sets the msgeventid.
        /// </summary>
        public string msgeventid
        {
            get
            {
                // Backs the related message event field, not the source event, which is
                // sourceeventid.
                return this.str_relatedmsgeventid;
            }
            set
            {
                this.str_relatedmsgeventid = value;
            }
        }
        /// <summary>
        /// Gets and sets the sourceobjecttype.
        /// </summary>
        public string sourceobjecttype
        {
            get
            {
                return this.str_srcobjecttype;
            }
            set
            {
                this.str_srcobjecttype = value;
            }
        }
        /// <summary>
        /// Gets and sets the sourceeventid.
        /// </summary>
        public string sourceeventid
        {
            get
            {
                return this.str_srceventid;
            }
            set
            {
                this.str_srceventid = value;
            }
        }
        /// <summary>
        /// Gets and sets the relatedobjectid.
        /// </summary>
        public string relatedobjectid
        {
            get
            {
                return this.str_relatedobjectid;
            }
            set
            {
                this.str_relatedobjectid = value;
            }
        }
        /// <summary>
        /// Gets and sets the relatedobjecttype.
        /// </summary>
        public string relatedobjecttype
        {
            get
            {
                return this.str_relatedobjecttype;
            }
            set
            {
                this.str_relatedobjecttype = value;
            }
        }
        /// <summary>
        /// Gets the ifexists.
        /// </summary>
        public bool ifexists
        {
            get
            {
                // Meaningful only after load; a dataset whose first table has no rows also reads
                // as not existing, so the getters below return null.
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Gets the id.
        /// </summary>
        public string id
        {
            get
            {
                if (ifexists)
                {
                    // The getters read by position in the order selectedcolumns lists: 0 is
                    // template_id, 1 template_name, 2 message_subject, 6 message_body. Reordering
                    // that list shifts what these return.
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// Gets the name.
        /// </summary>
        public string name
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
        /// Gets the main subject.
        /// </summary>
        public string subject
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
        /// Gets the body.
        /// </summary>
        public string body
        {
            get
            {
                if (ifexists)
                {
                    // Index 6 steps past template_creator, template_created_date and
                    // template_isdefault (positions 3 to 5) to reach message_body.
                    return obj_dataset.Tables[0].Rows[0][6].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// Gets selectedcolumns.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                // The order of this list fixes the column positions that id, name, subject and
                // body read by index, so new columns belong at the end.
                return "portal_msg_email_template.template_id"
                    + ",portal_msg_email_template.template_name"
                    + ",portal_msg_email_template.message_subject"
                    + ",portal_msg_email_template.template_creator"
                    + ",portal_msg_email_template.template_created_date template_created_date"
                    + ",portal_msg_email_template.template_isdefault"
                    + ",portal_msg_email_template.message_body"
                    + ",portal_msg_email_template.message_description"
                    + ",portal_msg_email_template.object_id"
                    + ",portal_msg_email_template.object_type"
                    + ",portal_msg_email_template.view_id";
            }
        }
        /// <summary>
        /// This function loads the email template information into a class.
        /// </summary>
        /// <param name="str_templateid">It will be essentially template id internally. It could be template display name/code also.</param>
        /// <returns></returns>
        public int load(string str_templateid)
        {
            string str_sql = string.Empty;
            int int_Val = -1;
            try
            {
                // The id is quoted with each embedded single quote doubled, and null becomes an
                // empty id. obj_db.configdb is prefixed to the table name and obj_db.nolock
                // follows the table alias.
                str_sql = "Select " + selectedcolumns + " from " + obj_db.configdb + "portal_msg_email_template portal_msg_email_template " + obj_db.nolock + " Where template_id = '" + (str_templateid == null ? "" : str_templateid.Replace("'", "''")) + "'";
                // Replaces obj_dataset, so a second load discards the earlier template. The result
                // is GetDataSet's code, or -1 when an exception was logged.
                int_Val = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception objException)
            {
                obj_db.logerror(objException, "Fendetec.Messaging.clientmail.load", str_sql);
            }
            return int_Val;
        }

        /// <summary>
        /// This function gets touser from source ids distribution list
        /// </summary>
        /// <param name="obj_dstousers">output parameter contanis the dataset that contains user information.</param>
        /// <returns>Returns 0 for success 1 for failure -1 for exception.</returns>
        private int getsubscribedusers(out DataSet obj_dstousers)
        {
            obj_dstousers = null;
            // Starts at 0, so when the query throws, the error is logged and the method still
            // returns 0 with a null dataset. The caller then simply skips subscriber sending.
            int int_Val = 0;
            string str_sql = string.Empty;
            try
            {
                string npooljoin = "";
                // Adds subscriptions on every object listed in msg_event_objects for the related
                // message event. A null or empty event id adds nothing, because both checks must
                // pass.
                if (str_relatedmsgeventid != "" && str_relatedmsgeventid!=null)
                {
                    npooljoin = " or object_id in (select object_id from " + obj_db.datadb + "msg_event_objects " + obj_db.nolock + " where event_id='" + str_relatedmsgeventid.Replace("'", "''") + "')";
                }
                // For source type "2003" the source id is matched as a kb_folder folderid.
                // Subscriptions of type 2003 match on each folder in the same box whose vpath plus
                // "/" begins the source folder's vpath. Example: with folders "/a", "/a/b" and
                // "/a/b/c", a source of "/a/b/c" reaches "/a" and "/a/b" through the like test and
                // itself through the direct clause, together with the related object's own
                // subscriptions.
                if (str_srcobjecttype == "2003")
                {
                    str_sql = "Select instance_id as 'subsid',* from " + obj_db.datadb + "portal_msg_subscribeuser portal_msg_subscribeuser " + obj_db.nolock + " where ((object_id in (select b.folderid from " + obj_db.datadb + "kb_folder a  " + obj_db.nolock + " inner join " + obj_db.datadb + "kb_folder b " + obj_db.nolock + " on a.folderid='" + str_srcobjectid.Replace("'", "''") + "' and a.box_id=b.box_id and a.vpath like b.vpath +'/%') and object_type='" + str_srcobjecttype.Replace("'", "''") + "') or (object_id='" + relatedobjectid.Replace("'", "''") + "' and object_type='" + relatedobjecttype.Replace("'", "''") + "')  or (object_id='" + str_srcobjectid.Replace("'", "''") + "' and object_type='" + str_srcobjecttype.Replace("'", "''") + "') " + npooljoin + " ) and event_id='" + str_srceventid.Replace("'", "''") + "'";
                }
                else if (str_srcobjecttype == "2002")
                {
                    // For source type "2002" the source id is matched as a kb_file fileid. The
                    // file's folder is found first, and subscriptions of type 2003 on the folders
                    // it reaches through the same vpath prefix test are included, along with
                    // direct matches on the file and on the related object.
                    str_sql = "Select instance_id as 'subsid',* from " + obj_db.datadb + "portal_msg_subscribeuser portal_msg_subscribeuser " + obj_db.nolock + " where ((object_id in (select b.folderid from " + obj_db.datadb + "kb_file c  " + obj_db.nolock + " inner join  " + obj_db.datadb + "kb_folder a  " + obj_db.nolock + " on  c.fileid='" + str_srcobjectid.Replace("'", "''") + "' and  c.folderid=a.folderid inner join " + obj_db.datadb + "kb_folder b " + obj_db.nolock + " on  a.box_id=b.box_id and a.vpath like b.vpath +'/%') and object_type='2003') or (object_id='" + relatedobjectid.Replace("'", "''") + "' and object_type='" + relatedobjecttype.Replace("'", "''") + "') or (object_id='" + str_srcobjectid.Replace("'", "''") + "' and object_type='" + str_srcobjecttype.Replace("'", "''") + "') " + npooljoin + ") and event_id='" + str_srceventid.Replace("'", "''") + "'";
                }
                else
                {
                    // Any other type matches only direct subscriptions on the source object or the
                    // related object, plus the optional event-objects clause. In all three
                    // branches rows must also carry the source event id, and instance_id is
                    // returned again as subsid.
                    str_sql = "Select instance_id as 'subsid',* from " + obj_db.datadb + "portal_msg_subscribeuser portal_msg_subscribeuser " + obj_db.nolock + " where ((object_id='" + str_srcobjectid.Replace("'", "''") + "' and object_type='" + str_srcobjecttype.Replace("'", "''") + "') or (object_id='" + relatedobjectid.Replace("'", "''") + "' and object_type='" + relatedobjecttype.Replace("'", "''") + "') " + npooljoin + ") and event_id='" + str_srceventid.Replace("'", "''") + "'";
                }
                int_Val = obj_db.GetDataSet(str_sql, out obj_dstousers);
            }
            catch (Exception objException)
            {
                obj_db.logerror(objException, "Fendetec.Messaging.clientmail.gettousers", str_sql);
            }
            return int_Val;
        }

        /// <summary>
        /// This function gets the users to whom the e-mail needs to be sent for a particular email template.
        /// </summary>
        /// <param name="obj_dstousers">output parameter contanis the dataset that contains user information.</param>
        /// <returns>Returns 0 for success 1 for failure -1 for exception.</returns>
        private int gettousers(out DataSet obj_dstousers)
        {
            obj_dstousers = null;
            int int_Val = -1;
            string str_sql = string.Empty;
            try
            {
                // Reads the template's recipient rows by id. When nothing is loaded, id is null,
                // which concatenates as an empty string, so the query looks for template_id ''.
                str_sql = "Select * from " + obj_db.configdb + "portal_msg_email_template_to " + obj_db.nolock + " Where template_id = '" + id + "'";
                int_Val = obj_db.GetDataSet(str_sql, out obj_dstousers);
            }
            catch (Exception objException)
            {
                obj_db.logerror(objException, "Fendetec.Messaging.clientmail.gettousers", str_sql);
            }
            return int_Val;
        }

        /// <summary>
        /// This function replaces the tags for the e-mail using the xml data that comes into the function.
        /// </summary>
        /// <returns></returns>
        private int replacetags(string str_xmldata, string str_subject, string str_body
            , string str_reviewuseremail, out string str_replacedsubject, out string str_replacedbody)
        {
            DataSet obj_parameterds = null;
            // The source object's parameter values are fetched once, given to both merges, and
            // disposed before returning.
            getparameterds(out obj_parameterds);

            // Defaults to the unmerged text, so null or empty XML returns the subject and body
            // exactly as passed in.
            str_replacedbody = str_body;
            str_replacedsubject = str_subject;
            if (str_xmldata != "" && str_xmldata != null)
            {
                mergetemplate obj_merge = new mergetemplate();
                obj_merge.user = obj_user;
                obj_merge.objectid = str_srcobjectid;
                obj_merge.objecttype = str_srcobjecttype;
                // Carries a single recipient id when resolve builds a separate body per recipient;
                // it is empty on the other paths.
                obj_merge.reviewuseremail = str_reviewuseremail;
                // Body and subject are merged separately through the same merge object with the
                // same XML and parameters; the body is done first, but neither result feeds the
                // other.
                obj_merge.xmlreplace(ref obj_db, obj_parameterds, str_xmldata, str_body, out str_replacedbody);
                obj_merge.xmlreplace(ref obj_db, obj_parameterds, str_xmldata, str_subject, out str_replacedsubject);
                obj_merge.Dispose();
            }

            // Always 0; the merge calls' own results are not inspected here.
            int int_Val = 0;
            if (obj_parameterds != null)
            {
                obj_parameterds.Dispose();
            }
            obj_parameterds = null;
            return int_Val;
        }

        /// <summary>
        /// This function gets the parameters set for the source objects
        /// </summary>
        /// <param name="obj_parameterds"></param>
        private void getparameterds(out DataSet obj_parameterds)
        {
            obj_parameterds = null;
            // Both fields must be non-empty; otherwise the dataset stays null and the merges run
            // without source parameters.
            if (str_srcobjectid != "" && str_srcobjecttype != "")
            {
                objects obj_objects = new objects();
                obj_objects.db = obj_db;
                obj_objects.loggedinuser = obj_user;
                obj_objects.getparameters(str_srcobjectid, str_srcobjecttype, out obj_parameterds);
                obj_objects.Dispose();
            }
        }

        /// <summary>
        /// This function replaces the tags for the e-mail using the dataset that comes into the function.
        /// </summary>
        /// <returns></returns>
        private int replacetags(DataSet obj_dataset, string str_subject, string str_body, out string str_replacedsubject, out string str_replacedbody)
        {
            DataSet obj_parameterds = null;
            getparameterds(out obj_parameterds);

            str_replacedbody = str_body;
            str_replacedsubject = str_subject;
            // Same flow as the XML overload but uses dsreplace. The merge object gets only the
            // user here: no object id, object type or review address.
            if (obj_dataset != null)
            {
                mergetemplate obj_merge = new mergetemplate();
                obj_merge.user = obj_user;
                obj_merge.dsreplace(ref obj_db, obj_parameterds, obj_dataset, str_body, out str_replacedbody);
                obj_merge.dsreplace(ref obj_db, obj_parameterds, obj_dataset, str_subject, out str_replacedsubject);
                obj_merge.Dispose();
            }

            if (obj_parameterds != null)
            {
                obj_parameterds.Dispose();
            }
            obj_parameterds = null;
            // Always 0, so a merge problem never reaches the caller's status through this method.
            return 0;
        }

        /// <summary>
        /// This method resolves input parameter value
        /// </summary>
        /// <param name="str_xml"></param>
        /// <param name="str_parameterid"></param>
        /// <param name="str_fileid"></param>
        /// <returns></returns>
        private int resolveparameter(string str_xml, string str_parameterid, out string str_fileid)
        {
            // Yields the named parameter's value from the XML, or empty when the parameter has no
            // value. resolveattachment treats that value as a comma-separated list of file ids.
            // The method always returns 0.
            str_fileid = "";
            resolveparameter obj_resolveparameter = new resolveparameter();
            obj_resolveparameter.loadxml(str_xml);
            obj_resolveparameter.loadparameter(str_parameterid);
            if (obj_resolveparameter.valueexists)
            {
                str_fileid = obj_resolveparameter.value;
            }
            obj_resolveparameter.Dispose();
            obj_resolveparameter = null;
            return 0;
        }

        /// <summary>
        /// This function sends the e-mail to users specified in the output dataset.
        /// </summary>
        /// <param name="obj_dstousers">Input parameter contanis the dataset that contains user information.</param>
        /// <param name="str_resolvedsubject"></param>
        /// <param name="str_resolvedbody"></param>
        /// <param name="str_adminmailid"></param>
        /// <returns>Returns 0 for success 1 for failure -1 for exception.</returns>
        private int sendmailtousers(ref DataSet obj_dstousers, string str_resolvedsubject
            , string str_resolvedbody, string str_adminmailid, ref DataSet obj_dsattach, ref int int_globalstatus, string str_xmldata
            , DataSet obj_inputdataset, int int_datatype, ref XmlNodeList obj_attachmentlist)
        {
            DataSet obj_dsusers = null;
            DataSet obj_dsdistrusers;
            int int_sendmail = 0;
            // Each row is one recipient entry, and user_type together with user_group_id chooses
            // how it expands. int_globalstatus keeps the last nonzero code from any step, while
            // the return value is only the code of the last step run, which callers here discard.
            if (obj_dstousers != null)
            {
                for (int i = 0; i < obj_dstousers.Tables[0].Rows.Count; i++)
                {
                    DataRow obj_datarow = null;
                    string str_usrgrpid = "";
                    string str_mailid = string.Empty;
                    obj_datarow = obj_dstousers.Tables[0].Rows[i];

                    string str_usertype = obj_datarow["user_type"].ToString();
                    str_usrgrpid = obj_datarow["user_group_id"].ToString();
                    // For user_type "m", the user_group_id text itself is used as the To value
                    // with no lookup.
                    if (str_usertype == "m")
                    {
                        str_mailid = obj_datarow["user_group_id"].ToString();
                        // In XML mode the XML goes along with the message; in dataset mode an
                        // empty string is passed instead.
                        if (int_datatype == TYPE_XML)
                        {
                            int_sendmail = sendmail(str_xmldata, str_mailid, str_resolvedsubject, str_resolvedbody, str_adminmailid, ref obj_dsattach, ref obj_attachmentlist, "");
                            if (int_sendmail != 0)
                            {
                                int_globalstatus = int_sendmail;
                            }
                        }
                        else
                        {
                            int_sendmail = sendmail("", str_mailid, str_resolvedsubject, str_resolvedbody, str_adminmailid, ref obj_dsattach, ref obj_attachmentlist, "");
                            if (int_sendmail != 0)
                            {
                                int_globalstatus = int_sendmail;
                            }
                        }
                    }
                    else if (str_usrgrpid == "fendetec.subscriptionlist" && str_srceventid != "")
                    {
                        // Reached for the "fendetec.subscriptionlist" marker only when a source
                        // event is set. With no event id, such a row falls through to the later
                        // branches and ends in resolveuser.
                        int_sendmail = getsubscribedusers(out obj_dsdistrusers);

                        if (int_sendmail != 0)
                        {
                            int_globalstatus = int_sendmail;
                        }
                        if (obj_dsdistrusers != null)
                        {
                            // Subscriber rows run back through this method in dataset mode with
                            // empty XML, sharing the same attachments, attachment list and status
                            // reference.
                            sendmailtousers(ref obj_dsdistrusers, str_resolvedsubject,
                                    str_resolvedbody, str_adminmailid, ref obj_dsattach, ref int_globalstatus, "", obj_inputdataset, TYPE_DATASET, ref obj_attachmentlist);
                            obj_dsdistrusers.Dispose();
                        }
                        obj_dsdistrusers = null;
                    }
                    else if (str_usrgrpid == "dmsfolder.distributionlist")
                    {
                        string str_objectid = "";
                        // The distribution-list marker is handled only in XML mode. The folder id
                        // comes from the folderid node of the dmsfile instance in the model, and a
                        // missing or empty node skips the row without sending anything.
                        if (int_datatype == TYPE_XML && str_xmldata != null && str_xmldata != "")
                        {
                            XmlDocument obj_xmldoc = new XmlDocument();
                            obj_xmldoc.LoadXml(str_xmldata);
                            XmlNode obj_node = obj_xmldoc.SelectSingleNode("//model/instance[@id='dmsfile']/folderid");
                            if (obj_node != null)
                            {
                                str_objectid = obj_node.InnerText;
                                if (str_objectid != "" && str_objectid != null)
                                {
                                    DataSet obj_distrusers = null;
                                    // The distribution rows for that folder go to
                                    // senddistribution, which finds column positions by name
                                    // instead of using fixed indexes.
                                    int_sendmail = getdistributionusers(str_objectid, out obj_distrusers);
                                    if (int_sendmail != 0)
                                    {
                                        int_globalstatus = int_sendmail;
                                    }
                                    if (obj_distrusers != null)
                                    {
                                        int_sendmail = senddistribution(ref obj_distrusers, str_resolvedsubject
                                                                           , str_resolvedbody, str_adminmailid, ref obj_dsattach, ref int_globalstatus, str_xmldata, ref obj_attachmentlist);
                                        if (int_sendmail != 0)
                                        {
                                            int_globalstatus = int_sendmail;
                                        }
                                        obj_distrusers.Dispose();
                                    }
                                    obj_distrusers = null;
                                }
                            }
                            obj_node = null;
                        }
                    }
                    else
                    {
                        // Every other row goes through resolveuser, with 1 and 2 passed as fixed
                        // column positions. It yields a user table and a separate mail string that
                        // is later sent as a To value.
                        resolveuser obj_resolveuser = new resolveuser();
                        obj_resolveuser.db = obj_db;
                        obj_resolveuser.loggedinuser = obj_user;

                        if (int_datatype == TYPE_XML)
                        {
                            int_sendmail = obj_resolveuser.resolve(obj_datarow, str_xmldata, 1, 2, out obj_dsusers, out str_mailid);
                        }
                        else
                        {
                            // Dataset mode passes the caller's input DataSet and mode code in
                            // place of XML.
                            int_sendmail = obj_resolveuser.resolve(obj_datarow, "", 1, 2, obj_inputdataset, int_datatype, out obj_dsusers, out str_mailid);
                        }
                        obj_resolveuser.Dispose();
                        obj_resolveuser = null;

                        if (obj_dsusers != null && int_sendmail == 0)
                        {
                            // ToTable(true, ...) keeps only distinct user_mailid values, so a user
                            // reached through two groups gets one message. For example, rows a@x,
                            // b@y, a@x produce two sends.
                            DataTable dtgroupmailid = obj_dsusers.Tables[0].DefaultView.ToTable(true, new string[] { "user_mailid" });
                            if (dtgroupmailid.Rows.Count > 0)
                            {
                                for (int j = 0; j < dtgroupmailid.Rows.Count; j++)
                                {
                                    // str_xmldata is passed in both modes; dataset-mode callers
                                    // supply an empty string, so nothing differs there.
                                    int_sendmail = sendmail(str_xmldata, dtgroupmailid.Rows[j]["user_mailid"].ToString(), str_resolvedsubject, str_resolvedbody, str_adminmailid, ref obj_dsattach, ref obj_attachmentlist, "");
                                    if (int_sendmail != 0)
                                    {
                                        int_globalstatus = int_sendmail;
                                    }
                                }
                            }
                            dtgroupmailid = null;
                            obj_dsusers.Dispose();
                            obj_dsusers = null;
                        }
                        // The mail string is sent after the per-user loop whenever it is
                        // non-empty, even if the user table was null or the resolve code was
                        // nonzero.
                        if (str_mailid != "")
                        {
                            int_sendmail = sendmail(str_xmldata, str_mailid, str_resolvedsubject, str_resolvedbody, str_adminmailid, ref obj_dsattach, ref obj_attachmentlist, "");
                            if (int_sendmail != 0)
                            {
                                int_globalstatus = int_sendmail;
                            }
                        }
                        obj_dsusers = null;
                    }
                    obj_datarow = null;
                }
            }
            return int_sendmail;
        }

        /// <summary>
        /// This function gets touser from source ids distribution list
        /// </summary>
        /// <param name="obj_dstousers">output parameter contanis the dataset that contains user information.</param>
        /// <returns>Returns 0 for success 1 for failure -1 for exception.</returns>
        private int getdistributionusers(string str_objectid, out DataSet obj_dstousers)
        {
            obj_dstousers = null;
            int int_Val = -1;
            string str_sql = string.Empty;
            try
            {
                // Returns users of every distribution whose object_id is the given folder id, with
                // quotes in the id doubled. The result is -1 if the query throws.
                str_sql = "select * from " + obj_db.datadb + "kb_distribution_user kb_distribution_user " + obj_db.nolock + " where distribution_id in (select distribution_id from " + obj_db.datadb + "kb_distribution kb_distribution " + obj_db.nolock + " where object_id='" + str_objectid.Replace("'","''") + "')";
                int_Val = obj_db.GetDataSet(str_sql, out obj_dstousers);
            }
            catch (Exception objException)
            {
                obj_db.logerror(objException, "Fendetec.Messaging.clientmail.getdistributionusers", str_sql);
            }
            return int_Val;
        }

        /// <summary>
        /// This function sends the e-mail to users specified in the output dataset.
        /// </summary>
        /// <param name="obj_dstousers">output parameter contanis the dataset that contains user information.</param>
        /// <param name="str_resolvedsubject"></param>
        /// <param name="str_resolvedbody"></param>
        /// <param name="str_adminmailid"></param>
        /// <returns>Returns 0 for success 1 for failure -1 for exception.</returns>
        private int senddistribution(ref DataSet obj_dstousers, string str_resolvedsubject
                    , string str_resolvedbody, string str_adminmailid, ref DataSet obj_dsattach, ref int int_globalstatus, string str_xmldata, ref XmlNodeList obj_attachmentlist)
        {
            DataSet obj_dsusers = null;
            int int_sendmail = 0;
            if (obj_dstousers != null)
            {
                // Works like the template path, but every send carries the caller's XML, and there
                // is no subscription or distribution branch, so these rows cannot expand further.
                for (int i = 0; i < obj_dstousers.Tables[0].Rows.Count; i++)
                {
                    string str_usrgrpid = string.Empty;
                    DataRow obj_datarow = null;
                    string str_mailid = string.Empty;
                    obj_datarow = obj_dstousers.Tables[0].Rows[i];
                    string str_usertype = obj_datarow["user_type"].ToString();
                    str_usrgrpid = obj_datarow["user_group_id"].ToString();
                    if (str_usertype == "m")
                    {
                        str_mailid = obj_datarow["user_group_id"].ToString();
                        int_sendmail = sendmail(str_xmldata, str_mailid, str_resolvedsubject, str_resolvedbody, str_adminmailid, ref obj_dsattach, ref obj_attachmentlist, "");
                        if (int_sendmail != 0)
                        {
                            int_globalstatus = int_sendmail;
                        }
                    }
                    else
                    {
                        resolveuser obj_resolveuser = new resolveuser();
                        obj_resolveuser.db = obj_db;
                        obj_resolveuser.loggedinuser = obj_user;
                        // Column positions for resolveuser come from the table's own user_group_id
                        // and user_type ordinals rather than fixed numbers.
                        int_sendmail = obj_resolveuser.resolve(obj_datarow, str_xmldata, obj_dstousers.Tables[0].Columns["user_group_id"].Ordinal, obj_dstousers.Tables[0].Columns["user_type"].Ordinal, out obj_dsusers, out str_mailid);
                        obj_resolveuser.Dispose();
                        if (obj_dsusers != null && int_sendmail == 0)
                        {
                            for (int j = 0; j < obj_dsusers.Tables[0].Rows.Count; j++)
                            {
                                // Column 3 of the resolved user table is used as the address.
                                // Duplicates are not filtered here, unlike the template path.
                                int_sendmail = sendmail(str_xmldata, obj_dsusers.Tables[0].Rows[j][3].ToString(), str_resolvedsubject, str_resolvedbody, str_adminmailid, ref obj_dsattach, ref obj_attachmentlist, "");
                                if (int_sendmail != 0)
                                {
                                    int_globalstatus = int_sendmail;
                                }
                            }
                            obj_dsusers.Dispose();
                        }
                        // Mirrors the template path: a non-empty mail string gets one extra send,
                        // whatever the user table held.
                        if (str_mailid != "")
                        {
                            int_sendmail = sendmail(str_xmldata, str_mailid, str_resolvedsubject, str_resolvedbody, str_adminmailid, ref obj_dsattach, ref obj_attachmentlist, "");
                            if (int_sendmail != 0)
                            {
                                int_globalstatus = int_sendmail;
                            }
                        }
                        obj_dsusers = null;
                    }
                    obj_datarow = null;
                }
            }
            return int_sendmail;
        }

        /// <summary>
        /// This function sends the e-mail to users specified in the output dataset.
        /// </summary>
        /// <param name="str_inputuserids">Input parameter contanis input user list.</param>
        /// <param name="str_resolvedsubject"></param>
        /// <param name="str_resolvedbody"></param>
        /// <param name="str_adminmailid"></param>
        /// <returns>Returns 0 for success 1 for failure -1 for exception.</returns>
        private int sendmailtousers(string str_inputuserids
            , string str_resolvedsubject, string str_resolvedbody, string str_adminmailid, ref DataSet obj_dsattach, ref int int_globalstatus, string str_xmldata, ref XmlNodeList obj_attachmentlist, string str_ccuserlist)
        {
            DataSet obj_dsusers = null;
            string str_mailid = "";
            string str_ccinputids = "";
            int int_sendmail = 0;
            resolveuser obj_resolveuser = new resolveuser();
            obj_resolveuser.db = obj_db;
            obj_resolveuser.loggedinuser = obj_user;
            // The whole comma-separated id list is resolved in one call into a user table and a
            // mail string; a nonzero code is recorded in the shared status.
            int_sendmail = obj_resolveuser.resolve(str_inputuserids, out obj_dsusers, out str_mailid);
            obj_resolveuser.Dispose();
            if (int_sendmail != 0)
            {
                int_globalstatus = int_sendmail;
            }

            // The cc lookup status does not replace the recipient lookup result, so the check
            // below gates the per-user sends on the recipient lookup only. Any addresses returned
            // in str_mailid are still sent to.
            getccinputuserids(str_ccuserlist, out str_ccinputids);

            // Column 3 of each resolved user row is the To value, and every message carries the
            // same quoted cc string.
            if (obj_dsusers != null && int_sendmail == 0)
            {
                for (int i = 0; i < obj_dsusers.Tables[0].Rows.Count; i++)
                {
                    int_sendmail = sendmail(str_xmldata, obj_dsusers.Tables[0].Rows[i][3].ToString(), str_resolvedsubject, str_resolvedbody, str_adminmailid, ref obj_dsattach, ref obj_attachmentlist, str_ccinputids);
                    if (int_sendmail != 0)
                    {
                        int_globalstatus = int_sendmail;
                    }
                }
                // The table is cleared and then disposed; the local reference is dropped further
                // down.
                obj_dsusers.Clear();
                obj_dsusers.Dispose();
            }
            // The mail string is passed as a single To value in one sendmail call rather than
            // being split per address.
            if (str_mailid != "")
            {
                int_sendmail = sendmail(str_xmldata, str_mailid, str_resolvedsubject, str_resolvedbody, str_adminmailid, ref obj_dsattach, ref obj_attachmentlist, str_ccinputids);
                if (int_sendmail != 0)
                {
                    int_globalstatus = int_sendmail;
                }
            }
            obj_dsusers = null;

            // Returns only the last sendmail code; the overall outcome lives in int_globalstatus.
            return int_sendmail;
        }
        
        /// <summary>
        /// This function returns input ids in a converted format lfor saending email to cc list members
        /// </summary>
        /// <param name="str_ccuserlist">Input parameter contanis cc user list.</param>
        /// <returns>Returns 0 for success 1 for failure -1 for exception.</returns>
        private int getccinputuserids(string str_ccuserlist, out string str_inputuserids)
        {
            str_inputuserids ="";
            DataSet obj_dsusers = null;
            string str_mailid = "";
            string str_resolvedmailids;
            string str_email = "";
            int int_sendmail = 0;
            resolveuser obj_resolveuser = new resolveuser();
            obj_resolveuser.db = obj_db;
            obj_resolveuser.loggedinuser = obj_user;
            // The cc list goes through the same resolver as the To list, producing a user table
            // and a direct mail string.
            int_sendmail = obj_resolveuser.resolve(str_ccuserlist, out obj_dsusers, out str_resolvedmailids);
            obj_resolveuser.Dispose();

            if (obj_dsusers != null && int_sendmail == 0)
            {
                // Distinct user_mailid values only, so an address repeated across cc groups
                // appears once from this source.
                DataTable dtgroupmailid = obj_dsusers.Tables[0].DefaultView.ToTable(true, new string[] { "user_mailid" });
                if (dtgroupmailid.Rows.Count > 0)
                {
                    for (int j = 0; j < dtgroupmailid.Rows.Count; j++)
                    {
                        str_mailid = dtgroupmailid.Rows[j]["user_mailid"].ToString();

                        if (str_inputuserids != "") {str_inputuserids = str_inputuserids + ",";}
                        // Each address is wrapped in single quotes and joined with commas, so a@x
                        // and b@y become 'a@x','b@y'.
                        str_inputuserids = str_inputuserids + "'" + str_mailid + "'";
                    }
                }
                dtgroupmailid = null;
                obj_dsusers.Clear();
                obj_dsusers.Dispose();
            }
            obj_dsusers = null;
            // The resolver's mail string is split on commas and appended the same way. For
            // example, a@x from users plus "c@z" gives 'a@x','c@z'. No check is made against
            // addresses already in the list.
            if (str_resolvedmailids != "")
            {
                string[] str_mailids = str_resolvedmailids.Split(',');
                if (str_mailids.Length > 0)
                {
                    for (int i = 0; i < str_mailids.Length; i++)
                    {
                        str_email = str_mailids[i];
                        if (str_inputuserids != "") { str_inputuserids = str_inputuserids + ","; }
                        str_inputuserids = str_inputuserids + "'" + str_email + "'";
                    }
                }
            }
            // Returns the resolver code; sendmailtousers ignores it, so a cc lookup failure does
            // not change the send status.
            return int_sendmail;
        }

        /// <summary>
        /// This function resolves all the tags into email body and subject. Then it resolves all the user nodes and send email to final email ids.
        /// </summary>
        /// <param name="str_subject"></param>
        /// <param name="str_body"></param>
        /// <param name="str_xmldata"></param>
        /// <param name="str_inputuserids"></param>
        /// <param name="str_ccuserlist"></param>
        /// <param name="str_bccuserlist"></param>
        /// <returns></returns>
        public int resolve(string str_subject, string str_body, string str_xmldata, string str_inputuserids
                            , string str_ccuserlist, string str_bccuserlist, XmlNodeList obj_attachmentlist)
        {
            string str_adminmailid = "";
            int int_Val = 0;
            int status = 0;
            // The admin lookup code is not copied into status, so only the merge and send steps
            // can make the result nonzero.
            int_Val = getadminmailid(out str_adminmailid);

            string str_resolvedsubject = "";
            string str_resolvedbody = "";
            // An empty id list sends nothing and returns 0. Subject and body come from the
            // arguments, not from a loaded template.
            if (str_inputuserids != "")
            {
                string xbodyinputids = str_inputuserids;
                // Duplicate ids are removed before any merge or send, so each id is resolved at
                // most once per call.
                str_inputuserids = getdistinctinputids(xbodyinputids);
                // When IndexOf finds "workitem.decisionlink" past the start of the body, each id
                // gets its own merge, with that id as the review address, and its own send.
                // Otherwise one merged text goes to the whole list.
                if (str_body.IndexOf("workitem.decisionlink") > 0)
                {
                    string[] strinputids = str_inputuserids.Split(',');
                    foreach (string ustr in strinputids)
                    {
                        // Blank entries, including one left by a trailing comma from
                        // getdistinctinputids, are skipped.
                        if (ustr.Trim() != "")
                        {
                            int_Val = replacetags(str_xmldata, str_subject, str_body, ustr, out str_resolvedsubject, out str_resolvedbody);
                            if (int_Val != 0) { status = int_Val; }

                            // This path has no template attachment rows; only obj_attachmentlist
                            // can supply attachments.
                            DataSet obj_dsattach = null;
                            sendmailtousers(ustr, str_resolvedsubject, str_resolvedbody, str_adminmailid, ref obj_dsattach, ref status, str_xmldata, ref obj_attachmentlist, str_ccuserlist);
                        }
                    }
                }
                else
                {
                    // One shared merge with an empty review address, then a single sendmailtousers
                    // call for the full deduplicated list.
                    int_Val = replacetags(str_xmldata, str_subject, str_body, "", out str_resolvedsubject, out str_resolvedbody);
                    if (int_Val != 0) { status = int_Val; }

                    DataSet obj_dsattach = null;
                    sendmailtousers(str_inputuserids, str_resolvedsubject, str_resolvedbody, str_adminmailid, ref obj_dsattach, ref status, str_xmldata, ref obj_attachmentlist, str_ccuserlist);
                }
            }

            return status;
        }

        /// <summary>
        /// This function gets distinct input ids.
        /// </summary>
        /// <param name="str_ids">Comma separated input ids.</param>
        /// <returns>Distinct input ids.</returns>
        private string getdistinctinputids(string str_ids)
        {
            string distinctids = "";
            // Ids are trimmed and compared with commas around them, so "a" never matches inside
            // "ab". Tracing "a, b,a": "a" is added, then "b" after a comma, then the second "a" is
            // skipped but its comma stays, giving "a,b,".
            string[] inputids = str_ids.Split(',');
            foreach (string iid in inputids)
            {
                if (distinctids != "") {distinctids +=",";}
                if (iid.Trim() !=null)
                {
                        if (distinctids == null) {
                            distinctids += iid.Trim();
                        }
                        else if (!("," + distinctids + ",").Contains("," + iid.Trim() + ",")) {
                            distinctids += iid.Trim();
                        }
                }
            }
            return distinctids;
        }

        /// <summary>
        /// This function resolves all the tags into email body and subject. Then it resolves all the user nodes and send email to final email ids.
        /// </summary>
        /// <param name="obj_dataset"></param>
        /// <returns></returns>
        public int resolve(DataSet obj_dataset)
        {
            string str_adminmailid = "";
            int int_Val = 0;
            int status = 0;
            // The admin code is overwritten by the next step and never reaches status.
            int_Val = getadminmailid(out str_adminmailid);

            DataSet obj_dstousers = null;
            DataSet obj_dsattach = null;
            string str_resolvedsubject = "";
            string str_resolvedbody = "";
            // Uses the loaded template's subject and body, so load must have found a row first;
            // otherwise null subject and body go into the merge.
            int_Val = replacetags(obj_dataset, subject, body, out str_resolvedsubject, out str_resolvedbody);
            if (int_Val != 0) { status = int_Val; }

            // A recipient lookup error becomes the status, but sending still runs on whatever
            // dataset came back.
            int_Val = gettousers(out obj_dstousers);
            if (int_Val != 0) { status = int_Val; }

            // getattachments returns -1 when no template is loaded, and that becomes the status.
            int_Val = getattachments(out obj_dsattach);
            if (int_Val != 0) { status = int_Val; }
            XmlNodeList obj_attachmentlist = null;
            if (obj_dstousers != null)
            {
                // Dataset mode: empty XML, with the caller's DataSet used for user resolution. The
                // attachment list is null, so attachments come only from the template.
                sendmailtousers(ref obj_dstousers, str_resolvedsubject, str_resolvedbody, str_adminmailid, ref obj_dsattach, ref status, "", obj_dataset, TYPE_DATASET, ref obj_attachmentlist);

                // The recipient and attachment datasets are created here and disposed here once
                // sending finishes.
                obj_dstousers.Dispose();
            }
            obj_dstousers = null;
            if (obj_dsattach != null) { obj_dsattach.Dispose(); }
            obj_dsattach = null;

            return status;
        }

        /// <summary>
        /// This function resolves all the tags into email body and subject. Then it resolves all the user nodes and send email to final email ids.
        /// </summary>
        /// <param name="str_xmldata"></param>
        /// <returns></returns>
        public int resolve(string str_xmldata)
        {
            string str_adminmailid = "";
            int int_Val = 0;
            int status = 0;
            int_Val = getadminmailid(out str_adminmailid);

            DataSet obj_dstousers = null;
            DataSet obj_dsattach = null;
            string str_resolvedsubject = "";
            string str_resolvedbody = "";
            // Merges the loaded template's subject and body with the XML and an empty review
            // address.
            int_Val = replacetags(str_xmldata, subject, body, "", out str_resolvedsubject, out str_resolvedbody);
            if (int_Val != 0) { status = int_Val; }

            int_Val = gettousers(out obj_dstousers);
            if (int_Val != 0) { status = int_Val; }

            int_Val = getattachments(out obj_dsattach);
            if (int_Val != 0) { status = int_Val; }
            XmlNodeList obj_attachmentlist = null;
            if (obj_dstousers != null)
            {
                // XML mode with no input DataSet; the attachment list is null, so only template
                // attachments apply, and the XML travels with each message.
                sendmailtousers(ref obj_dstousers, str_resolvedsubject, str_resolvedbody, str_adminmailid, ref obj_dsattach, ref status, str_xmldata, null, TYPE_XML, ref obj_attachmentlist);

                obj_dstousers.Dispose();
            }
            obj_dstousers = null;
            if (obj_dsattach != null) { obj_dsattach.Dispose(); }
            obj_dsattach = null;

            return status;
        }

        /// <summary>
        /// This function gets the admin email-id for sending system generated e-mails.
        /// </summary>
        /// <param name="str_adminmailid">Output parameter that contains the admin e-mail string.</param>
        /// <returns>Returns 0 for success 1 for failure -1 for exception.</returns>
        private int getadminmailid(out string str_adminmailid)
        {
            int int_Val = 0;
            // The configured sender is used when present; only when it is empty or null is the
            // admin user loaded and its mail id used instead.
            str_adminmailid = obj_db.serverconfig.mailsendor;
            try
            {
                if (str_adminmailid == "" || str_adminmailid == null)
                {
                    user obj_adminuser = new user();
                    obj_adminuser.db = obj_db;

                    // The result is loadadmin's code; the admin mail id is taken whatever that
                    // code is.
                    int_Val = obj_adminuser.loadadmin();
                    str_adminmailid = obj_adminuser.mailid;
                    obj_adminuser.Dispose();
                    obj_adminuser = null;
                }
            }
            catch (Exception objException)
            {
                // An exception makes the result -1, and str_adminmailid keeps whatever value it
                // had reached.
                int_Val = -1;
                obj_db.logerror(objException, "Fendetec.Messaging.clientemailtemplate.getadminmailid", "");
            }
            return int_Val;
        }

        /// <summary>
        /// This function sends an e-mail to a recipient with the message passed as an argument to the function.
        /// </summary>
        /// <param name="str_to"></param>
        /// <param name="str_subject"></param>
        /// <param name="str_body"></param>
        /// <param name="str_adminmailid"></param>
        /// <returns>Returns 0 for success 1 for failure -1 for exception.</returns>
        private int sendmail(string str_xmldata, string str_to, string str_subject, string str_body, string str_adminmailid
                                , ref DataSet obj_dsattach, ref XmlNodeList obj_attachmentlist, string str_cc)
        {
            int int_Val = -1;
            email obj_email = new email();
            obj_email.db = obj_db;
            obj_email.loggedinuser = obj_user;
            string str_mailid = "";

            // email.add receives the To value, the merged subject and body, the admin address as
            // sender, the cc string and the XML, and returns a mail id used for attachments.
            int_Val = obj_email.add(str_to, str_subject, str_body
                                      , str_adminmailid, str_cc, "", str_xmldata, out str_mailid);

            if(int_Val==0)
            {
                // Attachments run only after add returns 0 and when at least one attachment source
                // is present. They are resolved again for every message, so a preview form is
                // generated once per recipient.
                if (obj_dsattach != null || obj_attachmentlist != null)
                {
                    int_Val = sendmailattachment(str_xmldata, str_mailid, ref obj_dsattach, ref obj_attachmentlist);
                }
            }
            obj_email.Dispose();
            // Returns add's code, or the attachment step's code when that step ran.
            return int_Val;
        }

        /// <summary>
        /// This method sends attachments.
        /// </summary>
        /// <param name="str_mailid"></param>
        /// <param name="obj_ds"></param>
        /// <returns></returns>
        private int sendmailattachment(string str_xmldata, string str_mailid, ref DataSet obj_ds, ref XmlNodeList obj_attachmentlist)
        {
            string str_objectid = "";
            string str_objecttype = "";
            int int_Val = 0;
            try
            {
                email obj_email = new email();
                obj_email.db = obj_db;
                obj_email.loggedinuser = obj_user;
                // The message just created is reloaded by id so attachments can be added to it.
                int_Val = obj_email.load(str_mailid);
                // Template attachment rows are used only when the reload returned 0; columns 2 and
                // 3 hold each row's object id and object type.
                if (obj_ds != null && obj_ds.Tables[0].Rows.Count > 0 && int_Val == 0)
                {
                    for (int i = 0; i < obj_ds.Tables[0].Rows.Count; i++)
                    {
                        str_objectid = obj_ds.Tables[0].Rows[i][2].ToString();
                        str_objecttype = obj_ds.Tables[0].Rows[i][3].ToString();
                        // Each call overwrites int_Val, so the method returns the result of the
                        // last attachment processed, not the first failure.
                        int_Val = resolveattachment(str_objecttype, str_objectid, str_xmldata, ref obj_email);
                    }
                }
                if (obj_attachmentlist != null && obj_attachmentlist.Count > 0)
                {
                    foreach (XmlNode obj_node in obj_attachmentlist)
                    {
                        // XML attachment nodes give the same pair through their objectid and
                        // objecttype attributes.
                        xmlutil.getattribute(null, obj_node, "objectid", out str_objectid);
                        xmlutil.getattribute(null, obj_node, "objecttype", out str_objecttype);
                        int_Val = resolveattachment(str_objecttype, str_objectid, str_xmldata, ref obj_email);
                    }
                }
                obj_email.Dispose();
                obj_email = null;
            }
            catch (Exception objException)
            {
                int_Val = -1;
                obj_db.logerror(objException, "Fendetec.Messaging.clientemailtemplate.sendmailattachment", "");
            }
            return int_Val;
        }

        /// <summary>
        /// This method resolves attachment.
        /// </summary>
        /// <param name="str_objecttype"></param>
        /// <param name="str_objectid"></param>
        /// <param name="obj_email"></param>
        /// <returns></returns>
        private int resolveattachment(string str_objecttype, string str_objectid, string str_xmldata, ref email obj_email)
        {
            int int_Val = 0;
            try
            {
                string str_strtype = "";
                string str_id = "";
                string str_newattachid = "";
                // Type "p" treats the object id as a parameter id, takes that parameter's value
                // from the XML as the file id list, and continues as type 2002.
                if (str_objecttype == "p")
                {
                    resolveparameter(str_xmldata, str_objectid, out str_id);
                    str_objectid = str_id;
                    str_objecttype = "2002";
                }
                else if (str_objecttype == "pf")//If object type is preview form, then generate the file first and then attach it
                {
                    clientpreviewform obj_previewform = null;
                    obj_previewform = new clientpreviewform();
                    obj_previewform.db = obj_db;
                    obj_previewform.loggedinuser = obj_user;
                    obj_previewform.load(str_objectid);
                    if (obj_previewform.ifexists)
                    {
                        // The form is invoked only when it loads. Otherwise str_id stays empty and
                        // the check below attaches nothing.
                        obj_previewform.invoke(str_objectid, str_xmldata, out str_id);
                    }
                    //Sending the new file id to pickup
                    str_objectid = str_id;
                    str_objecttype = "2002";
                    if (obj_previewform != null)
                    {
                        obj_previewform.Dispose();
                    }
                    obj_previewform = null;
                }
                if (str_objectid != "" && str_objectid != null)
                {
                    // Type 2301 maps to attachment type "23"; 2002 and every other type map to
                    // "2".
                    if (str_objecttype == "2002")
                    {
                        str_strtype = "2";
                    }
                    else if (str_objecttype == "2301")
                    {
                        str_strtype = "23";
                    }
                    else
                    {
                        str_strtype = "2";
                    }
                    // The id may be a comma-separated list; empty pieces are skipped, so "f1,,f2"
                    // adds two attachments.
                    string[] str_ids = str_objectid.Split(',');
                    foreach (string mstr in str_ids)
                    {
                        if (mstr != "" && mstr != null)
                        {
                            int_Val = obj_email.addattachment(str_strtype, mstr, str_objecttype, out str_newattachid);
                            if (int_Val != 0)
                            {
                                // Stops at the first failed attachment and returns its code,
                                // leaving any remaining ids unattached.
                                return int_Val;
                            }
                        }
                    }
                }
            }
            catch (Exception objException)
            {
                int_Val = -1;
                obj_db.logerror(objException, "Fendetec.Messaging.clientemailtemplate.resolveattachment", "");
            }
            return int_Val;
        }

        /// <summary>
        /// This function gets the attachment that needs to be routed with the e-mail from various sources.
        /// This may contain information from the database or from the file system.
        /// </summary>
        /// <param name="obj_ds">Output parameter that contains the attachments and the id for identifying the source..</param>
        /// <returns>Returns 0 for success 1 for failure -1 for exception.</returns>
        private int getattachments(out DataSet obj_ds)
        {
            obj_ds = null;
            // Stays -1 when no template is loaded, which resolve then reports as its status.
            int int_Val = -1;
            try
            {
                if (ifexists)
                {
                    emailtemplate obj_emailtemplate = new emailtemplate();
                    obj_emailtemplate.db = obj_db;
                    obj_emailtemplate.loggedinuser = obj_user;
                    // A separate emailtemplate object reloads the same id to read the attachment
                    // rows; it is disposed once they are read.
                    int_Val = obj_emailtemplate.load(id);
                    if (int_Val == 0)
                    {
                        int_Val = obj_emailtemplate.getattachments(out obj_ds);
                    }
                    obj_emailtemplate.Dispose();
                    obj_emailtemplate = null;
                }
            }
            catch (Exception objException)
            {
                int_Val = -1;
                obj_db.logerror(objException, "Fendetec.Messaging.clientemailtemplate.getattachments", "");
            }
            return int_Val;
        }

        /// <summary>
        /// This function takes care of disposing all the objects / variables of the class.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            // Only the Dispose(true) path does work. Dispose(false) from the finalizer changes
            // nothing and leaves IsDisposed false.
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // The database and user are only dereferenced, not disposed, so the objects
                    // the caller passed in stay usable.
                    obj_user = null;
                    obj_db = null;
                    if (obj_dataset != null)
                    {
                        // The loaded template dataset is disposed here.
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    IsDisposed = true;
                }
            }
        }

        /// <summary>
        /// This function takes care of disposing all the objects / variables of the class.
        /// </summary>
        public void Dispose()
        {
            // Take yourself off the Finalization queue 
            // to prevent finalization code for this object
            // from executing a second time.
            Dispose(true);
            // Dispose has already released everything, so finalization is suppressed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This function takes care of disposing all the objects / variables of the class.
        /// </summary>
        ~clientemailtemplate()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }
    }
}
