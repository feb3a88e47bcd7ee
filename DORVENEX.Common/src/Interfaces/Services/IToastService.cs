/*
 * Contract for showing a toast described by a ToastConfig, asynchronously and cancellable through
 * the given token.
 */
using DORVENEX.Common.Configurations;
using System.Threading.Tasks;

namespace DORVENEX.Common.Interfaces.Services
{
    public interface IToastService
    {
        Task ShowAsync(ToastConfig toastConfig, System.Threading.CancellationToken cancelationToken);
    }
}
