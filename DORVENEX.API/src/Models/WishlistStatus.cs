/*
 * Status of a wishlist operation, holding only the error code, message and success flag of
 * BaseStatus.
 */
namespace DORVENEX.API.Models
{
    public class WishlistStatus : BaseStatus
    {

    }
}
