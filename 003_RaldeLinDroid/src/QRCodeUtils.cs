/*
 * Implements IQRCode with the ZXing mobile scanner, limited to QR codes. ScanAsync returns the
 * decoded text, or an empty string when the scan ends with no result.
 */
using System.Collections.Generic;
using ZXing;
using RaldeLin.Droid;
using System.Threading.Tasks;
using ZXing.Mobile;

namespace RaldeLin.Droid
{
    public class QRCodeUtils: IQRCode
    {
        public async Task<string> ScanAsync()
        {
            MobileBarcodeScanner scanner = new MobileBarcodeScanner();
            MobileBarcodeScanningOptions options = new MobileBarcodeScanningOptions()
            {
                PossibleFormats = new List<BarcodeFormat>()
                {
                    BarcodeFormat.QR_CODE,
                }
            };
            var result = await scanner.Scan(options);
            return result != null ? result.Text : "";
        }
    }
}
