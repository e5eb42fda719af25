/*
 * Keeps one annotation as a private single-row copy of a parent dataset, alongside a database
 * handle and user that the caller assigns, and releases them through the standard dispose pattern.
 */
using System;
using System.Data;

namespace Fendetec.DMS
{
    /// <summary>One kb_annotation row, the annotation of a file version whose shapes annotationshape holds.</summary>
    public class annotation : IDisposable
    {
        Fendetec.Util.karomidb obj_db;
        Fendetec.Security.user obj_user;
        DataSet obj_dataset;
        bool IsDisposed = false;

        public Fendetec.Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }
        public Fendetec.Security.user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }
        public string selectedcolumns
        {
            get { return "kb_annotation.annotationid,kb_annotation.fileversionid"; }
        }
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies only the parent's schema, so the new set starts empty and ImportRow
            // adds just this row; the parent must have a first table whose columns fit the row.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposedStatus)
        {
            // Only the first explicit Dispose call releases state; the finalizer passes false, so
            // it touches no managed objects.
            if (!IsDisposed && disposedStatus)
            {
                if (obj_dataset != null) obj_dataset.Dispose();
                obj_dataset = null;
                obj_user = null;
                obj_db = null;
                IsDisposed = true;
            }
        }
        ~annotation()
        {
            Dispose(false);
        }
    }
}
