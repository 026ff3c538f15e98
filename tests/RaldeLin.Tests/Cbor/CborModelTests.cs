/*
 * Runs each per-major-type decoder class by hand, then checks the model types that whole-input
 * decoding produces: arrays and byte strings, rational numbers, language-tagged strings, simple
 * values, floats and tags. DecodeWith does the dispatch itself. It takes the first byte as the
 * initial byte and hands the chosen decoder a stream that starts just after it, together with a
 * CborDecoder over that same stream. The Array alias makes Array mean the model type rather than
 * System.Array.
 */
using System;
using System.IO;
using CO.Nstant.IN.Cbor;
using CO.Nstant.IN.Cbor.Decoder;
using CO.Nstant.IN.Cbor.Model;
using Xunit;
using Array = CO.Nstant.IN.Cbor.Model.Array;

namespace RaldeLin.Tests.Cbor
{
    // Each decoder of the binding with its model type, and what the binding offers to read them.
    public class CborModelTests
    {
        /// <summary>
        /// The decoder name picks the class. Any name not listed falls to the discard arm, which is
        /// how the "DoublePrecisionFloat" row reaches DoublePrecisionFloatDecoder.
        /// </summary>
        static DataItem DecodeWith(string decoder, string hex)
        {
            var bytes = Convert.FromHexString(hex);
            // The stream skips byte 0, so the decoder reads only what follows the head byte it is
            // passed as b.
            var stream = new MemoryStream(bytes, 1, bytes.Length - 1);
            var cbor = new CborDecoder(stream);
            int b = bytes[0];
            return decoder switch
            {
                "UnsignedInteger" => new UnsignedIntegerDecoder(cbor, stream).Decode(b),
                "NegativeInteger" => new NegativeIntegerDecoder(cbor, stream).Decode(b),
                "ByteString" => new ByteStringDecoder(cbor, stream).Decode(b),
                "UnicodeString" => new UnicodeStringDecoder(cbor, stream).Decode(b),
                "Array" => new ArrayDecoder(cbor, stream).Decode(b),
                "Map" => new MapDecoder(cbor, stream).Decode(b),
                "Tag" => new TagDecoder(cbor, stream).Decode(b),
                "Special" => new SpecialDecoder(cbor, stream).Decode(b),
                "HalfPrecisionFloat" => new HalfPrecisionFloatDecoder(cbor, stream).Decode(b),
                "SinglePrecisionFloat" => new SinglePrecisionFloatDecoder(cbor, stream).Decode(b),
                _ => new DoublePrecisionFloatDecoder(cbor, stream).Decode(b),
            };
        }

        /// <summary>
        /// Each row gives the decoder name, the hex with the head byte first, the expected model
        /// type name and the expected text. For example, 1b takes an eight-byte argument, so all
        /// ones gives 2^64 - 1 = 18446744073709551615, beyond the range of long. 39 takes a
        /// two-byte argument, 0x03e7 = 999, giving -1 - 999 = -1000. The "Special" row yields a
        /// SimpleValue, and the float suffixes _1, _2 and _3 mark half, single and double width.
        /// </summary>
        [Theory]
        [InlineData("UnsignedInteger", "1bffffffffffffffff", "UnsignedInteger", "18446744073709551615")]
        [InlineData("NegativeInteger", "3903e7", "NegativeInteger", "-1000")]
        [InlineData("ByteString", "4401020304", "ByteString", "h'01020304'")]
        [InlineData("UnicodeString", "62c3bc", "UnicodeString", "\"\u00fc\"")]
        [InlineData("Array", "83018102a0", "Array", "[1, [2], {}]")]
        [InlineData("Map", "a2616101616202", "Map", "{\"a\": 1, \"b\": 2}")]
        [InlineData("Tag", "d820", "Tag", "32")]
        [InlineData("Special", "f820", "SimpleValue", "simple(32)")]
        [InlineData("HalfPrecisionFloat", "f9c400", "HalfPrecisionFloat", "-4.0_1")]
        [InlineData("SinglePrecisionFloat", "fa47c35000", "SinglePrecisionFloat", "100000.0_2")]
        [InlineData("DoublePrecisionFloat", "fb3ff199999999999a", "DoublePrecisionFloat", "1.1_3")]
        public void EachDecoderGivesItsModelType(string decoder, string hex, string type, string text)
        {
            var item = DecodeWith(decoder, hex);

            Assert.Equal(type, item.GetType().Name);
            Assert.Equal(text, item.ToString());
        }

