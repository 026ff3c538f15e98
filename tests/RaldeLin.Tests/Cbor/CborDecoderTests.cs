/*
 * Checks the CBOR decoder from raw bytes to model items. Hex strings become bytes and go either to
 * the static byte-array Decode or to a decoder over a MemoryStream. Results are checked by runtime
 * type name and ToString text. The tests cover whole-input decoding, pulling single items and then
 * draining the rest, pushing items to a listener, the switches that keep indefinite-length
 * strings, rational numbers and duplicate map keys from being handled automatically, and truncated
 * input. Each test builds its own decoder and stream, so no state passes between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CO.Nstant.IN.Cbor;
using CO.Nstant.IN.Cbor.Model;
using Xunit;

namespace RaldeLin.Tests.Cbor
{
    // The jobs of the CBOR binding (001): decoding bytes, a stream, to a listener, and its switches,
    // through the binding over the JNI stand-in and the Java library stand-in.
    public class CborDecoderTests
    {
        /// <summary>
        /// Joining hex pieces with + joins their bytes, which is how the tests put several
        /// top-level items into one input.
        /// </summary>
        static byte[] Hex(string hex)
        {
            return Convert.FromHexString(hex);
        }

        /// <summary>
        /// Records each item it is handed as "TypeName text", in arrival order, so one list of
        /// strings can check both the order and the content.
        /// </summary>
        class Collector : Java.Lang.Object, IDataItemListener
        {
            public readonly List<string> Items = new List<string>();

            public void OnDataItem(DataItem p0)
            {
                Items.Add(p0.GetType().Name + " " + p0);
            }
        }

        [Fact]
        public void DecodesBytesToItems()
        {
            // The CBOR head 0x83 opens an array of three items and each 0x82 opens a nested array
            // of two, giving [1, [2, 3], [4, 5]]. The trailing 0x61 is a one-byte text string,
            // which makes a second top-level item.
            var items = CborDecoder.Decode(Hex("8301820203820405" + "6161"));

            Assert.Equal(2, items.Count);
            // The name is fully qualified because with System imported, Array alone would mean
            // System.Array.
            var array = Assert.IsType<CO.Nstant.IN.Cbor.Model.Array>(items[0]);
            Assert.Equal("[1, [2, 3], [4, 5]]", array.ToString());
            Assert.IsType<UnsignedInteger>(array.DataItems[0]);
            Assert.IsType<CO.Nstant.IN.Cbor.Model.Array>(array.DataItems[2]);
            Assert.IsType<UnicodeString>(items[1]);
            Assert.Equal("\"a\"", items[1].ToString());
        }

        [Fact]
        public void DecodesStreamItemByItem()
        {
            // 0x38 is a negative integer with a one-byte argument, 0x63 = 99, so its value is -1 -
            // 99 = -100. 0xf5 is a simple value, 0xa1 a one-pair map and 0x40 an empty byte
            // string.
            var decoder = new CborDecoder(new MemoryStream(Hex("01" + "3863" + "f5" + "a1616101" + "40")));

            Assert.IsType<UnsignedInteger>(decoder.DecodeNext());
            Assert.Equal("-100", Assert.IsType<NegativeInteger>(decoder.DecodeNext()).ToString());
            Assert.IsType<SimpleValue>(decoder.DecodeNext());
            // After three DecodeNext calls, Decode returns only the two unread items.
            var rest = decoder.Decode();
            Assert.Equal(new[] { "Map", "ByteString" }, rest.Select(i => i.GetType().Name));
            // At the end of the stream DecodeNext returns null rather than throwing.
            Assert.Null(decoder.DecodeNext());
        }

        [Fact]
        public void DecodesItemsToListener()
        {
            var listener = new Collector();

            // 0x9f ... 0xff is an indefinite-length array, which prints with a "_" prefix. Tag 38
            // (d826) over a two-item array arrives as a LanguageTaggedString.
            new CborDecoder(new MemoryStream(Hex("0a" + "9f0102ff" + "d82682626e6c6548616c6c6f"))).Decode(listener);

            Assert.Equal(new[] { "UnsignedInteger 10", "Array [_ 1, 2]", "LanguageTaggedString 38([\"nl\", \"Hallo\"])" }, listener.Items);
        }

        [Fact]
        public void SwitchesChangeWhatIsDecoded()
        {
            // The byte string 5f ... ff holds two chunks, 0102 and 030405. With joining off, each
            // part stays its own item: the chunked head, the two chunks and Break, at indexes 0 to
            // 3. Tag 30 (d81e) over [1, 3] stays a tagged Array at index 4 because rational
            // decoding is off.
            var decoder = new CborDecoder(new MemoryStream(Hex("5f42010243030405ff" + "d81e820103")));
            Assert.True(decoder.AutoDecodeInfinitiveByteStrings);
            decoder.AutoDecodeInfinitiveByteStrings = false;
            decoder.AutoDecodeRationalNumbers = false;

            var items = decoder.Decode();
            Assert.True(((ByteString)items[0]).IsChunked);
            Assert.Equal(new byte[] { 3, 4, 5 }, ((ByteString)items[2]).GetBytes());
            Assert.Equal(Special.Break, items[3]);
            Assert.Equal("30([1, 3])", Assert.IsType<CO.Nstant.IN.Cbor.Model.Array>(items[4]).ToString());

            // By default the two text chunks of the indefinite string are joined into one item.
            var text = new CborDecoder(new MemoryStream(Hex("7f61616162ff")));
            Assert.Equal("\"ab\"", text.DecodeNext().ToString());
            // A new decoder and stream are needed because the first read consumed the old stream.
            text = new CborDecoder(new MemoryStream(Hex("7f61616162ff")));
            text.AutoDecodeInfinitiveUnicodeStrings = false;
            // With joining off, the result is four items: the chunked head, two chunks and Break.
            Assert.Equal(4, text.Decode().Count);

            // The map holds two pairs that both use key 1, with values 2 and 3. Without rejection,
            // the later value is the one kept.
            var duplicate = Hex("a2010201" + "03");
            Assert.Equal("{1: 3}", CborDecoder.Decode(duplicate)[0].ToString());
            var strict = new CborDecoder(new MemoryStream(duplicate)) { RejectDuplicateKeys = true };
            // The initializer sets RejectDuplicateKeys before Decode runs, and the exception is
            // matched by its type name.
            Assert.Equal("CborException", Assert.ThrowsAny<Exception>(() => strict.Decode()).GetType().Name);
        }

        [Fact]
        public void TruncatedInputThrows()
        {
            // An array shorter than its length.
            var e = Assert.ThrowsAny<Exception>(() => CborDecoder.Decode(Hex("8201")));

            // The truncation is reported as a CborException.
            Assert.Equal("CborException", e.GetType().Name);
        }
    }
}
