/*
 * Renders the home and about pages; Index also puts the first 1000 categories into ViewData as
 * "productcategories", a SelectList with Id as value and Name as text, for the view to read.
 */
using System.Linq;
using System.Web.Mvc;
using TelerikSpike.Repositories;

namespace TelerikSpike.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            ViewBag.Message = "Welcome to ASP.NET MVC!";
            PopulateCategories();

            return View();
        }

        public ActionResult About()
        {
            return View();
        }

        private void PopulateCategories()
        {
            var categories = new SelectList(ProductRepository.Categories().Take(1000), "Id","Name");
            ViewData["productcategories"] = categories;
        }
    }
}
