/*
 * One block of an entry: text, a flag that marks it as a heading, and optional supplemental
 * content such as a list or table.
 */
namespace MyMedicineApp.Models
{
    public class SectionModel
    {
        public bool IsSectionHeader { get; set; }
        public string Text { get; set; }
        public ISupplemental Supplemental { get; set; }
    }
}
