namespace MyMedicineApp.Validations
{
    /// <summary>
    /// Something that knows whether its last validation passed.
    /// </summary>
    public interface IValidity
    {
        bool IsValid { get; set; }
    }
}
