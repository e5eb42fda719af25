/*
 * Adapts an SAP connection object to the data-provider contract that the providers class
 * dispatches to, turning each call into an int status of 0 for success or -1 for failure with the
 * exception message in str_msg. open must run first, because it creates the connection object that
 * close and the delegating methods use; before that, those calls fail on a null reference, which
 * is caught and returned as -1. Apart from delegating, the class builds text from an XML template:
 * a field-definition document from column metadata, a comma-separated column list with decimal
 * casts, and a condition string from the template's Condition nodes. The paged SQL query and the
 * stored-procedure result set are not produced here; both return empty outputs at once. Disposing
 * closes the connection.
 */
using System;
using Fendetec.Util;
using System.Xml;
using System.Data;
using System.Collections;

namespace Fendetec.Application
{
    /// <summary>
    /// 对SAP数据库的更深的扩展 
    /// 目的是将来可以更的拓展更多的数据源系统  不仅仅是SAP还有其他的一些数据源系统
    /// </summary>
    public class sapprovider : IDataProviders, IDisposable
    {
        /// <summary>
        /// Created fresh by each open call and null until then, so earlier calls to close or the
        /// delegating methods throw inside their try blocks and report -1.
        /// </summary>
        private FendetecSAPProvider.SAPConnectionProvider obj_provider = null;
        private bool IsDisposed = false;
        /// <summary>
        /// Assigned by providers.open, together with the user below, just before that wrapper
        /// delegates open to this class.
        /// </summary>
        private karomidb obj_db;
        private Fendetec.Security.user obj_user;
        public karomidb db
        {
            set { obj_db = value; }
            get { return obj_db; }
        }
        public Fendetec.Security.user user
        {
            set { obj_user = value; }
            get { return obj_user; }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public sapprovider()
        {
        }
        
        /// <summary>
        ///  打开SAP数据源连接
        /// </summary>
        /// <param name="str_connstr">sap数据源连接字符串</param>
        /// <param name="str_msg">返回错误值</param>
        /// <returns>成功返回0，失败返回-1</returns>
        public int open(string str_connstr, out string str_msg)
        {
            str_msg = "";
            int int_return = -1;
            try
            {
                // Each call makes a new connection object, so the field always refers to the
                // connection from the latest open.
                obj_provider = new FendetecSAPProvider.SAPConnectionProvider();
                obj_provider.open(str_connstr, ref str_msg);
                // Success means only that the call returned without an exception; any message the
                // connection wrote into str_msg is passed back even when the result is 0.
                int_return = 0;
            }
            catch (Exception ex)
            {
                str_msg = ex.Message;
                int_return = -1;
                errorlogger.logerror(ex);
            }
            return int_return;
        }
        /// <summary>
        /// 获得记录总数
        /// </summary>
        /// <param name="str_sql">要拿的语句sql</param>
        /// <param name="str_xml">模板名称</param>
        /// <param name="str_return">记录的统计总数</param>
        /// <param name="str_msg">错误值</param>
        /// <returns>成功返回0，失败返回-1</returns>
        public int getrecordcount(string str_sql, string str_xml, out string str_return, out string str_msg)
        {
            str_msg = "";
            str_return = "";
            int int_return = -1;
            try
            {
                // The count comes back from the connection as a string and is not parsed or
                // checked here.
                obj_provider.getrecordcount(str_sql, str_xml, ref str_return, ref str_msg);
                int_return = 0;
            }
            catch (Exception ex)
            {
                str_msg = ex.Message;
                int_return = -1;
                errorlogger.logerror(ex);
            }
            return int_return;
        }
        /// <summary>
        /// 获得结果集
        /// </summary>
        /// <param name="str_sql">sql语句</param>
        /// <param name="str_xml">sql模板</param>
        /// <param name="str_ordersql">sql次序语句</param>
        /// <param name="obj_dataset">得到的结果集</param>
        /// <param name="str_msg">错误信息值</param>
        /// <returns>成功返回0，失败返回-1</returns>
        private int getdataset(string str_sql, string str_xml, string str_ordersql, out DataSet obj_dataset, out string str_msg)
        {
            str_msg = "";
            obj_dataset = null;
            DataSet obj_temp = null;
            int int_return = -1;
            try
            {
                // The connection fills obj_temp; when no order text is given, that DataSet is
                // handed back unchanged.
                obj_provider.getdataset(str_sql, str_xml, ref obj_temp, ref str_msg);
                // An order string such as "\"NAME\" DESC" has its double quotes stripped to "NAME
                // DESC". The first table is sorted through its default view and the sorted rows
                // are copied into a new table inside a new DataSet. Only Tables[0] is kept on this
                // path, and the original DataSet is disposed.
                if (str_ordersql != "" && str_ordersql != null)
                {
                    // DefaultView is a single view on the table, so obj_dv below is this same
                    // view, and its Sort is set again with the same text minus the leading space.
                    obj_temp.Tables[0].DefaultView.Sort = " " + str_ordersql.Replace("\"", "");
                    DataView obj_dv = obj_temp.Tables[0].DefaultView;
                    obj_dv.Sort = str_ordersql.Replace("\"", "");
                    // ToTable copies the rows in sorted order, which is what keeps the ordering
                    // after the view and the source DataSet are disposed.
                    DataTable obj_dt = obj_dv.ToTable();
                    obj_dataset = new DataSet();
                    obj_dataset.Tables.Add(obj_dt);
                    obj_temp.Dispose();
                    obj_temp = null;
                    obj_dv.Dispose();
                    obj_dt.Dispose();
                    obj_dt = null;
                }
                else
                {
                    obj_dataset = obj_temp;
                }
                int_return = 0;
            }
            catch (Exception ex)
            {
                str_msg = ex.Message;
                int_return = -1;
                errorlogger.logerror(ex);
            }
            return int_return;
        }
        /// <summary>
        /// 获得数据表的详细信息
        /// </summary>
        /// <param name="str_sql">数据表的名称</param>
        /// <param name="str_columnxml">数据表列名的XML</param>
        /// <param name="obj_dataset">列的结果集</param>
        /// <param name="str_msg">错误信息</param>
        /// <returns>成功返回0，失败返回-1</returns>
        public int getcolumndetail(string str_sql, out string str_columnxml, out DataSet obj_dataset, out string str_msg)
        {
            str_msg = "";
            obj_dataset = null;
            str_columnxml = "";
            int int_return = -1;
            try
            {
                // The connection returns column metadata rows, which buildfldxml reads by the
                // FIELDNAME, DATATYPE and INTLEN columns.
                obj_provider.getcolumndetail(str_sql, ref obj_dataset, ref str_msg);
                // If buildfldxml throws, the catch below reports -1, while obj_dataset may already
                // hold the metadata set.
                buildfldxml(ref obj_dataset, out str_columnxml);
                int_return = 0;
            }
            catch (Exception ex)
            {
                str_msg = ex.Message;
                int_return = -1;
                errorlogger.logerror(ex);
            }
            return int_return;
        }
        /// <summary>
        /// 得到结果集，SAP数据源不支持，返回-1
        /// </summary>
        /// <param name="bool_paged">分页的布尔类型</param>
        /// <param name="bool_showall">显示全部的布尔类型</param>
        /// <param name="obj_xmldoc">sql模板XML文件</param>
        /// <param name="int_start">起始</param>
        /// <param name="int_pagesize">页面大小</param>
        /// <param name="str_wheresql">约束条件</param>
        /// <param name="str_extraorder">次序</param>
        /// <param name="obj_dataset">结果集</param>
        /// <param name="str_msg">错误信息</param>
        /// <param name="str_actualsql">真实sql</param>
        /// <param name="str_formatsql">自定义sql</param>
        /// <param name="str_count">统计变量</param>
        /// <returns>返回-1</returns>
        public int getsqldataset(bool bool_paged, bool bool_showall, XmlDocument obj_xmldoc, int int_start, int int_pagesize, string str_wheresql, string str_extraorder, out DataSet obj_dataset, out string str_msg, out string str_actualsql, out string str_formatsql, out string str_count)
        {
            // Returns -1 without using the connection, so providers.getsqldataset gets no rows
            // from an SAP source. Each out value is assigned only because C# requires every out
            // parameter to be set.
            int int_return = -1;
            str_msg = "";
            obj_dataset = null;
            str_count = "";
            str_actualsql = "";
            str_formatsql = "";
            return int_return;
        }
       /// <summary>
        /// 构造XML表结构
       /// </summary>
       /// <param name="obj_dsbuild">构建表结构的目标源</param>
       /// <param name="str_fldxml">返回字段XML</param>
        private void buildfldxml(ref DataSet obj_dsbuild, out string str_fldxml)
        {
            // The result stays an empty string when the first table has no rows, so no Fields
            // wrapper is produced at all.
            str_fldxml = "";
            try
            {
                // A DataSet with no tables throws here; the catch logs and rethrows, and
                // getcolumndetail then reports -1.
                int int_rc = obj_dsbuild.Tables[0].Rows.Count;
                if (int_rc > 0)
                {
                    str_fldxml += "<Fields>";
                    for (int i = 0; i < obj_dsbuild.Tables[0].Rows.Count; i++)
                    {
                        // Each row becomes one Field element. A row with FIELDNAME CODE, DATATYPE
                        // CHAR and INTLEN 18 yields Name and id CODE, DataField CODE, Type CHAR,
                        // MaxLength 18 and DisplayName CODE, with every value passed through
                        // encodexml first.
                        str_fldxml += "<Field Name=\"" + glbfunctions.encodexml(obj_dsbuild.Tables[0].Rows[i]["FIELDNAME"].ToString()) + "\" id=\"" + glbfunctions.encodexml(obj_dsbuild.Tables[0].Rows[i]["FIELDNAME"].ToString()) + "\">";
                        str_fldxml += "<DataField>" + glbfunctions.encodexml(obj_dsbuild.Tables[0].Rows[i]["FIELDNAME"].ToString()) + "</DataField>";
                        str_fldxml += "<Type>" + glbfunctions.encodexml(obj_dsbuild.Tables[0].Rows[i]["DATATYPE"].ToString()) + "</Type>";
                        str_fldxml += "<MaxLength>" + glbfunctions.encodexml(obj_dsbuild.Tables[0].Rows[i]["INTLEN"].ToString()) + "</MaxLength>";
                        str_fldxml += "<DisplayName>" + glbfunctions.encodexml(obj_dsbuild.Tables[0].Rows[i]["FIELDNAME"].ToString()) + "</DisplayName>";
                        // Each field starts hidden with an empty Scale, which getscale later reads
                        // as 0 decimals.
                        str_fldxml += "<Visible>False</Visible>";
                        str_fldxml += "<Scale></Scale>";
                        str_fldxml += "<QueryName></QueryName>";
                        str_fldxml += "</Field>";
                    }
                    str_fldxml += "</Fields>";
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                // Rethrowing passes the failure to getcolumndetail, whose catch turns it into -1
                // and the message.
                throw;
            }
        }
        /// <summary>
        /// 得到 一定范围的结果集的开始和结束值
        /// </summary>
        /// <param name="str_sql">sql语句</param>
        /// <param name="str_xml">sql模板</param>
        /// <param name="int_start">开始值</param>
        /// <param name="int_endrecord">结束值</param>
        /// <param name="obj_dataset">结果集</param>
        /// <param name="str_msg">错误信息</param>
        /// <returns>成功返回0，失败返回-1</returns>
        public int getpagingdataset(string str_sql, string str_xml, int int_start, int int_endrecord, out DataSet obj_dataset, out string str_msg)
        {
            obj_dataset = null;
            str_msg = "";
            // The out DataSet starts empty because it is passed by reference. The connection may
            // fill or replace it, and on failure it is not reset to null.
            obj_dataset = new DataSet();
            int int_return = -1;
            try
            {
                // int_start and int_endrecord pass straight to the connection; no range check is
                // made here.
                obj_provider.getpagingdataset(str_sql, str_xml, int_start, int_endrecord, ref obj_dataset, ref str_msg);
                int_return = 0;
            }
            catch (Exception ex)
            {
                str_msg = ex.Message;
                errorlogger.logerror(ex);
                // A failure returns -1 with the message in str_msg.
                int_return = -1;
            }
            return int_return;
        }
        /// <summary>
        /// 获得存储过程的变量属性
        /// </summary>
        /// <param name="str_procedurename">过程名</param>
        /// <param name="arr_parametername">属性名</param>
        /// <param name="arr_datatype">数据类型</param>
        /// <param name="arr_size">大小</param>
        /// <param name="str_msg">错误信息</param>
        /// <returns>成功返回0，失败返回-1</returns>
        public int getprocedureparameters(string str_procedurename, out string[] arr_parametername, out string[] arr_datatype, out string[] arr_size, out string str_msg)
        {
            // The starting 0 is overwritten by the try or the catch before the method returns.
            int int_return = 0;
            arr_parametername = null;
            arr_datatype = null;
            arr_size = null;
            str_msg = "";
            try
            {
                // The three arrays stay null unless the connection assigns them.
                obj_provider.getprocedureparameters(str_procedurename, ref arr_parametername, ref arr_datatype, ref arr_size, ref str_msg);
                int_return = 0;
            }
            catch (Exception ex)
            {
                str_msg = ex.Message;
                int_return = -1;
                errorlogger.logerror(ex);
            }
            return int_return;
        }
       /// <summary>
        /// 获得存储过程的结果集合，SAP数据源不支持
       /// </summary>
       /// <param name="obj_xmldoc">sql模板XML</param>
       /// <param name="arr_inputvariables">变量名的集合</param>
       /// <param name="str_wheresql">约束条件</param>
       /// <param name="str_ordersql">次序语句</param>
       /// <param name="str_procedurequery">处理条件</param>
       /// <param name="str_count">统计变量</param>
       /// <param name="obj_dataset">结果集</param>
       /// <param name="str_msg">错误信息</param>
       /// <returns>返回0</returns>
        public int getproceduredataset(XmlDocument obj_xmldoc, ArrayList arr_inputvariables, string str_wheresql, string str_ordersql, out string str_procedurequery, out string str_count, out DataSet obj_dataset, out string str_msg)
        {
            // Returns 0 with a null DataSet and empty strings, so providers.getproceduredataset
            // reports success with no rows for an SAP source.
            int int_return = 0;
            obj_dataset = null;
            str_msg = "";
            str_procedurequery = "";
            str_count = "";
            return int_return;
        }
        /// <summary>
        /// 获得表
        /// </summary>
        /// <param name="obj_dataset">结果集</param>
        /// <param name="str_msg">错误信息</param>
        /// <returns>成功返回0，失败返回-1</returns>
        public int gettable(out DataSet obj_dataset, out string str_msg)
        {
            int int_return = -1;
            str_msg = "";
            obj_dataset = null;
            try
            {
                // The connection supplies the DataSet; on failure it stays null, or holds whatever
                // the connection assigned before throwing.
                obj_provider.gettable(ref obj_dataset, ref str_msg);
                int_return = 0;
            }
            catch (Exception ex)
            {
                str_msg = ex.Message;
                int_return = -1;
                errorlogger.logerror(ex);
            }
            return int_return;
        }
        /// <summary>
        /// 获得表的列表
        /// </summary>
        /// <param name="str_tablename">表名</param>
        /// <param name="str_tableclass">表类型</param>
        /// <param name="obj_dataset">结果集</param>
        /// <param name="str_msg">错误信息</param>
        /// <returns>成功返回0，失败返回-1</returns>
        public int gettablelist(string str_tablename, string str_tableclass, out DataSet obj_dataset, out string str_msg)
        {
            int int_return = -1;
            str_msg = "";
            obj_dataset = null;
            try
            {
                obj_provider.gettablelist(str_tablename, str_tableclass, ref obj_dataset, ref str_msg);
                int_return = 0;
            }
            catch (Exception ex)
            {
                str_msg = ex.Message;
                int_return = -1;
                errorlogger.logerror(ex);
            }
            return int_return;
        }
        /// <summary>
        /// 获得存储过程中的列名
        /// </summary>
        /// <param name="str_execprocedure">过程名</param>
        /// <param name="obj_dataset">结果集</param>
        /// <param name="str_msg">错误信息</param>
        /// <returns>成功返回0，失败返回-1</returns>
        public int getexternalcolumnname(string str_execprocedure, out DataSet obj_dataset, out string str_msg)
        {
            int int_return = -1;
            str_msg = "";
            obj_dataset = null;
            try
            {
                obj_provider.getexternalcolumnname(str_execprocedure, ref obj_dataset, ref str_msg);
                int_return = 0;
            }
            catch (Exception ex)
            {
                str_msg = ex.Message;
                int_return = -1;
                errorlogger.logerror(ex);
            }
            return int_return;
        }
        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="str_sql">SQL语句</param>
        /// <param name="str_msg">错误信息</param>
        /// <returns>成功返回0，失败返回-1</returns>
        public int Execute(string str_sql, out string str_msg)
        {
            str_msg = "";
            int int_return = -1;
            try
            {
                // Unlike the other delegating methods, a failure here is returned as -1 with its
                // message but is not written through errorlogger.
                obj_provider.Execute(str_sql,ref str_msg);
                int_return = 0;
            }
            catch (Exception ex)
            {
                str_msg = ex.Message;
                int_return = -1;
            }
            return int_return;
        }
		/// <summary>
		/// 获得列的SQL
		/// </summary>
		/// <param name="obj_xmldoc">XML模板文件</param>
		/// <returns>返回字符串</returns>
        public string getcolumnsql(XmlDocument obj_xmldoc)
        {
            int int_type;
            XmlNodeList obj_nodes;
            string str_return = "";
            string str_column = "";
            try
            {
                // Fields are read in document order, and each adds one entry to a comma-separated
                // select list; with no Field nodes the result is an empty string.
                obj_nodes = obj_xmldoc.SelectNodes("/model/Fields/Field");
                if (obj_nodes.Count > 0)
                {
                    foreach (XmlNode obj_node in obj_nodes)
                    {
                        if (str_return != "")
                        {
                            str_return += ",";
                        }
                        // The DataField text serves both as the listed column name and as the key
                        // for the type and scale lookups.
                        str_column = obj_node.SelectSingleNode("DataField").InnerText;
                        int_type = getdatatype(obj_node.SelectSingleNode("DataField").InnerText,obj_xmldoc);
                        // Types that getdatatype maps to 1 or 30 get a cast. A DataField AMOUNT of
                        // Type decimal with Scale 2 becomes "cast(AMOUNT as decimal(13,2))
                        // AMOUNT", which keeps the original name as the alias. All other fields
                        // are listed as the bare name.
                        if (int_type == 1 || int_type == 30)// Numeric、Money
                        {
                            int int_scale = getscale(obj_node.SelectSingleNode("DataField").InnerText, obj_xmldoc);
                            str_column = "cast(" + str_column + " as decimal(13," + int_scale + ")) " + str_column;
                        }
                        str_return += str_column;
                    }
                }
                obj_nodes = null;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                // The exception reaches the caller; providers.getcolumnsql has no catch around
                // this call.
                throw;
            }
            return str_return;
        }
		/// <summary>
		/// 获得域的SQL
		/// </summary>
		/// <param name="obj_xmldoc">XML模板文件</param>
		/// <returns>返回字符串</returns>
        public string getfieldsql(XmlDocument obj_xmldoc)
        {
            // The karomisql instance is released in the finally block whatever the outcome.
            karomisql obj_fendetec = new karomisql();
            XmlNodeList obj_nodes;
            string str_column, str_operator, str_condext, str_customext;
            int int_type;
            string str_option = "";
            string str_return = "";

            try
            {
                // Each Condition node needs option, colname, operator, condext and customext
                // children. A missing one throws a NullReferenceException, which is logged and
                // rethrown.
                obj_nodes = obj_xmldoc.SelectNodes("/model/Conditions/Condition");
                if (obj_nodes.Count > 0)
                {
                    string str_returncond;
                    foreach (XmlNode obj_node in obj_nodes)
                    {
                        str_option = obj_node.SelectSingleNode("option").InnerText;
                        str_column = obj_node.SelectSingleNode("colname").InnerText;
                        str_operator = obj_node.SelectSingleNode("operator").InnerText;
                        str_condext = obj_node.SelectSingleNode("condext").InnerText;
                        str_customext = obj_node.SelectSingleNode("customext").InnerText;
                        int_type = getdatatype(str_column, obj_xmldoc);
                        str_returncond = "";
                        // Only conditions marked custom produce text, with customext as the
                        // compared value. For any other condext, str_returncond stays empty and
                        // the condition is left out.
                        if (str_condext == "custom")
                        {
                            getsapcondition(str_column, str_operator, str_condext, str_customext, int_type, "", "", out str_returncond);
                        }
                        // Each condition's own option joins it to the text before it, so the first
                        // condition's option is ignored. For example, A eq 1 (option AND) followed
                        // by B gt 5 (option OR) gives "A EQ '1' OR B GT '5'".
                        if (str_returncond != "")
                        {
                            if (str_return != "")
                            {
                                str_return = str_return + " " + str_option + " ";
                            }
                            str_return += str_returncond;
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
            finally
            {
                obj_fendetec.Dispose();
                obj_fendetec = null;
            }
            return str_return;
        }
		/// <summary>
		/// 获取SAP的条件语句
		/// </summary>
		/// <param name="str_column">列名</param>
		/// <param name="str_operator">操作符</param>
		/// <param name="str_customcond">自定义</param>
		/// <param name="str_value1">值1</param>
		/// <param name="datatype">数据类型</param>
		/// <param name="str_fromvalue">从哪</param>
		/// <param name="str_tovalue">到哪</param>
		/// <param name="str_return">返回一个字符串类型的值</param>
		/// <returns>返回0</returns>
        private int getsapcondition(string str_column, string str_operator, string str_customcond, string str_value1, int datatype, string str_fromvalue, string str_tovalue, out string str_return)
        {
            // Operators are matched case-sensitively. bt, ex and any unrecognised operator leave
            // the result empty, and getfieldsql then drops it. Values are always wrapped in single
            // quotes whatever the data type, and the method always returns 0.
            str_return = "";
            if (str_operator == "bt")
            {
            }
            else if (str_operator == "eq")
            {
                str_return = str_column + " EQ '" + escapevalue(str_value1) + "'";
            }
            else if (str_operator == "lt")
            {
                str_return = str_column + " LT '" + escapevalue(str_value1) + "'";
            }
            else if (str_operator == "gt")
            {
                str_return = str_column + " GT '" + escapevalue(str_value1) + "'";
            }
            else if (str_operator == "le")
            {
                str_return = str_column + " LE '" + escapevalue(str_value1) + "'";
            }
            else if (str_operator == "ge")
            {
                str_return = str_column + " GE '" + escapevalue(str_value1) + "'";
            }
            else if (str_operator == "ne")
            {
                str_return = str_column + " NE '" + escapevalue(str_value1) + "'";
            }
            else if (str_operator == "co")
            {
                // co wraps the value in % wildcards, so the value ab gives "COL like '%ab%'".
                str_return = str_column + " like '%" + escapevalue(str_value1) + "%'";
            }
            else if (str_operator == "in")
            {
                // in splits a comma list into OR-joined EQ tests through parseincondition.
                str_return = parseincondition(str_column, str_value1);
            }
            else if (str_operator == "ex")
            {
            }
            else if (str_operator == "nc")
            {
                // nc and sw use CS, with and without not; the value is quoted but gets no
                // wildcards.
                str_return = str_column + " not CS '" + escapevalue(str_value1) + "'";
            }
            else if (str_operator == "sw")
            {
                str_return = str_column + " CS '" + escapevalue(str_value1) + "'";
            }
            return 0;
        }
		/// <summary>
		/// 转义条件值中的单引号
		/// </summary>
		/// <param name="str_value">条件值</param>
		/// <returns>转义后的值</returns>
        private string escapevalue(string str_value)
        {
            // Null becomes an empty string, so the quoted literal is still well formed.
            if (str_value == null)
            {
                return "";
            }
            // Doubling single quotes keeps a value such as it's inside the literal as 'it''s'.
            return str_value.Replace("'", "''");
        }
		/// <summary>
		/// 筛选方法
		/// </summary>
		/// <param name="str_columnname">列的名称</param>
		/// <param name="str_value">字符串的值</param>
		/// <returns>
		/// 返回一个string类型的字符串
		/// </returns>
        private string parseincondition(string str_columnname, string str_value)
        {
            string str_return = "";
            string str_condition = "";
            string str_temp2="";
            // Trace for column COL with value A,"B", : the split gives A, "B" and an empty piece.
            // Quotes are stripped and empty pieces skipped, giving "( COL EQ 'A' or  COL EQ 'B')".
            foreach (string str_temp in str_value.Split(','))
            {
                str_temp2 = str_temp.Replace("\"", "");
                if (str_temp2 != "")
                {
                    if (str_condition != "")
                    {
                        str_condition += " or ";
                    }
                    str_condition += " " + str_columnname + " EQ '" + escapevalue(str_temp2) + "'";
                }
            }
            // After the loop, str_temp2 holds the last piece. When no piece survived, as for an
            // empty value, the result is a single unparenthesised "COL EQ ''".
            if (str_condition == "")
                str_return = str_columnname + " EQ '" + escapevalue(str_temp2) + "'";
            else
                str_return = "(" + str_condition + ")";
            return str_return;
        }
		/// <summary>
		/// 获得数据类型
		/// </summary>
		/// <param name="str_colname">字段名称</param>
		/// <param name="obj_xmldoc">XML模板</param>
		/// <returns>返回数据类型编号，默认为2</returns>
        private int getdatatype(string str_colname, XmlDocument obj_xmldoc)
        {
            XmlNodeList obj_nodes;
            string str_xpath;
            string str_type = "";
            int int_return = 2;
            try
            {
                // The column name is placed inside single quotes in the XPath, so it must equal
                // the DataField text exactly.
                str_xpath = "/model/Fields/Field[DataField[.='" + str_colname + "']]";
                obj_nodes = obj_xmldoc.SelectNodes(str_xpath);
                if (obj_nodes.Count > 0)
                {
                    // When several Fields share the DataField, the last one's Type wins. A
                    // matching Field without a Type child throws here.
                    foreach (XmlNode obj_node in obj_nodes)
                    {
                        str_type = obj_node.SelectSingleNode("Type").InnerText;
                    }
                }
                // With no match, str_type stays empty and keeps the default 2, as does any type
                // not listed. The comparison uses the lower-cased text, so Int32 and INT32 both
                // map to 1.
                str_type = str_type.ToLower();
                if (str_type == "string")
                {
                    int_return = 2;// NVarChar
                }
                else if (str_type == "decimal")
                {
                    int_return = 1;// Numeric
                }
                else if (str_type == "int16")
                {
                    int_return = 1;// Numeric
                }
                else if (str_type == "int32")
                {
                    int_return = 1;// Numeric
                }
                else if (str_type == "money")
                {
                    int_return = 30;// Money
                }
                else if (str_type == "smallmoney")
                {
                    int_return = 30;// Money
                }
                obj_nodes = null;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
            return int_return;
        }
		/// <summary>
		/// 获得字段的小数位数
		/// </summary>
		/// <param name="str_colname">字段名称</param>
		/// <param name="obj_xmldoc">XML模板</param>
		/// <returns>小数位数</returns>
        private int getscale(string str_colname, XmlDocument obj_xmldoc)
        {
            XmlNodeList obj_nodes;
            string str_xpath;
            string str_scale = "";
            int int_return = 0;
            try
            {
                // Only the first matching Scale element is read.
                str_xpath = "/model/Fields/Field[DataField[.='" + str_colname + "']]/Scale";
                obj_nodes = obj_xmldoc.SelectNodes(str_xpath);
                if (obj_nodes.Count > 0)
                {
                    str_scale = obj_nodes[0].InnerText;
                }
                if (str_scale != "")
                {
                    // Non-numeric scale text such as x falls back to 0 decimals, while 4 gives 4.
                    if (!int.TryParse(str_scale, out int_return))
                    {
                        int_return = 0;
                    }
                }
                obj_nodes = null;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
            return int_return;
        }
        /// <summary>
        /// 关闭数据源
        /// </summary>
        /// <returns>成功返回0，失败返回-1</returns>
        public int close()
        {
            // 0 is returned unless close throws. Calling this before open throws on the null
            // connection, which is logged and returned as -1.
            int int_return = 0;
            try
            {
                obj_provider.close();
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                int_return = -1;
            }
            return int_return;
        }
        /// <summary>
        /// 释放SAP数据源
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            // 如果IsDisposed为true，说明该对象已经被处理过了，不用执行后续操作  
            if (!this.IsDisposed)
            {
                // Only the explicit Dispose path closes the connection and marks the object
                // disposed, so a second Dispose() call skips close.
                if (disposedStatus)
                {//释放
                    close();
                    this.IsDisposed = true;
                }
            }
        }
        ~sapprovider()
        {
            // With false, Dispose does no work, so the finalizer never closes the connection.
            Dispose(false);
        }
        /// <summary>
        /// SAP数据源的释放
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // SuppressFinalize keeps the finalizer from running after an explicit Dispose.
            GC.SuppressFinalize(this);
        }
    }
}
