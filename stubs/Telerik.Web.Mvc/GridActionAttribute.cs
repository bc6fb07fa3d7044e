// Stand-in for the grid's server package (Telerik.Web.Mvc), which no registry here serves.
// Written from GridController's calls only: answers the grid's ajax call with JSON instead of a view,
// the GridModel when the action's view model is one, otherwise each invalid field's messages.
using System.Linq;
using System.Web.Mvc;

namespace Telerik.Web.Mvc
{
    public class GridActionAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuted(ActionExecutedContext filterContext)
        {
            var view = filterContext.Result as ViewResult;
            if (view == null)
            {
                return;
            }

            object data = view.ViewData.Model as GridModel;
            if (data == null)
            {
                data = view.ViewData.ModelState.Where(x => x.Value.Errors.Count > 0)
                    .ToDictionary(x => x.Key, x => x.Value.Errors.Select(e => e.ErrorMessage).ToArray());
            }

            filterContext.Result = new JsonResult { Data = data };
        }
    }
}
