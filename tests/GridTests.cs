using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Xunit;

namespace TelerikSpike.Tests
{
    public class GridTests : IClassFixture<Site>
    {
        readonly Site _site;

        public GridTests(Site site)
        {
            _site = site;
        }

        static Row Named(Answer answer, string name)
        {
            return answer.Data.Single(x => x.Name == name);
        }

        IEnumerable<object> Categories(string form)
        {
            return _site.Post<List<Dictionary<string, object>>>("Grid/LoadCategories", form).Select(x => x["Text"]);
        }

        [Fact]
        public void LoadProductsGivesEachProductItsOwnCategory()
        {
            var answer = _site.Post<Answer>("Grid/LoadProducts");

            Assert.Equal(answer.Data.Count, answer.Total);
            var listed = answer.Data.Where(x => x.Category != null).ToList();
            Assert.Equal(100, listed.Count);
            Assert.All(listed, x => Assert.Equal(x.Category.Id, x.CategoryId));
        }

        [Fact]
        public void LoadCategoriesMatchesTextIgnoringCase()
        {
            var expected = "Category1 Category10 Category11 Category12 Category13 Category14 Category15 Category16 Category17 Category18 Category19 Category100";
            Assert.Equal(expected.Split(' '), Categories("text=category1"));
        }

        [Fact]
        public void LoadCategoriesWithoutTextGivesTheFirstHundredAndRefusesGet()
        {
            Assert.Equal(Enumerable.Range(1, 100).Select(i => "Category" + i), Categories(""));
            Assert.Equal(HttpStatusCode.InternalServerError, _site.Client.GetAsync("Grid/LoadCategories").Result.StatusCode);
        }

        [Fact]
        public void CreateProductAddsOnlyAValidProduct()
        {
            var total = _site.Post<Answer>("Grid/LoadProducts").Total;

            var created = _site.Post<Answer>("Grid/CreateProduct", "Name=Created&Price=5&Quantity=3&AvailableFrom=2026-12-01");
            Assert.Equal(total + 1, created.Total);
            Assert.Equal(new DateTime(2026, 12, 1), Named(created, "Created").AvailableFrom.Value.ToLocalTime());
            Assert.Equal(total + 1, _site.Post<Answer>("Grid/CreateProduct", "Name=&Price=5&Quantity=3").Total);
        }

        [Fact]
        public void UpdateProductChangesOnlyTheProductWithThePostedId()
        {
            var id = Named(_site.Post<Answer>("Grid/LoadProducts"), "Product50").Id;

            var answer = _site.Post<Answer>("Grid/UpdateProduct", "Id=" + id + "&Name=Updated&Price=7.5&Quantity=9");

            var updated = Named(answer, "Updated");
            Assert.Equal(new object[] { id, 7.5m, 9 }, new object[] { updated.Id, updated.Price, updated.Quantity });
            Assert.Equal(0, Named(answer, "Product1").Quantity);
        }

        [Fact]
        public void UpdateProductAnswersTheErrorsOfInvalidInput()
        {
            var errors = _site.Post<Dictionary<string, string[]>>("Grid/UpdateProduct", "Name=&Price=1&Quantity=1");

            Assert.Equal(new[] { "Name Required" }, errors["Name"]);
        }

        [Fact]
        public void DeleteProductRemovesTheProductWithThatId()
        {
            var id = Guid.NewGuid();
            var total = _site.Post<Answer>("Grid/CreateProduct", "Id=" + id + "&Name=Doomed&Price=1&Quantity=1").Total;

            var answer = _site.Post<Answer>("Grid/DeleteProduct", "id=" + id);

            Assert.Equal(total - 1, answer.Total);
            Assert.DoesNotContain(answer.Data, x => x.Id == id);
        }
    }

    public class FirstRequestTests : IClassFixture<Site>
    {
        readonly Site _site;

        public FirstRequestTests(Site site)
        {
            _site = site;
        }

        [Fact]
        public void CreateProductKeepsAProductCreatedBeforeAnyListing()
        {
            var answer = _site.Post<Answer>("Grid/CreateProduct", "Name=First&Price=1&Quantity=1");

            Assert.Equal(101, answer.Total);
            Assert.Contains(answer.Data, x => x.Name == "First");
        }
    }
}
