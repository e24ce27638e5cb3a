namespace MyMedicineApp.Models
{
    /// <summary>
    /// Marks content shown with a section beside its text, such as bullet points or a table.
    /// </summary>
    public interface ISupplemental
    {
    }
}
