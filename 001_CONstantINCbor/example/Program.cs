using System;
using CO.Nstant.IN.Cbor;

// Decodes the CBOR bytes given in hex on the command line and prints each item:
// dotnet run --project 001_CONstantINCbor/example -- 8301820203820405
try
{
    var bytes = Convert.FromHexString(string.Concat(args).Replace(" ", ""));
    foreach (var item in CborDecoder.Decode(bytes))
        Console.WriteLine($"{item.GetType().Name}: {item}");
}
catch (Exception e)
{
    Console.Error.WriteLine($"{e.GetType().Name}: {e.Message}");
    return 1;
}
return 0;
