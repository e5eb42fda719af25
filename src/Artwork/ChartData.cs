/*
 * Holds one chart's settings and points: a type string, a start angle and a list of category/value
 * pairs, created empty on construction.
 */
using System.Collections.Generic;
using System.Web;

namespace Fendetec.Artwork
{
    public class ChartData
    {
        public string type { get; set; }
        public int startAngle { get; set; }
        public List<chartdata> data { get; set; }

        

        public ChartData()
        {
            data = new List<chartdata>();
        }
        public class chartdata
        {
            public string category { get; set; }
            public string value { get; set; }
        }
    }
}
