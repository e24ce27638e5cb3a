/*
 * Supplemental content for a section: a list of items, used with strings for the bullet lists in
 * the general information text.
 */
using System.Collections.Generic;

namespace MyMedicineApp.Models
{
    public class BulletPoints<T> : ISupplemental
    {
        public List<T> Data { get; set; }
    }
}
