/*
 * Keeps products and categories in static in-memory lists shared by every request. The static
 * constructor builds the categories before any member runs, and products are built lazily on the
 * first All call, product i taking category i. All, Add and Remove are synchronized on the class's
 * type lock. Add and Remove call All first so the product list exists before they change it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using TelerikSpike.Models;

namespace TelerikSpike.Repositories
{
    public static class ProductRepository
    {
        static readonly Random Random;

        #region Statics

        static ProductRepository()
        {
            // Seeded from the current tick count cast to int, so category names differ between
            // runs.
            Random = new Random((int) DateTime.Now.Ticks);
            // Fills _categories first, because building products indexes into it.
            Categories();
        }

        #endregion

        static IList<Category> _categories;

        static IList<Product> _products;

        /// <summary>
        /// Builds the 100 products on first call and returns a copy of the same list afterwards, so
        /// that requests can read it while another adds or removes. For i = 0, AvailableFrom is 100
        /// days ago and AvailableTo is today.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static IEnumerable<Product> All()
        {
            if (_products == null)
            {
                _products = new List<Product>();
                for (var i = 0; i < 100; i++)
                {
                    // For i = 0 this gives Product1 with Quantity and Price 0 and Category1.
                    _products.Add(new Product
                                      {
                                          Id = Guid.NewGuid(),
                                          Name = string.Format("Product{0}", i + 1),
                                          AvailableFrom = DateTime.Now.AddDays(-1 * (100 - i)),
                                          AvailableTo = DateTime.Now.AddDays(i),
                                          Quantity = i,
                                          Price = i,
                                          Category = _categories[i],
                                          CategoryId = _categories[i].Id,
                                          IsHotDeal = true
                                      }
                        );
                }
            }

            // Only the list is copied; items stay shared, so edits to a returned product change
            // the stored one.
            return _products.ToList();
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public static IEnumerable<Category> Categories()
        {
            if (_categories == null)
            {
                _categories = new List<Category>();

                for (var i = 1; i <= 100; i++)
                {
                    _categories.Add(new Category
                                        {
                                            Id = CustomGuid(i),
                                            Name = string.Format("Category{0}", i),
                                        });
                }

                // Ids 101 to 43000 get random ten-letter names.
                for (var i = 101; i <= 43000; i++)
                {
                    _categories.Add(new Category
                                        {
                                            Id = CustomGuid(i),
                                            Name = RandomString(10),
                                        });
                }
            }

            return _categories;
        }

        private static Guid CustomGuid(int i)
        {
            // Only the first field varies, so distinct i give distinct Ids that are the same on
            // every run.
            return new Guid(i, 2, 3, new byte[] {0, 1, 2, 3, 4, 5, 6, 7});
        }

        private static string RandomString(int size)
        {
            var builder = new System.Text.StringBuilder();

            for (var i = 0; i < size; i++)
            {
                // Floor of 26 times a value in [0, 1) plus 65 ranges from 65 to 90, 'A' to 'Z';
                // 0.5 gives 78, 'N'.
                var ch = Convert.ToChar(Convert.ToInt32(Math.Floor(26*Random.NextDouble() + 65)));
                builder.Append(ch);
            }

            return builder.ToString();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void Add(Product prod)
        {
            All();
            _products.Add(prod);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void Remove(Guid id)
        {
            All();
            // An unknown id yields null, and removing null leaves the list unchanged.
            _products.Remove(_products.FirstOrDefault(x => x.Id == id));
        }
    }
}
