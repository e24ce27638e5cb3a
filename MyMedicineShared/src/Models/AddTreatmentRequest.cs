/*
 * A request type with no properties, so it carries no data.
 */
namespace MyMedicineShared.Models
{
    public class AddTreatmentRequest
    {
    }
}
