/*
 * Maintains kb_supportedextension, the objects attached to each processor, which
 * assetprocessor.issupported counts. Each row holds an object_id with an object_type and an
 * order_id. An object_id may be a document group, in which case getitems adds the group's name.
 * Rows are added one at a time and deleted per processor. db must be set before any call, and
 * loggedinuser is not read.
 */
namespace Fendetec.Handlers
{
    #region using directives

    using System;
    using System.Data;
    using Fendetec.Security;
    using Fendetec.Application;
    using Fendetec.Util;

    #endregion

    public class supportedextension :IDisposable
    {
        #region Variable Declaration

        private Fendetec.Util.karomidb obj_db;
        private Fendetec.Security.user obj_user;
        private bool IsDisposed = false;

        #endregion

        #region Constructor

        public supportedextension()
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

        #region Methods

            public string selectedcolumns
            {
                get
                {
                    // The columns read by getextbyinternalid; getitems selects its own list.
                    return "internal_id,object_id,object_type";
                }
            }

            /// <summary>
            /// The left outer join keeps every row of the processor. group_name is filled when
            /// object_id matches a doc_groupid and is DBNull otherwise, for example for a plain
            /// extension entry. Rows are sorted by order_id.
            /// </summary>
            public int getitems(string str_processorid, out System.Data.DataSet obj_ds)
            {
                obj_ds = null;
                string str_query = "";
                int int_retval = -1;
                try
                {
                    str_query = "select kb_supportedextension.object_id,kb_supportedextension.object_type,kb_documentgroup.group_name from " + obj_db.defaultdb + "kb_supportedextension kb_supportedextension " + obj_db.nolock + "" +
                                " left outer join " + obj_db.defaultdb + "kb_documentgroup kb_documentgroup " + obj_db.nolock + " on kb_supportedextension.object_id=kb_documentgroup.doc_groupid where processor_id='" + str_processorid.Replace("'", "''") + "' order by order_id";
                    int_retval = obj_db.GetDataSet(str_query, out obj_ds);
                }
                catch (Exception ex)
                {
                    // The query text is not passed to the log here, unlike in delete.
                    obj_db.logerror(ex, "Fendetec.Handlers.supportedextension.getitems", "");
                }
                return int_retval;
            }

            /// <summary>
            /// Returns the entries whose internal_id matches, or an empty table.
            /// </summary>
            public int getextbyinternalid(string str_internalid, out System.Data.DataSet obj_ds)
            {
                obj_ds = null;
                string str_query = "";
                int int_retval = -1;
                try
                {
                    str_query = "select " + selectedcolumns + " from " + obj_db.defaultdb + "kb_supportedextension " + obj_db.nolock + " where internal_id='" + str_internalid.Replace("'", "''") + "'";
                    int_retval = obj_db.GetDataSet(str_query, out obj_ds);
                }
                catch(Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Handlers.supportedextension.getextbyinternalid", "");
                }
                return int_retval;
            }

            /// <summary>
            /// All four strings have their quotes doubled and must not be null, and order_id is
            /// written unquoted. Nothing checks for an existing row, so two identical calls insert
            /// two rows.
            /// </summary>
            public int add(string str_internalid, string str_objectid, string str_objecttype, string str_processorid,int int_orderid)
            {
                string str_query = "";
                int int_retval = -1;
                try
                {
                    str_query = "Insert into " + obj_db.defaultdb + "kb_supportedextension " + obj_db.rowlock + "" +
                                "(processor_id,internal_id,object_id,object_type,order_id) values ('" + str_processorid.Replace("'", "''") + "','" + str_internalid.Replace("'", "''") + "','" + str_objectid.Replace("'", "''") + "','" + str_objecttype.Replace("'", "''") + "'," + int_orderid + ")";
                    int_retval = obj_db.Execute (str_query);
                }
                catch(Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Handlers.supportedextension.add", "Fendetec.Handlers.getextbyinternalid");
                }
                return int_retval;
            }

            /// <summary>
            /// Removes every entry of the processor in one statement; no method here removes a
            /// single entry.
            /// </summary>
            public int delete(string str_processorid)
            {
                string str_query = "";
                int int_retval = -1;
                try
                {
                    str_query = "Delete from "+ obj_db.defaultdb + "kb_supportedextension " + obj_db.rowlock + " Where processor_id='" + str_processorid.Replace("'", "''") + "'";
                    int_retval = obj_db.Execute(str_query);
                }
                catch (Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Handlers.supportedextension.delete", str_query);
                }
                return int_retval;
            }

        #endregion

        #region IDisposable Members

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Only releases db and user, and this class has no finalizer.
            /// </summary>
            protected virtual void Dispose(bool disposedStatus)
            {
                if (!IsDisposed)
                {
                    if (disposedStatus)
                    {
                        obj_db=null;
                        obj_user=null;
                        IsDisposed = true;
                    }
                }
            }

        #endregion
    }
}
