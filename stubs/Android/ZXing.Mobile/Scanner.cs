// Stands in for ZXing.Mobile (MobileBarcodeScanner, MobileBarcodeScanningOptions) of
// ZXing.Net.Mobile: the scanner decodes the picture the device's camera sees with the served
// ZXing.Net.
using System.Collections.Generic;
using System.Threading.Tasks;
using Android;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; }
    }

    public class MobileBarcodeScanner
    {
        /// <summary>
        /// The decoded code; null when the user backs out, which is what happens when the camera
        /// sees nothing or no code it can read.
        /// </summary>
        public Task<Result> Scan(MobileBarcodeScanningOptions options)
        {
            var picture = AndroidDevice.CameraPicture;
            if (picture == null)
            {
                return Task.FromResult<Result>(null);
            }
            // The user turns the phone until the code reads: some codes (about 1 in 100 random keys)
            // do not read upright with this reader, so the picture is tried at each quarter turn.
            var reader = new BarcodeReaderGeneric { AutoRotate = true };
            reader.Options.PossibleFormats = options.PossibleFormats;
            reader.Options.TryHarder = true;
            return Task.FromResult(reader.Decode(new RGBLuminanceSource(picture.Pixels, picture.Width, picture.Height, RGBLuminanceSource.BitmapFormat.BGRA32)));
        }
    }
}
