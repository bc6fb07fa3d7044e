/*
 * Answers the product grid's ajax calls against the in-memory ProductRepository. Each GridAction
 * replies with a GridModel of the full product list, and LoadCategories returns JSON for a
 * category lookup.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using Telerik.Web.Mvc;
using TelerikSpike.Models;
using TelerikSpike.Repositories;

namespace TelerikSpike.Controllers
{
    public class GridController : Controller
    {
        [GridAction]
        public ActionResult LoadProducts()
        {
            var data = ProductRepository.All();
            return View(new GridModel(data));
        }

        public ActionResult LoadCategories(string text)
        {
            // Matching ignores case, and null text matches every category. Text "category1" keeps
            // Category1, Category10 to Category19 and Category100, at most 100 items.
            var containing = ProductRepository.Categories().Where(x=>x.Name.ToUpper().Contains((text ?? string.Empty).ToUpper())).Take(100);
            var categories = new SelectList(containing, "Id", "Name");
            return new JsonResult { Data = categories };
        }

        [GridAction]
        public ActionResult UpdateProduct(Product product)
        {
            if (ModelState.IsValid)
            {
                var all = ProductRepository.All();

                // Throws if no product has the posted Id; the stored product changes because All
                // copies only the list.
                var first = all.First(x => x.Id == product.Id);
                first.Quantity = product.Quantity;
                first.Name = product.Name;
                first.Price = product.Price;

                return View(new GridModel(all));
            }

            // An invalid post returns the product itself instead of the grid list.
            return View(product);

        }

        [GridAction]
        public ActionResult CreateProduct(Product product)
        {
            if (ModelState.IsValid)
            {
                ProductRepository.Add(product);
            }

            return View(new GridModel(ProductRepository.All()));
        }

        [GridAction]
        public ActionResult DeleteProduct(Guid id)
        {
            ProductRepository.Remove(id);
            return View(new GridModel(ProductRepository.All()));
        }
    }
}
