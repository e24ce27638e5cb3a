namespace MyMedicineShared.Interfaces
{
    /// <summary>
    /// A user that can be told apart from the others of its type by one id.
    /// </summary>
    public interface IUnique
    {
        /// <summary>
        /// The id of this user within its own user type.
        /// </summary>
        int GetUniqueIdentifier();
    }
}
