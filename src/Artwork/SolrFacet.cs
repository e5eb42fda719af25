/*
 * Models search facets and related shapes. A SolrFacet carries its items, each with selection
 * state and a match count, and can return the selected ones. SolrDocument, facetJson,
 * checkedFacets and facetSelectionJson are plain carriers for documents, labels, checked items and
 * rendered HTML.
 */
using System.Collections.Generic;


namespace Fendetec.Artwork
{
    public class SolrFacet
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public int DataType { get; set; }
        public int DisplayType { get; set; }
        public List<Item> Items { get; set; }

        public SolrFacet()
        {
            Items = new List<Item>();
        }

        public class Item
        {
            public int UID { get; set; }
            public string Name { get; set; }
            public string DisplayName { get; set; }
            public bool IsSelected { get; set; }
            public int MatchedCount { get; set; }
            public string FacetValue { get; set; }
            public string NodeValue { get; set; }
        }

        /// <summary>
        /// Returns null when the facet has no items at all, but an empty list when items exist and
        /// none is selected, so callers must handle both. Example: items A (selected), B, C
        /// (selected) give [A, C] in their original order.
        /// </summary>
        public List<Item> GetSelectedItems()
        {
            if (Items.Count == 0)
            {
                return null;
            }
            List<Item> list = new List<Item>();
            foreach (Item item in Items)
            {
                if (item.IsSelected)
                {
                    list.Add(item);
                }
            }
            return list;
        }
    }

    public class SolrDocument
    {
        public string Name { get; set; }
        public string ID { get; set; }
        public string ObjectType { get; set; }

        public System.DateTime LastModifiedDate { get; set; }
    }
    public class facetJson
    {
        public string label { get; set; }
        public string value { get; set; }
        public string facet { get; set; }
    }
    public class checkedFacets
    {
        public string FacetType;
        public string ItemName;
    }
    public class facetSelectionJson
    {
        public string ResultHTML { get; set; }
        public string TabHTML { get; set; }
        public bool IsError { get; set; }
        public string ErrorMessage { get; set; }
    }
}
