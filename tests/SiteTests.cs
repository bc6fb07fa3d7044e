/*
 * Drives the running site over HTTP: the home and about pages, creating, listing, updating and
 * deleting grid products, and the category lookup. All facts in SiteTests share one site, so one
 * fact can see products another created or changed, and rows are found by name or id rather than
 * by position. FirstRequestTests get a separate site, so their first request reaches untouched
 * data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace TelerikSpike.Tests
{
    public class SiteTests : IClassFixture<Site>
    {
        readonly Site _site;

        public SiteTests(Site site)
        {
            _site = site;
        }

        /// <summary>
        /// Single throws when no row or more than one row has the name, so each looked-up name must
        /// be unique in the listing.
        /// </summary>
        static Row Named(Answer answer, string name)
        {
            return answer.Data.Single(x => x.Name == name);
        }

        IEnumerable<object> Categories(string form)
        {
            // Each category arrives as an object with a Text key, and only those texts are
            // compared.
            return _site.Post<List<Dictionary<string, object>>>("Grid/LoadCategories", form).Select(x => x["Text"]);
        }

        [Fact]
        public void HomePageShowsTheMessageAndTheProductForm()
        {
            var page = _site.Client.GetStringAsync("Home/Index").Result;

            Assert.Contains("Welcome to ASP.NET MVC!", page);
            Assert.Contains("href=\"/Home/About\"", page);
            Assert.Contains("action=\"/Grid/CreateProduct\"", page);
            Assert.Contains("Really Hot hot hot Deal", page);
            Assert.Contains("name=\"AvailableFrom\" type=\"date\"", page);
            Assert.Contains("name=\"AvailableTo\" type=\"date\"", page);
            Assert.Matches("<select[^>]*><option[^>]*>Category1<", page);
            Assert.Equal(1000, Regex.Matches(page, "<option").Count);
        }

        [Fact]
        public void AboutPageAnswers()
        {
            Assert.Contains("<h2>About</h2>", _site.Client.GetStringAsync("Home/About").Result);
        }

        [Fact]
        public void HomeFormCreatesAProductWithItsDatesAndCategory()
        {
            // IsHotDeal is posted twice, as a checked box with its hidden false input would send
            // it, and the dates are in yyyy-MM-dd form.
            var form = "Name=Form&Price=2.50&Quantity=4&IsHotDeal=true&IsHotDeal=false&AvailableFrom=2026-12-01&AvailableTo=2026-12-31&CategoryId=00000005-0002-0003-0001-020304050607";

            var product = Named(_site.Post<Answer>("Grid/CreateProduct", form), "Form");

            // The serializer returns these dates as UTC, so they are turned into local time before
            // being compared with local midnight.
            Assert.Equal(new DateTime(2026, 12, 1), product.AvailableFrom.Value.ToLocalTime());
            Assert.Equal(new DateTime(2026, 12, 31), product.AvailableTo.Value.ToLocalTime());
            Assert.Equal(new Guid("00000005-0002-0003-0001-020304050607"), product.CategoryId);
        }

        [Fact]
        public void LoadProductsGivesEachProductItsOwnCategory()
        {
            var answer = _site.Post<Answer>("Grid/LoadProducts");

            Assert.Equal(answer.Data.Count, answer.Total);
            var listed = answer.Data.Where(x => x.Category != null).ToList();
            // Only rows that carry a Category are counted, and each of them must point at the
            // category its CategoryId names.
            Assert.Equal(100, listed.Count);
            Assert.All(listed, x => Assert.Equal(x.Category.Id, x.CategoryId));
        }

        [Fact]
        public void LoadCategoriesMatchesTextIgnoringCase()
        {
            // The lowercase text still matches, and the results keep the categories' own order, so
            // Category100 comes after Category19.
            var expected = "Category1 Category10 Category11 Category12 Category13 Category14 Category15 Category16 Category17 Category18 Category19 Category100";
            Assert.Equal(expected.Split(' '), Categories("text=category1"));
        }

        [Fact]
        public void LoadCategoriesWithoutTextGivesTheFirstHundredAndRefusesGet()
        {
            // Empty text gives Category1 through Category100 in order, and a GET of the same
            // action gets a 500.
            Assert.Equal(Enumerable.Range(1, 100).Select(i => "Category" + i), Categories(""));
            Assert.Equal(HttpStatusCode.InternalServerError, _site.Client.GetAsync("Grid/LoadCategories").Result.StatusCode);
        }

        [Fact]
        public void UpdateProductChangesOnlyTheProductWithThePostedId()
        {
            var id = Named(_site.Post<Answer>("Grid/LoadProducts"), "Product50").Id;

            // Reposts Product50's id with new values, and Product1 keeping Quantity 0 shows that
            // the other rows were left alone.
            var answer = _site.Post<Answer>("Grid/UpdateProduct", "Id=" + id + "&Name=Updated&Price=7.5&Quantity=9");

            var updated = Named(answer, "Updated");
            Assert.Equal(new object[] { id, 7.5m, 9 }, new object[] { updated.Id, updated.Price, updated.Quantity });
            Assert.Equal(0, Named(answer, "Product1").Quantity);
        }

        [Fact]
        public void UpdateProductAnswersTheErrorsOfInvalidInput()
        {
            // With Name empty, the reply is a map from each field to its messages instead of grid
            // rows.
            var errors = _site.Post<Dictionary<string, string[]>>("Grid/UpdateProduct", "Name=&Price=1&Quantity=1");

            Assert.Equal(new[] { "Name Required" }, errors["Name"]);
        }

        [Fact]
        public void DeleteProductRemovesTheProductWithThatId()
        {
            var id = Guid.NewGuid();
            // Creating the product with a known id first means the delete must lower the total by
            // exactly one.
            var total = _site.Post<Answer>("Grid/CreateProduct", "Id=" + id + "&Name=Doomed&Price=1&Quantity=1").Total;

            var answer = _site.Post<Answer>("Grid/DeleteProduct", "id=" + id);

            Assert.Equal(total - 1, answer.Total);
            Assert.DoesNotContain(answer.Data, x => x.Id == id);
        }
    }

    // A site of its own, whose first request creates a product before anything has listed them.
    public class FirstRequestTests : IClassFixture<Site>
    {
        readonly Site _site;

        public FirstRequestTests(Site site)
        {
            _site = site;
        }

        [Fact]
        public void CreateProductAddsAValidProductOnly()
        {
            // The fresh site's listing grows to 101 with this product.
            var created = _site.Post<Answer>("Grid/CreateProduct", "Name=First&Price=1&Quantity=1&AvailableFrom=2026-12-01");
            Assert.Equal(101, created.Total);
            Assert.Contains(created.Data, x => x.Name == "First");

            // An empty Name is rejected, yet the reply is still grid rows, and their total stays
            // at 101.
            Assert.Equal(101, _site.Post<Answer>("Grid/CreateProduct", "Name=&Price=1&Quantity=1").Total);
        }
    }
}
