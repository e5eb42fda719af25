using System;
using System.Linq;
using System.Xml;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;
using System.Collections;

namespace Fendetec.Application
{
    /// <summary>
    /// 可以对各种数据源进行扩展
    /// </summary>
    public class providers : IDisposable
    {
        /// <summary>
        /// Wraps the one connector picked by name. Set db and loggedinuser before open, because
        /// open copies them onto the connector and every error path logs through obj_db.
        /// </summary>
        private karomidb obj_db;
        private user obj_user;
        private IDataProviders i_dp = null;
        private bool IsDisposed = false;

        public karomidb db
        {
            set { obj_db = value; }
            get { return obj_db; }
        }
        public user loggedinuser
        {
            set { obj_user = value; }
            get { return obj_user; }
        }

        private string str_providername = "";
        /// <summary>
        /// 数据源初始化
        /// </summary>
        /// <param name="str_provider">
        /// 数据源名称
        /// </param>
        public providers(string str_provider)
        {
            // init gives null for an unknown name, and casting null succeeds. i_dp then stays
            // null, and every later call raises NullReferenceException, which most wrappers catch,
            // log and turn into -1.
            i_dp = (IDataProviders)init(str_provider);
        }
        /// <summary>
        /// 根据数据源名称初始化数据源
        /// </summary>
        /// <param name="str_prvd">
        /// 数据源名称
        /// </param>
        /// <returns>
        /// 返回对应的数据源对象，未知名称返回null
        /// </returns>
        public object init(string str_prvd)
        {
            str_providername = str_prvd;
            // Names match exactly and are case-sensitive. The SQL OLEDB connector accepts either
            // of two spellings.
            if (str_prvd == "SAP_CONNECTIONSTRING")
            {
                return new sapprovider();
            }
            if (str_prvd == "ORACLE_NET")
            {
                return new oraclenetprovider();
            }
            if (str_prvd == "MSSQL_DOTNET_SQL_OLEDB" || str_prvd == ".Net Framework Data Provider for Sql OLEDB")
            {
                return new sqloledbprovider();
            }
            // An unknown name produces null rather than an exception.
            return null;
        }
        /// <summary>
        /// 打开数据源
        /// </summary>
        /// <param name="str_connstr">
        /// 连接字符串
        /// </param>
        /// <param name="str_msg">
        /// 错误信息
        /// </param>
        /// <returns>
        /// 返回数据源的执行结果，出错返回-1
        /// </returns>
        public int open(string str_connstr, out string str_msg)
        {
            int int_return = -1;
            str_msg = "";
            try
            {
                // db and user are pushed to the connector on each open, so values assigned after
                // construction still reach it, provided they are set before open.
                i_dp.db = obj_db;
                i_dp.user = obj_user;
                int_return = i_dp.open(str_connstr, out str_msg);
            }
            catch (Exception ex)
            {
                // obj_db must be set here, or logerror throws from inside the catch block and the
                // -1 is never returned.
                obj_db.logerror(ex, "Fendetec.Application.providers.open", "");
            }
            return int_return;
        }
        /// <summary>
        /// 获得所选表的列名
        /// </summary>
        /// <param name="str_sql">
        /// 表名称
        /// </param>
        /// <param name="str_columnxml">
        /// 所选表的列名，返回XML
        /// </param>
        /// <param name="obj_dataset">
        /// 列的结果集
        /// </param>
        /// <param name="str_msg">
        /// 返回错误讯息
        /// </param>
        /// <returns>
        /// 返回数据源的执行结果
        /// </returns>
        public int getcolumndetail(string str_sql, out string str_columnxml, out DataSet obj_dataset, out string str_msg)
        {
            // Starts at 0. The catch below logs the error and sets -1, leaving an empty
            // str_columnxml and a null obj_dataset.
            int int_return = 0;
            str_msg = "";
            str_columnxml = "";
            obj_dataset = null;
            DataSet obj_ds = null;
            try
            {
                int_return = i_dp.getcolumndetail(str_sql, out str_columnxml, out obj_ds, out str_msg);
                // Assigned only after the connector returns, so a throw leaves obj_dataset null.
                obj_dataset = obj_ds;
            }
            catch (Exception ex)
            {
                int_return = -1;
                obj_db.logerror(ex, "Fendetec.Application.providers.getcolumndetail", "");
            }
            return int_return;
        }
        /// <summary>
        /// 获得数据源中对应函数的输入变量
        /// </summary>
        /// <param name="str_procedurename">
        /// 存储过程名称 
        /// </param>
        /// <param name="arr_parametername">
        /// 变量
        /// </param>
        /// <param name="arr_datatype">
        /// 类型
        /// </param>
        /// <param name="arr_size">
        /// 长度大小
        /// </param>
        /// <param name="str_msg">
        /// 错误讯息
        /// </param>
        /// <returns>
        /// 返回数据源的执行结果，出错返回-1
        /// </returns>
        public int getprocedureparameters(string str_procedurename, out string[] arr_parametername, out string[] arr_datatype, out string[] arr_size, out string str_msg)
        {
            int int_return = -1;
            arr_parametername = null;
            arr_datatype = null;
            arr_size = null;
            str_msg = "";
            try
            {
                int_return = i_dp.getprocedureparameters(str_procedurename, out arr_parametername, out arr_datatype, out arr_size, out str_msg);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.providers.getprocedureparameters", "");
            }
            return int_return;
        }
        /// <summary>
        /// 获得存储过程的结果集
        /// </summary>
        /// <param name="obj_xmldoc">
        /// XML模板文件
        /// </param>
        /// <param name="arr_inputvariables">
        /// 变量集合
        /// </param>
        /// <param name="str_wheresql">
        /// where语句
        /// </param>
        /// <param name="str_ordersql">
        /// orderby语句
        /// </param>
        /// <param name="str_procedurequery">
        /// 查询处理
        /// </param>
        /// <param name="str_count">
        /// sum count的返回值
        /// </param>
        /// <param name="obj_dataset">
        /// 获得到的结果集
        /// </param>
        /// <param name="str_msg">
        /// 错误信息
        /// </param>
        /// <returns>
        /// 返回数据源的执行结果，出错返回-1
        /// </returns>
        public int getproceduredataset(XmlDocument obj_xmldoc, ArrayList arr_inputvariables, string str_wheresql, string str_ordersql, out string str_procedurequery, out string str_count, out DataSet obj_dataset, out string str_msg)
        {
            int int_return = -1;
            str_msg = "";
            obj_dataset = null;
            str_procedurequery = "";
            str_count = "";
            try
            {
                int_return = i_dp.getproceduredataset(obj_xmldoc, arr_inputvariables, str_wheresql, str_ordersql, out str_procedurequery, out str_count, out obj_dataset, out str_msg);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.providers.getpagingdataset", "");
            }
            return int_return;
        }
        /// <summary>
        /// 得到数据表的结果集
        /// </summary>
        /// <param name="bool_paged">
        /// 是否分页的布尔变量
        /// </param>
        /// <param name="bool_showall">
        /// 是否全部显示的布尔变量
        /// </param>
        /// <param name="obj_xmldoc">
        /// XML模板文件
        /// </param>
        /// <param name="int_start">
        /// 从表的哪条开始
        /// </param>
        /// <param name="int_pagesize">
        /// 每页显示多少条数据
        /// </param>
        /// <param name="str_wheresql">
        /// 条件语句
        /// </param>
        /// <param name="str_extraorder">
        /// 次序语句
        /// </param>
        /// <param name="obj_dataset">
        /// 获得的结果集
        /// </param>
        /// <param name="str_msg">
        /// 错误信息
        /// </param>
        /// <param name="str_actualsql">
        /// 实际中使用的sql语句
        /// </param>
        /// <param name="str_formatsql">
        /// 自定义sql
        /// </param>
        /// <param name="str_count">
        /// 实际起作用的语句
        /// </param>
        /// <returns>
        /// 返回数据源的执行结果，出错返回-1
        /// </returns>
        public int getsqldataset(bool bool_paged, bool bool_showall, XmlDocument obj_xmldoc, int int_start, int int_pagesize, string str_wheresql, string str_extraorder, out DataSet obj_dataset, out string str_msg, out string str_actualsql, out string str_formatsql, out string str_count)
        {
            int int_return = -1;
            str_msg = "";
            obj_dataset = null;
            str_count = "";
            str_actualsql = "";
            str_formatsql = "";
            try
            {
                // Only user is refreshed here. The connector keeps the db it was given at open.
                i_dp.user = obj_user;
                int_return = i_dp.getsqldataset(bool_paged, bool_showall, obj_xmldoc, int_start, int_pagesize, str_wheresql, str_extraorder, out obj_dataset, out str_msg, out str_actualsql, out str_formatsql, out str_count);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.providers.getpagingdataset", "");
            }
            return int_return;
        }
        /// <summary>
        /// 获得字段sql
        /// </summary>
        /// <param name="obj_xmldoc">
        /// XML模板文件
        /// </param>
        public string getfieldsql(XmlDocument obj_xmldoc)
        {
            // Not wrapped, so exceptions from the connector reach the caller. That includes the
            // NullReferenceException raised when no connector matched the name.
            return i_dp.getfieldsql(obj_xmldoc);
        }
        /// <summary>
        /// 获得列sql
        /// </summary>
        /// <param name="obj_xmldoc">
        /// XML模板文件
        /// </param>
        public string getcolumnsql(XmlDocument obj_xmldoc)
        {
            return i_dp.getcolumnsql(obj_xmldoc);
        }
        /// <summary>
        /// 数据源关闭
        /// </summary>
        /// <returns>
        /// 返回数据源的执行结果，出错返回-1
        /// </returns>
        public int close()
        {
            int int_return = -1;
            try
            {
                int_return = i_dp.close();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.providers.close", "");
            }
            return int_return;
        }
        /// <summary>
        /// 释放数据源
        /// </summary>
        public void Dispose()
        {
            // An explicit Dispose is the only path that closes and releases the connector.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposedStatus)
        {
            // 如果IsDisposed为true，说明该对象已经被处理过了，不用执行后续操作  
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {//释放
                    // close runs before Dispose. sapprovider's own Dispose calls close a second
                    // time, and that second call catches and logs its own errors.
                    if (i_dp != null)
                    {
                        //释放对象
                        i_dp.close();
                        i_dp.Dispose();
                    }
                    i_dp = null;
                    // Set only on the disposing path, so a finalizer call never marks the object
                    // as disposed.
                    this.IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Dispose(false) does no work, so a providers object that is never disposed leaves its
        /// connector open.
        /// </summary>
        ~providers()
        {
            Dispose(false);//释放关闭数据源
        }
        /// <summary>
        /// 获得数据源提供者列表
        /// </summary>
        /// <param name="obj_ds">
        /// 结果集
        /// </param>
        /// <returns>
        /// 返回查询结果，出错返回-1
        /// </returns>
        public int getitems(out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = "";
            int int_return = -1;
            try
            {
                // defaultdb and nolock are concatenated exactly as given, so defaultdb must carry
                // its own trailing separator. This reads the application database through obj_db,
                // not the chosen connector, so it works even when i_dp is null.
                str_sql = "Select provider_key,provider_name from " + obj_db.defaultdb + "appl_conn_providers " + obj_db.nolock;
                int_return = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.providers.getitems", str_sql);
            }
            return int_return;
        }
        public int gettable(out DataSet obj_dataset, out string str_msg)
        {
            int int_return = -1;
            str_msg = "";
            obj_dataset = null;
            try
            {
                int_return = i_dp.gettable(out obj_dataset, out str_msg);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.providers.gettable", "");
            }
            return int_return;
        }
        public int getexternalcolumnname(string str_execprocedure, out DataSet obj_dataset, out string str_msg)
        {
            int int_return = -1;
            str_msg = "";
            obj_dataset = null;
            try
            {
                int_return = i_dp.getexternalcolumnname(str_execprocedure, out obj_dataset, out str_msg);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.providers.getdatacolumn", "");
            }
            return int_return;
        }
        /// <summary>
        /// 执行语句
        /// </summary>
        /// <param name="str_sql">
        /// 执行的语句sql
        /// </param>
        /// <param name="str_msg">
        /// 返回的信息
        /// </param>
        /// <returns>
        /// 返回数据源的执行结果，出错返回-1
        /// </returns>
        public int Execute(string str_sql, out string str_msg)
        {
            int int_return = -1;
            str_msg = "";
            try
            {
                int_return = i_dp.Execute(str_sql, out str_msg);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.providers.Execute", "");
            }
            return int_return;
        }
    }
}
