/*
 * Contract for QR code scanning; ScanAsync completes asynchronously with the result as a string.
 */
using System.Threading.Tasks;

namespace RaldeLin
{
    public interface IQRCode
    {
        Task<string> ScanAsync();
    }
}
