using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Forms;

namespace Fendetec.DMS
{
    /// <summary>
    /// Holds one kb_template row in a private one-row DataSet, filled either by load or by datarow.
    /// The read-only properties read that row by column position, so their indexes must match the
    /// order in selectedcolumn. Set db and loggedinuser before calling load, add, edit, delete or
    /// the rights methods, because those use obj_db and obj_user directly. Methods return 0 on
    /// success, the database wrapper's code on its failures, -1 when an exception was caught and
    /// logged, or a 2045xx code when a check fails.
    /// </summary>
    public class template : IDisposable
    {
        /// <summary>
        /// Database wrapper. It is passed on to every helper object this class creates, and its
        /// catch blocks log through it.
        /// </summary>
        karomidb obj_db;
        user obj_user;
        /// <summary>
        /// Holds one table whose row 0 is the current template. load and datarow replace it, and
        /// Dispose clears and disposes it.
        /// </summary>
        DataSet obj_dataset;
        /// <summary>
        /// Makes Dispose(bool) run its cleanup only once.
        /// </summary>
        bool IsDisposed;

        public template()
        {
        }
        public Fendetec.Util.karomidb db
        {
            get{return(obj_db);}
            set{obj_db=value;}
        }
        public Fendetec.Security.user loggedinuser
        {
            get{return(obj_user);}
            set{obj_user=value;}
        }
        /// <summary>
        /// Clone copies only the parent's schema, not its rows, so the new dataset starts empty and
        /// ImportRow adds a copy of obj_row as its single row. The parent's Tables[0] must have the
        /// column layout of selectedcolumn, or the property indexes will read the wrong fields.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset,ref DataRow obj_row)
        {
            obj_dataset=obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        /// <summary>
        /// Every getter and most methods check this first. It is false before load or datarow,
        /// after a load that matched nothing, and after Dispose.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if(obj_dataset!=null && obj_dataset.Tables[0].Rows.Count>0)
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// Column 0 is template_id. It is null when no row is loaded, and edit, delete and the
        /// rights methods put it into their SQL.
        /// </summary>
        public string id
        {
            get{return(ifexists?obj_dataset.Tables[0].Rows[0][0].ToString():null);}
        }
        public string templatename
        {
            get{return(ifexists?obj_dataset.Tables[0].Rows[0][1].ToString():null);}
        }
        public string description
        {
            get{return(ifexists?obj_dataset.Tables[0].Rows[0][2].ToString():null);}
        }
        public string recordname
        {
            get{return(ifexists?obj_dataset.Tables[0].Rows[0][3].ToString():null);}
        }
        public string tfboxid
        {
            get{return(ifexists?obj_dataset.Tables[0].Rows[0][4].ToString():null);}
        }
        public string tfcontenttypeid
        {
            get{return(ifexists?obj_dataset.Tables[0].Rows[0][5].ToString():null);}
        }
        public string tffoldervpath
        {
            get{return(ifexists?obj_dataset.Tables[0].Rows[0][6].ToString():null);}
        }
        public string destboxid
        {
            get{return(ifexists?obj_dataset.Tables[0].Rows[0][7].ToString():null);}
        }
        public string destcontenttypeid
        {
            get{return(ifexists?obj_dataset.Tables[0].Rows[0][8].ToString():null);}
        }
        public string destfoldervpath
        {
            get{return(ifexists?obj_dataset.Tables[0].Rows[0][9].ToString():null);}
        }
        public string addedby
        {
            get{return(ifexists?obj_dataset.Tables[0].Rows[0][10].ToString():null);}
        }
        /// <summary>
        /// Column 11 is portal_user.user_lastname, which comes from the join in load and not from
        /// kb_template.
        /// </summary>
        public string addedbyname
        {
            get{return(ifexists?obj_dataset.Tables[0].Rows[0][11].ToString():null);}
        }
        public string addeddate
        {
            get{return(ifexists?obj_dataset.Tables[0].Rows[0][12].ToString():null);}
        }
        /// <summary>
        /// Gives 0 when no row is loaded, so a caller cannot tell that case apart from a stored
        /// status of 0.
        /// </summary>
        public int templatefilestatus
        {
            get{return(ifexists?int.Parse(obj_dataset.Tables[0].Rows[0][13].ToString()):0);}
        }
        public int destfilestatus
        {
            get{return(ifexists?int.Parse(obj_dataset.Tables[0].Rows[0][14].ToString()):0);}
        }
        /// <summary>
        /// Unlike the other string getters, this one returns an empty string rather than null when
        /// no row is loaded.
        /// </summary>
        public string templateurl
        {
            get { return (ifexists ? obj_dataset.Tables[0].Rows[0][15].ToString() : ""); }
        }
        /// <summary>
        /// Lists 16 columns. Their order sets indexes 0 to 15 used by the getters above, so a new
        /// column should go at the end to keep the existing indexes valid.
        /// </summary>
        public string selectedcolumn
        {
            get
            {
                return("kb_template.template_id,kb_template.template_name,kb_template.description,kb_template.record_name,kb_template.tf_boxid,kb_template.tf_contenttypeid,kb_template.tf_foldervpath,kb_template.dest_boxid,kb_template.dest_contenttypeid,kb_template.dest_foldervpath,kb_template.addedby,portal_user.user_lastname,kb_template.addeddate,kb_template.tf_filestatus,kb_template.dest_filestatus,kb_template.template_url");
            }
        }
        /// <summary>
        /// Joins kb_template to portal_user on addedby with an inner join, so a template whose
        /// addedby has no portal_user row is not found and ifexists stays false. Single quotes in
        /// the id are doubled before it is placed in the literal. GetDataSet writes straight into
        /// obj_dataset. On an exception the error is logged and -1 is returned.
        /// </summary>
        public int load(string str_templateid)
        {
            string strsql="";
            int intresponse=-1;
            try
            {
                // No spaces are written around obj_db.nolock here, so that value has to supply its
                // own surrounding whitespace for the table alias and the following inner join to
                // stay separate.
                strsql="select "+this.selectedcolumn+" from " + obj_db.datadb + "kb_template kb_template" + obj_db.nolock + "inner join " + obj_db.sessiondb + "portal_user portal_user" + obj_db.nolock + "on portal_user.user_kid = kb_template.addedby and kb_template.template_id='"+str_templateid.Replace("'","''")+"'";
                intresponse=obj_db.GetDataSet(strsql,out obj_dataset);
            }
            catch(Exception g)
            {
                obj_db.logerror(g,"Fendetec.DMS.template.load",strsql);
            }
            return(intresponse);
        }
        /// <summary>
        /// Returns 204506 if no template is loaded. Otherwise it loads the content type named by
        /// destcontenttypeid and asks it for its objects. If that content type is not found, the
        /// result stays -1 and obj_formds stays null. Callers read column 1 of each returned row as
        /// a form id.
        /// </summary>
        public int getformobjects(out DataSet obj_formds)
        {
            obj_formds=null;
            string strsql="";
            int intresponse=-1;
            try
            {
                if(!ifexists)
                    return(204506);
                contenttype obj_contenttype=new contenttype();
                obj_contenttype.db=this.obj_db;
                obj_contenttype.loggedinuser=obj_user;
                // Uses the destination content type, not tf_contenttypeid.
                obj_contenttype.load(destcontenttypeid);
                if(obj_contenttype.ifexists)
                    intresponse=obj_contenttype.getobjects(out obj_formds);

                obj_contenttype.Dispose();
                obj_contenttype=null;

            }
            catch(Exception g)
            {
                obj_db.logerror(g,"Fendetec.DMS.template.getformobjects",strsql);
            }
            return(intresponse);
        }

        /// <summary>
        /// Concatenates the formmodel of each form listed by getformobjects. For example, rows with
        /// form ids A and B give "&lt;form&gt;" + modelA + modelB + "&lt;/form&gt;". With zero
        /// rows, str_xml stays empty. The returned code comes from the last formversion.load call,
        /// so a failed load on an earlier row is not reported.
        /// </summary>
        public int getformxml(out string str_xml)
        {
            str_xml="";
            DataSet obj_formds=null;
            Fendetec.Forms.formversion obj_formversion =null;
            string str_formid="";
            string strformxml = "";
            string str_log="";
            int intresponse=-1;

            try
            {
                intresponse=this.getformobjects(out obj_formds);
                // Any nonzero code from getformobjects, including 204506 or the -1 for a missing
                // content type, is passed up unchanged.
                if(intresponse!=0)
                    return(intresponse);
                if(obj_formds!=null)
                {
                    if(obj_formds.Tables[0].Rows.Count>0)
                    {
                        str_xml="<form>";
                        obj_formversion = new Fendetec.Forms.formversion();
                        obj_formversion.db=this.obj_db;
                        obj_formversion.loggedinuser=this.obj_user;
                        // A single formversion object is reloaded for each row, and its formmodel
                        // is read right after each load.
                        for(int i=0;i<obj_formds.Tables[0].Rows.Count;i++)
                        {
                            str_formid="";
                            strformxml = "";
                            str_formid=obj_formds.Tables[0].Rows[i][1].ToString();
                            intresponse=obj_formversion.load(str_formid);
                            strformxml=obj_formversion.formmodel;
                            str_xml=str_xml+strformxml;
                        }
                        str_xml=str_xml+"</form>";
                        obj_formversion.Dispose();
                        obj_formversion=null;
                    }
                    obj_formds.Clear();
                    obj_formds.Dispose();
                }
                obj_formds=null;
            }
            catch(Exception g)
            {
                obj_db.logerror(g,"Fendetec.DMS.template.getformxml",str_log);
            }
            return(intresponse);
        }

        /// <summary>
        /// Runs the same loop as getformxml, but builds each fragment with
        /// glbfunctions.getinstancexml from the form's model and name and wraps the result in
        /// &lt;model&gt; instead of &lt;form&gt;. Here too, the returned code reflects only the
        /// last formversion.load.
        /// </summary>
        public int getinstancexml(out string str_xml)
        {
            str_xml="";
            DataSet obj_formds=null;
            Fendetec.Forms.formversion obj_formversion =null;
            string str_formid="";
            string strformxml = "";
            string str_log="";
            int intresponse=-1;

            try
            {
                intresponse=this.getformobjects(out obj_formds);
                if(intresponse!=0)
                    return(intresponse);
                if(obj_formds!=null)
                {
                    if(obj_formds.Tables[0].Rows.Count>0)
                    {
                        str_xml="<model>";
                        obj_formversion = new Fendetec.Forms.formversion();
                        obj_formversion.db=this.obj_db;
                        obj_formversion.loggedinuser=this.obj_user;
                        for(int i=0;i<obj_formds.Tables[0].Rows.Count;i++)
                        {
                            str_formid="";
                            strformxml = "";
                            str_formid=obj_formds.Tables[0].Rows[i][1].ToString();
                            intresponse=obj_formversion.load(str_formid);
                            strformxml=Fendetec.Util.glbfunctions.getinstancexml(obj_formversion.formmodel,obj_formversion.formname,"",true);
                            str_xml=str_xml+strformxml;
                        }
                        str_xml=str_xml+"</model>";
                        obj_formversion.Dispose();
                        obj_formversion=null;
                    }
                    obj_formds.Clear();
                    obj_formds.Dispose();
                }
                obj_formds=null;
            }
            catch(Exception g)
            {
                obj_db.logerror(g,"Fendetec.DMS.template.getinstancexml",str_log);
            }
            return(intresponse);
        }

        /// <summary>
        /// Creates a sqlfolder with this template's db and user, without calling any load on it,
        /// and copies its id only when it reports a row.
        /// </summary>
        int getfolderid(out string str_folderid)
        {
            str_folderid="";
            Fendetec.DMS.SqlStorage.sqlfolder fd=null;
            int intresponse=-1;
            try
            {
                fd=new Fendetec.DMS.SqlStorage.sqlfolder();
                fd.db=this.db;
                fd.loggedinuser=this.loggedinuser;
                if(fd.ifexists)
                    str_folderid=fd.id;
                fd.Dispose();
                fd=null;
            }
            catch(Exception g)
            {
                obj_db.logerror(g,"Fendetec.DMS.template.getfolderid","");
            }
            return(intresponse);
        }
        /// <summary>
        /// Validates the required fields in a fixed order, so the first failing check decides which
        /// code comes back; str_desc, str_tfboxid and str_destboxid are not checked. It then
        /// rejects a duplicate template_name with 204507, inserts the row, and returns a freshly
        /// loaded template through obj_template. The current instance is left unchanged. A null
        /// argument that reaches Replace throws, and that ends as a logged -1.
        /// </summary>
        public int add(string str_templatename,string str_desc,string str_recordname,string str_tfboxid,string str_tfcontenttypeid,string str_tffoldervpath,string str_destboxid,string str_destcontenttypeid,string str_destfoldervpath,int int_tfilestatus,int int_destfilestatus,out template obj_template)
        {
            obj_template=null;
            string strsql="";
            string str_templateid="";
            string str_count="";
            int introws=-1;
            int intresponse=-1;
            try
            {
                if(!glbfunctions.ValidateParameter(str_templatename,true,true,true,200))
                    return(204501);
                if(!glbfunctions.ValidateParameter(str_recordname,true,true,true,50))
                    return(204504);
                if(!glbfunctions.ValidateParameter(str_tfcontenttypeid,true,true,true,30))
                    return(204503);
                if(!glbfunctions.ValidateParameter(str_tffoldervpath,true,true,true,260))
                    return(204508);
                if(!glbfunctions.ValidateParameter(str_destcontenttypeid,true,true,true,30))
                    return(204514);
                if(!glbfunctions.ValidateParameter(str_destfoldervpath,true,true,true,260))
                    return(204515);

                // The name check counts matches across the whole kb_template table, using the N
                // prefix so Unicode names compare as stored.
                strsql="Select Count(*) from " + obj_db.datadb + "kb_template " + this.obj_db.nolock + " Where template_name = N'" + str_templatename.Replace("'","''") + "'";
                intresponse=this.obj_db.GetSingleValue(strsql,0,out str_count);
                if(intresponse!=0)
                    return(intresponse);
                // If str_count is not a number, TryParse sets introws to 0, so the duplicate check
                // passes.
                int.TryParse(str_count,out introws);
                if(introws>0)
                    return(204507);

                // The new id comes from glbfunctions.getuniquenumber using the user's key, so
                // loggedinuser must be set. The same id is then used to reload the row.
                str_templateid=glbfunctions.getuniquenumber(obj_user.user_kid);
                // template_url is not written here, and addeddate is set by the database through
                // getdate().
                strsql="Insert into " + obj_db.datadb + "kb_template" + obj_db.rowlock + "(template_id,template_name,description,record_name,tf_boxid,tf_contenttypeid,tf_foldervpath,dest_boxid,dest_contenttypeid,dest_foldervpath,addedby,addeddate,tf_filestatus,dest_filestatus) values ('" +str_templateid+"'," +
                 "N'"+str_templatename.Replace("'","''")+"'," +
                 "N'"+str_desc.Replace("'","''")+"'," +
                 "'"+str_recordname.Replace("'","''")+"'," +
                 "'"+str_tfboxid.Replace("'","''")+"'," +
                 "'"+str_tfcontenttypeid.Replace("'","''")+"'," +
                 "N'"+str_tffoldervpath.Replace("'","''")+"'," +
                 "'"+str_destboxid.Replace("'","''")+"'," +
                 "'"+str_destcontenttypeid.Replace("'","''")+"'," +
                 "N'"+str_destfoldervpath.Replace("'","''")+"'," +
                 "'"+obj_user.user_kid+"',"+
                 "getdate(),"+int_tfilestatus.ToString()+","+int_destfilestatus.ToString()+")";
                         intresponse=this.obj_db.Execute(strsql);
                if(intresponse!=0)
                    return(intresponse);
                obj_template=new template();
                obj_template.db = obj_db;
                obj_template.loggedinuser = obj_user;
                // The code returned by add is the result of this load, so add can fail even after
                // the insert succeeded.
                intresponse = obj_template.load(str_templateid);
            }
            catch(Exception g)
            {
                obj_db.logerror(g,"Fendetec.DMS.template.add",strsql);
                intresponse=-1;
            }
            return(intresponse);
        }
        /// <summary>
        /// Requires a loaded template. The duplicate-name check leaves out this template's own id,
        /// so saving under the current name is allowed. obj_dataset is not refreshed after the
        /// update, so the getters keep returning the old values until load is called again.
        /// </summary>
        public int edit(string str_templatename,string str_desc,string str_recordname,string str_tfboxid,string str_tfcontenttypeid,string str_tffoldervpath,string str_destboxid,string str_destcontenttypeid,string str_destfoldervpath,int int_tffilestatus,int int_destfilestatus)
        {
            string strsql="";
            string str_count="";
            int introws=-1;
            int intresponse=-1;
            try
            {
                if(!this.ifexists)
                    return(204506);
                if(!glbfunctions.ValidateParameter(str_templatename,true,true,true,200))
                    return(204501);
                if(!glbfunctions.ValidateParameter(str_tfcontenttypeid,true,true,true,30))
                    return(204503);
                if(!glbfunctions.ValidateParameter(str_tffoldervpath,true,true,true,260))
                    return(204508);
                if(!glbfunctions.ValidateParameter(str_destcontenttypeid,true,true,true,30))
                    return(204514);
                if(!glbfunctions.ValidateParameter(str_destfoldervpath,true,true,true,260))
                    return(204515);

                // this.id is placed here without its quotes being doubled, unlike the id in the
                // update below.
                strsql="Select Count(*) from " + obj_db.datadb + "kb_template " + obj_db.nolock + "Where template_name = N'" + str_templatename.Replace("'","''")+ "' and template_id <> '"+this.id+"'";
                intresponse=this.obj_db.GetSingleValue(strsql,0,out str_count);
                if(intresponse!=0)
                    return(intresponse);
                int.TryParse(str_count,out introws);
                if(introws>0)
                    return(204507);

                strsql = "Update " + obj_db.datadb + "kb_template " + obj_db.rowlock + "set template_name = N'"+str_templatename.Replace("'","''")+"',description = N'"+str_desc.Replace("'","''")+"',record_name = '"+str_recordname.Replace("'","''")+"',tf_boxid = '"+str_tfboxid.Replace("'","''")+"',tf_contenttypeid = '"+str_tfcontenttypeid.Replace("'","''")+"',tf_foldervpath = N'"+str_tffoldervpath.Replace("'","''")+"',dest_boxid = '"+str_destboxid.Replace("'","''")+"',dest_contenttypeid = '"+str_destcontenttypeid.Replace("'","''")+"',dest_foldervpath = N'"+str_destfoldervpath.Replace("'","''")+"', tf_filestatus = "+int_tffilestatus.ToString()+",dest_filestatus = "+int_destfilestatus.ToString()+" Where template_id = '"+id.Replace("'","''")+"'";
                intresponse=this.obj_db.Execute(strsql);
            }
            catch(Exception g)
            {
                obj_db.logerror(g,"Fendetec.DMS.template.edit",strsql);
                intresponse=-1;
            }
            return(intresponse);
        }
        /// <summary>
        /// Deletes in a fixed order: template files first, stopping if that fails, then the rights
        /// rows, then the template row. The result of the rights delete is overwritten, so the
        /// returned code is that of the final delete. Afterwards obj_dataset still holds the row,
        /// so ifexists stays true.
        /// </summary>
        public int delete()
        {
            string strsql="";
            int intresponse = -1;
            try
            {
                if(!this.ifexists)
                    return(204506);
                intresponse = deletetemplatefiles();
                if(intresponse!=0)
                    return(intresponse);
                strsql = "delete from "+ this.obj_db.datadb + "kb_templaterights"+obj_db.rowlock+" where template_id='" + this.id + "'";
                intresponse = this.obj_db.Execute(strsql);

                strsql = "delete from "+ this.obj_db.datadb + "kb_template"+obj_db.rowlock+" where template_id='" + this.id + "'";
                intresponse = this.obj_db.Execute(strsql);
            } 
            catch(Exception g)
            {
                obj_db.logerror(g,"Fendetec.DMS.template.delete",strsql);
            }
            return(intresponse);
        }
        /// <summary>
        /// Hands the removal of this template's files to templatefile.deletebytemplate and returns
        /// its code. It returns 204506 if no template is loaded.
        /// </summary>
        public int deletetemplatefiles()
        {
            int intreturn=-1;
            try
            {
                if(!ifexists)
                    return(204506);
                Fendetec.DMS.templatefile obj_templatefile = new Fendetec.DMS.templatefile();
                obj_templatefile.db=this.obj_db;
                obj_templatefile.loggedinuser=this.obj_user;
                intreturn = obj_templatefile.deletebytemplate(this.id);
                obj_templatefile.Dispose();
            }
            catch(Exception g)
            {
                obj_db.logerror(g,"Fendetec.DMS.template.deletetemplatefiles","");
            }
            return(intreturn);
        }
        /// <summary>
        /// Passes the template and rights table names, the key columns and this.id to
        /// usermodules.getsetsecurityxml, which builds the access XML. The enabled flag it returns
        /// is discarded.
        /// </summary>
        public int getaccessxml(out string str_securityxml)
        {
            str_securityxml="";

            int intreturn=-1;
            bool bln_enabled=false;
            try
            {
                usermodules obj_modules=new usermodules();
                obj_modules.db=obj_db;
                obj_modules.loggedinuser=obj_user;
                intreturn=obj_modules.getsetsecurityxml(obj_db.datadb,"kb_template","kb_templaterights","", obj_db.datadb,"user_group_id","user_type","template_id", this.id,"",out str_securityxml, out bln_enabled);
                obj_modules.Dispose();
            }
            catch(Exception g)
            {
                obj_db.logerror(g,"Fendetec.DMS.template.getaccessxml","");
            }
            return(intreturn);
        }

        /// <summary>
        /// Replaces this template's rights with the items in str_xml. The insert header lists
        /// template_id, user_group_id, user_type, instance_id, then one columnprimary per module,
        /// then tenant_id. Each items/item node supplies type, value and one attribute per module
        /// column. For example, with one module whose column is c1, an item with type g, value 5
        /// and c1 x becomes the row (id, 5, g, new instance id, x, tenant). Because LoadXml and
        /// SelectNodes run before the delete, malformed XML is logged, returns -1 and leaves the
        /// existing rights in place.
        /// </summary>
        public int addrights(string str_xml)
        {
            System.Xml.XmlNode obj_node;
            System.Xml.XmlNodeList obj_nodes;
            System.Xml.XmlDocument obj_xmldoc=new System.Xml.XmlDataDocument();

            string strsql ;

            string strusertype="";
            string struserid = "";
            string strtypesql = "";
            int intreturn = -1;
            string str_instanceid="";
            string strvalue="";
            string str;

            System.Collections.ICollection moduledictionary;
            Fendetec.Security.usermodulelist objmodulelist = new usermodulelist();

            strsql = "";
            try
            {
                objmodulelist.db=this.obj_db;
                objmodulelist.loggedinuser=this.obj_user;
                objmodulelist.getmodules();
                moduledictionary = objmodulelist.items;
                strsql = "Insert into " + obj_db.datadb + "kb_templaterights " + obj_db.rowlock + " (template_id,user_group_id,user_type,instance_id";
                if(moduledictionary!=null)
                {
                    // Both module loops go over the same collection, so the header columns and
                    // each row's values stay in matching order. An item that is not a usermodules
                    // throws a cast exception, which is caught and logged.
                    foreach(usermodules objmodule in moduledictionary)
                    {
                        strsql = strsql + "," + objmodule.columnprimary;
                    }
                }
                strsql += ",tenant_id) values ";
                obj_xmldoc.LoadXml(str_xml);
                obj_nodes=obj_xmldoc.SelectNodes("items/item");

                // The old rights are removed before any insert. If an insert fails later, the
                // earlier items stay inserted, the rest are missing, and the old rights are
                // already gone.
                intreturn = this.deletetemplaterights();
                if(intreturn!=0)
                    return(intreturn);
                if(obj_nodes.Count>0)
                {
                    for(int i=0;i<obj_nodes.Count;i++)
                    {
                        obj_node=obj_nodes.Item(i);
                        str_instanceid = glbfunctions.getuniquenumber(obj_user.user_kid);
                        xmlutil.getattribute(null,obj_node, "type", out strusertype);
                        xmlutil.getattribute(null, obj_node, "value", out strvalue);

                        // A user item's value is mapped through checkUserId; group values are used
                        // as given.
                        if (strusertype == "u")
                            struserid = checkUserId(strvalue);
                        else
                            struserid = strvalue;

                        strtypesql = "('"+this.id.Replace("'","''")+"','"+struserid.Replace("'","''")+"','"+strusertype.Replace("'","''")+"','"+str_instanceid+"'";
                        if(moduledictionary!=null)
                        {
                            string strvalue2="";
                            foreach(usermodules objmodule in moduledictionary)
                            {
                                xmlutil.getattribute(null, obj_node, objmodule.columnprimary, out strvalue2);
                                strtypesql = strtypesql +",'"+strvalue2.Replace("'","''") +"'";
                            }
                        }
                        strtypesql = strtypesql+",'" +this.obj_db.tenantid+"')";
                        str = strsql+strtypesql;
                        // Items whose user id resolved to an empty string are skipped instead of
                        // being inserted.
                        if (struserid != "")
                        {
                            intreturn = addtempalerights(str);
                            if(intreturn!=0)
                                return(intreturn);
                        }
                    }//for loop
                }// node>0
                moduledictionary=null;
                obj_node = null;
                obj_nodes=null;
                obj_xmldoc=null;
                objmodulelist.Dispose();
                objmodulelist=null;
            }
            catch(Exception g)
            {
                obj_db.logerror(g,"Fendetec.DMS.template.addrights",strsql);
            }
            finally
            {
                if(objmodulelist!=null) objmodulelist.Dispose();
                    objmodulelist=null;
                obj_nodes=null;
                obj_xmldoc=null;
            }
            return intreturn;
        }

        /// <summary>
        /// Asks the logged-in user object for the default creator matching str_userid. On an
        /// exception it logs through errorlogger rather than obj_db and returns an empty string,
        /// which makes addrights skip that item.
        /// </summary>
        private string checkUserId(string str_userid)
        {
            string strUserId = "";

            try
            {
                strUserId = this.obj_user.getdefaultcreator(str_userid);

            }
            catch (Exception ex)
            {
                Fendetec.Util.errorlogger.logerror(ex);
            }

            return strUserId;
        }

        /// <summary>
        /// Runs the given statement exactly as passed, so the caller must already have doubled any
        /// quotes in the values.
        /// </summary>
        public int addtempalerights(string str_sqlinsert)
        {
            int intreturn=-1;
            try
            {
                intreturn = obj_db.Execute(str_sqlinsert);
                if(intreturn!=0)
                    return(intreturn);
            }
            catch(Exception g)
            {
                obj_db.logerror(g,"Fendetec.DMS.template.addtempalerights","");
            }
            return(intreturn);
        }

        /// <summary>
        /// Removes rights for this template and the current tenant only. When no template is
        /// loaded, nothing runs and -1 is returned, which makes addrights stop before inserting
        /// anything.
        /// </summary>
        public int deletetemplaterights()
        {
            string strsql="";
            int intreturn=-1;
            try
            {
                if(this.ifexists)
                {
                    strsql = "Delete from " + obj_db.datadb + "kb_templaterights " + obj_db.rowlock + " Where template_id ='"+this.id+"'"+" and tenant_id='"+this.obj_db.tenantid+"'";
                    intreturn = obj_db.Execute(strsql);
                    if(intreturn!=0)
                        return(intreturn);
                }
            }
            catch(Exception g)
            {
                obj_db.logerror(g,"Fendetec.DMS.template.deletetemplaterights",strsql);
            }
            return(intreturn);
        }
        #region Dispose obj
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }	
        /// <summary>
        /// Does cleanup only when called with true. The finalizer path does nothing and leaves
        /// IsDisposed false. After cleanup, db and loggedinuser are null and ifexists is false.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if(!this.IsDisposed)
            {
                if(disposedStatus)
                {
                    this.obj_db=null;
                    this.obj_user=null;
                    if(this.obj_dataset!=null)
                    {
                        this.obj_dataset.Clear();
                        this.obj_dataset.Dispose();
                    }
                    this.obj_dataset=null;
                    this.IsDisposed=true;
                }
            }
        }
        /// <summary>
        /// Calls Dispose(false) only, which does no work, so nothing is released when this object
        /// is finalized without an explicit Dispose.
        /// </summary>
        ~template()
        {
            Dispose(false);
        }
        #endregion
    }
}
