/*
 * Product row edited in the grid; its attributes steer MVC validation, display names and editor
 * templates.
 */
using System;
using System.Web.Mvc;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace TelerikSpike.Models
{
    public class Product
    {
        /// <summary>
        /// Hidden so the Id travels back on edits without being shown, which lets updates find the
        /// stored product.
        /// </summary>
        [HiddenInput(DisplayValue = false)]
        public Guid Id { get; set; }

        [Required(ErrorMessage = "Name Required")]
        public string Name { get; set; }

        [Required(ErrorMessage = "Price Required")]
        public decimal Price { get; set; }

        public Int32 Quantity { get; set; }

        [DisplayName("Really Hot hot hot Deal")]
        public bool IsHotDeal { get; set; }

        [UIHint("Date")]
        public DateTime? AvailableFrom { get; set; }

        [UIHint("Date")]
        public DateTime? AvailableTo { get; set; }

        /// <summary>
        /// The repository sets both from the same category.
        /// </summary>
        public Guid CategoryId { get; set; }

        public Category Category { get; set; }
    }
}