        [Fact]
        public void ArraysAndByteStringsGiveTheirContent()
        {
            // Inside the outer indefinite array are 1, the two-byte string 0102 and an empty
            // indefinite array. The two ff bytes end the inner and outer arrays. The asserted
            // count of 3 shows that the Break markers are not kept as items.
            var array = (Array)CborDecoder.Decode(Convert.FromHexString("9f014201029fffff"))[0];

            Assert.True(array.IsChunked);
            Assert.Equal(3, array.DataItems.Count);
            Assert.Equal(new byte[] { 1, 2 }, ((ByteString)array.DataItems[1]).GetBytes());
            // PeekLast gives the last element, the empty chunked inner array. It compares equal to
            // a freshly built one, so equality goes by content and chunked state.
            Assert.Equal(new Array().SetChunked(true), array.PeekLast());
            Assert.Equal(new Array().Add(new ByteString(new byte[] { 1, 2 })), new Array().Add(new ByteString(new byte[] { 1, 2 })));
            Assert.Equal("ARRAY", array.MajorType.ToString());
        }

        [Fact]
        public void RationalNumbersAndLanguageTaggedStringsGiveTheirParts()
        {
            // 0x20 is -1, so tag 30 over [-1, 3] becomes a RationalNumber of -1/3. Tag 38 over a
            // two-string array becomes a LanguageTaggedString.
            var items = CborDecoder.Decode(Convert.FromHexString("d81e822003" + "d82682626e6c6548616c6c6f"));

            var rational = Assert.IsType<RationalNumber>(items[0]);
            Assert.Equal("-1", rational.Numerator.ToString());
            Assert.Equal("3", rational.Denominator.ToString());
            Assert.Equal("30", rational.Tag.ToString());
            var text = Assert.IsType<LanguageTaggedString>(items[1]);
            Assert.Equal("\"nl\"", text.Language.ToString());
            Assert.Equal("\"Hallo\"", text.String.ToString());
            // A LanguageTaggedString built from the two plain strings equals the decoded one.
            Assert.Equal(text, new LanguageTaggedString("nl", "Hallo"));
        }

        [Fact]
        public void SimpleValuesAndFloatsGiveTheirValues()
        {
            // The items are simple value 21, the undefined simple value, 1.5 at half width, 1.5 at
            // single width, and pi at double width.
            var items = CborDecoder.Decode(Convert.FromHexString("f5" + "f7" + "f93e00" + "fa3fc00000" + "fb400921fb54442d18"));

            var yes = (SimpleValue)items[0];
            Assert.Equal(21, yes.Value);
            // Assert.Same shows that the decoder hands back the shared SimpleValueType.True
            // instance rather than a copy.
            Assert.Same(SimpleValueType.True, yes.SimpleValueType);
            Assert.Equal(SimpleValue.True, yes);
            Assert.Equal(SimpleValueType.Undefined, ((SimpleValue)items[1]).SimpleValueType);
            // OfByte maps a raw byte to its type, and 24 falls in the reserved range.
            Assert.Equal(SimpleValueType.Reserved, SimpleValueType.OfByte(24));
            Assert.Equal(new HalfPrecisionFloat(1.5f), items[2]);
            Assert.Equal(new SinglePrecisionFloat(1.5f), items[3]);
            // Equal numbers at different widths are unequal, so float equality also compares the
            // width.
            Assert.NotEqual<DataItem>(new HalfPrecisionFloat(1.5f), items[3]);
            Assert.Equal(Math.PI, ((DoublePrecisionFloat)items[4]).Value);
        }

        [Fact]
        public void TagsStayOnTheirItems()
        {
            // c1 and c2 are tags 1 and 2 around a four-byte unsigned integer, 0x514b67b0 =
            // 1363896240.
            var item = CborDecoder.Decode(Convert.FromHexString("c1c21a514b67b0"))[0];

            Assert.True(item.HasTag);
            // Tag reports the inner tag, 2, while OuterTaggable reports the outermost, 1.
            Assert.Equal("2", item.Tag.ToString());
            Assert.Equal("1", item.OuterTaggable.ToString());
            Assert.Equal("1(2(1363896240))", item.ToString());
            // After RemoveTag and then SetTag(32), the text shows tag 32 as the only tag left on
            // the value.
            item.RemoveTag();
            item.SetTag(32);
            Assert.Equal("32(1363896240)", item.ToString());
        }
    }
}
