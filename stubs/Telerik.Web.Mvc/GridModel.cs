// Stand-in for the grid's server package (Telerik.Web.Mvc), which no registry here serves.
// Written from GridController's calls only: the rows that an ajax grid binds to, and their count.
using System.Collections;
using System.Linq;

namespace Telerik.Web.Mvc
{
    public class GridModel
    {
        public GridModel(IEnumerable data)
        {
            Data = data;
            Total = data.Cast<object>().Count();
        }

        public IEnumerable Data { get; set; }

        public int Total { get; set; }
    }
}
