/*
 * Plain category with an identifier and display name, used by lookups.
 */
using System;

namespace TelerikSpike.Models
{
    public class Category
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }
}
