/*
 * Runs every schedule the list returns. It loads a clientschedulelist with this object's db and
 * user, invokes each schedule whose iserror is 0, and disposes each schedule afterwards. The
 * result is the last invoke's code, or the list load's code when nothing was invoked.
 */
using System;

namespace Fendetec.Application
{
    public class clientschedulecheck:IDisposable 
    {
        private bool IsDisposed = false;
        private Util.karomidb obj_db = null;
        private Security.user obj_user = null;

        public clientschedulecheck()
        {
        }

        public Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }
        public Security.user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }


        public int entirecheck()
        {
            clientschedulelist obj_schedulelist = null;
            int retvalue = -1;

            try
            {
                retvalue = getschedulelist(out obj_schedulelist);
                if (retvalue != 0)
                {
                    return retvalue;
                }

                if (obj_schedulelist != null)
                {
                    if (obj_schedulelist.Count > 0)
                    {
                        foreach (clientschedule obj_schedule in obj_schedulelist)
                        {
                            // A schedule already marked failed is skipped. Because retvalue is
                            // overwritten per schedule, an earlier failure's code is replaced by a
                            // later schedule's result.
                            if(obj_schedule.iserror == 0)
                            { 
                                retvalue  = obj_schedule.invoke();
                            }
                            obj_schedule.Dispose();
                        }
                    }
                    obj_schedulelist.Dispose();
                }
                // Nulled after disposal so the finally block does not dispose the list twice; on
                // an early return or exception, the finally block disposes it.
                obj_schedulelist = null;
            }
	        catch (Exception ex)
	        {
                obj_db.logerror(ex, "Fendetec.Application.clientschedulecheck.entirecheck", "");
	        }
            finally
            {
                if (obj_schedulelist != null)
                {
                    obj_schedulelist.Dispose();
                }
                obj_schedulelist = null;
            }

            return retvalue;
        }


        /// <summary>
        /// The list is created before getitems runs, so it is handed back even when loading fails
        /// and the caller still disposes it.
        /// </summary>
        private int getschedulelist(out clientschedulelist obj_list)
        {
            obj_list = null;
            int retvalue = -1;

            try
            {
                obj_list = new clientschedulelist();
                obj_list.db = obj_db;
                obj_list.loggedinuser = obj_user;
                retvalue = obj_list.getitems();
            }
	        catch (Exception ex)
	        {
                obj_db.logerror(ex, "Fendetec.Application.clientschedulecheck.getschedulelist", "");
	        }
            return retvalue;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_user = null;
                    obj_db = null;

                    IsDisposed = true;
                }
            }
        }

        ~clientschedulecheck()
        {
            Dispose(false);
        }

    }
}
