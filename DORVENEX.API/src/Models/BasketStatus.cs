/*
 * Status of a basket operation, holding only the error code, message and success flag of
 * BaseStatus.
 */
namespace DORVENEX.API.Models
{
    public class BasketStatus : BaseStatus
    {

    }
}
