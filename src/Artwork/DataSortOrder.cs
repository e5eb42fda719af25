/*
 * Describes the sort choices for a listing: a list of OrderType entries plus the current and
 * default choice, with error fields on both levels. Only the list is created by the constructor;
 * CurrentOrderType and DefaultOrderType stay null until assigned.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Fendetec.Artwork
{
    public class DataSortOrder
    {
        public List<OrderType> OrderTypeList;
        public OrderType CurrentOrderType;
        public OrderType DefaultOrderType;

        public bool isError;
        public string errorMessage;

        public DataSortOrder()
        {
            OrderTypeList = new List<OrderType>();
        }

        public class OrderType
        {
            public int ID;
            public string Name;
            public string DisplayName;
            public bool Decending;
            public SortType Type;

            public bool isError;
            public string errorMessage;
        }

        public enum SortType
        {
            ShowAll = 0,
            RecentlyUploaded = 1,
            RecentlyUpdated = 2
        }
    }
}
