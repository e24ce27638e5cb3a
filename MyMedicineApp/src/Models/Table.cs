/*
 * A two-dimensional grid of values with a title and its size, usable as a section's supplemental
 * content.
 */
using System.Collections.Generic;

namespace MyMedicineApp.Models
{
    public class Table<T> : ISupplemental
    {
        public string Title { get; set; }
        public int NumberOfRows { get; set; }
        public int NumberOfColumns { get; set; }
        public T[,] Data { get; set; }
        public List<T> List { get; set; }

        public Table(int numberOfRows, int numberOfColumns)
        {
            NumberOfRows = numberOfRows;
            NumberOfColumns = numberOfColumns;
            // The constructor allocates an empty array of the given size. An object initializer
            // that sets Data afterwards replaces this array, so the row and column counts describe
            // the new one only if they match.
            Data = new T[numberOfRows, numberOfColumns];
        }
    }
}
