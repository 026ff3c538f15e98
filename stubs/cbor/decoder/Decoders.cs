// Stand-in for the Java CBOR library bound by 001_CONstantINCbor (package co.nstant.in.cbor.decoder):
// one decoder per kind of item, each given the initial byte already read and reading the rest from
// the stream; nested items come from the CborDecoder. Malformed or truncated input throws CborException.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Numerics;
using System.Text;
using co.nstant.@in.cbor.model;
using Array = co.nstant.@in.cbor.model.Array;

namespace co.nstant.@in.cbor.decoder
{
    public abstract class AbstractDecoder
    {
        protected const int INFINITY = -1;

        protected CborDecoder decoder;
        protected Stream inputStream;
        int maxPreallocationSize = 16384;

        protected AbstractDecoder(CborDecoder decoder, Stream inputStream)
        {
            this.decoder = decoder;
            this.inputStream = inputStream;
        }

        public void setMaxPreallocationSize(int maxPreallocationSize)
        {
            this.maxPreallocationSize = maxPreallocationSize;
        }

        protected int nextSymbol()
        {
            int b = inputStream.ReadByte();
            if (b == -1)
                throw new CborException("Unexpected end of stream");
            return b;
        }

        // Reads in steps, so that a length larger than the input fails at the input's end instead of
        // allocating the whole length first.
        protected byte[] nextSymbols(int amount)
        {
            var bytes = new byte[Math.Min(amount, Math.Max(1, maxPreallocationSize))];
            int filled = 0;
            while (filled < amount)
            {
                if (filled == bytes.Length)
                    System.Array.Resize(ref bytes, (int)Math.Min(amount, 2L * bytes.Length));
                int n = inputStream.Read(bytes, filled, bytes.Length - filled);
                if (n <= 0)
                    throw new CborException("Unexpected end of stream");
                filled += n;
            }
            return bytes;
        }

        // The argument of the initial byte: its low 5 bits, or the 1, 2, 4 or 8 bytes after it;
        // INFINITY for an indefinite length.
        protected BigInteger getLengthAsBigInteger(int initialByte)
        {
            int info = initialByte & 31;
            if (info < 24)
                return info;
            if (info == 31)
                return INFINITY;
            if (info > 27)
                throw new CborException("Reserved additional information " + info);
            return new BigInteger(nextSymbols(1 << (info - 24)), isUnsigned: true, isBigEndian: true);
        }

        protected long getLength(int initialByte)
        {
            var length = getLengthAsBigInteger(initialByte);
            if (length > long.MaxValue)
                throw new CborException("Length too large: " + length);
            return (long)length;
        }

        internal int preallocation(long length)
        {
            return (int)Math.Max(0, Math.Min(length, maxPreallocationSize));
        }

        internal byte[] definiteBytes(int initialByte)
        {
            long length = getLength(initialByte);
            if (length > int.MaxValue)
                throw new CborException("Length too large: " + length);
            return nextSymbols((int)length);
        }

        // The next item inside a definite-length array or map.
        internal DataItem nextItem()
        {
            var item = decoder.decodeNext() ?? throw new CborException("Unexpected end of stream");
            if (item == Special.BREAK)
                throw new CborException("Unexpected break");
            return item;
        }
    }

    public class UnsignedIntegerDecoder : AbstractDecoder
    {
        public UnsignedIntegerDecoder(CborDecoder decoder, Stream inputStream) : base(decoder, inputStream)
        {
        }

        public UnsignedInteger decode(int initialByte)
        {
            var value = getLengthAsBigInteger(initialByte);
            if (value.Sign < 0)
                throw new CborException("Integer of indefinite length");
            return new UnsignedInteger(value);
        }
    }

    public class NegativeIntegerDecoder : AbstractDecoder
    {
        public NegativeIntegerDecoder(CborDecoder decoder, Stream inputStream) : base(decoder, inputStream)
        {
        }

        public NegativeInteger decode(int initialByte)
        {
            var value = getLengthAsBigInteger(initialByte);
            if (value.Sign < 0)
                throw new CborException("Integer of indefinite length");
            return new NegativeInteger(-1 - value);
        }
    }

    public class ByteStringDecoder : AbstractDecoder
    {
        public ByteStringDecoder(CborDecoder decoder, Stream inputStream) : base(decoder, inputStream)
        {
        }

        public ByteString decode(int initialByte)
        {
            if ((initialByte & 31) != 31)
                return new ByteString(definiteBytes(initialByte));
            if (!decoder.isAutoDecodeInfinitiveByteStrings())
                return (ByteString)decoder.openChunks(new ByteString(System.Array.Empty<byte>()));
            var bytes = new MemoryStream();
            for (int chunk = nextSymbol(); chunk != 0xff; chunk = nextSymbol())
            {
                if (chunk >> 5 != 2 || (chunk & 31) == 31)
                    throw new CborException("Chunk of an indefinite byte string is not a definite byte string");
                bytes.Write(definiteBytes(chunk));
            }
            return new ByteString(bytes.ToArray());
        }
    }

    public class UnicodeStringDecoder : AbstractDecoder
    {
        static readonly Encoding utf8 = new UTF8Encoding(false, true);

        public UnicodeStringDecoder(CborDecoder decoder, Stream inputStream) : base(decoder, inputStream)
        {
        }

        public UnicodeString decode(int initialByte)
        {
            if ((initialByte & 31) != 31)
                return new UnicodeString(text(initialByte));
            if (!decoder.isAutoDecodeInfinitiveUnicodeStrings())
                return (UnicodeString)decoder.openChunks(new UnicodeString(""));
            var s = new StringBuilder();
            for (int chunk = nextSymbol(); chunk != 0xff; chunk = nextSymbol())
            {
                if (chunk >> 5 != 3 || (chunk & 31) == 31)
                    throw new CborException("Chunk of an indefinite text string is not a definite text string");
                s.Append(text(chunk));
            }
            return new UnicodeString(s.ToString());
        }

        string text(int initialByte)
        {
            try
            {
                // Bytes that are not valid UTF-8 throw CborException here, because utf8 is made to
                // throw on invalid input, unlike the library, which builds a Java string with the
                // UTF-8 charset and so puts replacement characters in their place.
                return utf8.GetString(definiteBytes(initialByte));
            }
            catch (DecoderFallbackException e)
            {
                throw new CborException("Text string is not UTF-8", e);
            }
        }
    }

    public class ArrayDecoder : AbstractDecoder
    {
        public ArrayDecoder(CborDecoder decoder, Stream inputStream) : base(decoder, inputStream)
        {
        }

        public Array decode(int initialByte)
        {
            long length = getLength(initialByte);
            if (length != INFINITY)
            {
                var array = new Array(preallocation(length));
                for (long i = 0; i < length; i++)
                    array.add(nextItem());
                return array;
            }
            var chunked = (Array)decoder.openChunks(new Array());
            if (!decoder.isAutoDecodeInfinitiveArrays())
                return chunked;
            for (var item = decoder.decodeNext(); item != Special.BREAK; item = decoder.decodeNext())
                chunked.add(item);
            return chunked;
        }
    }

    public class MapDecoder : AbstractDecoder
    {
        public MapDecoder(CborDecoder decoder, Stream inputStream) : base(decoder, inputStream)
        {
        }

        public Map decode(int initialByte)
        {
            long length = getLength(initialByte);
            if (length != INFINITY)
            {
                var map = new Map(preallocation(length));
                for (long i = 0; i < length; i++)
                    put(map, nextItem());
                return map;
            }
            var chunked = (Map)decoder.openChunks(new Map());
            if (!decoder.isAutoDecodeInfinitiveMaps())
                return chunked;
            for (var key = decoder.decodeNext(); key != Special.BREAK; key = decoder.decodeNext())
                put(chunked, key);
            return chunked;
        }

        void put(Map map, DataItem key)
        {
            var value = nextItem();
            if (decoder.isRejectDuplicateKeys() && map.get(key) != null)
                throw new CborException("Duplicate key found in map: " + key);
            map.put(key, value);
        }
    }

    public class TagDecoder : AbstractDecoder
    {
        public TagDecoder(CborDecoder decoder, Stream inputStream) : base(decoder, inputStream)
        {
        }

        public Tag decode(int initialByte)
        {
            long value = getLength(initialByte);
            if (value == INFINITY)
                throw new CborException("Tag of indefinite length");
            return new Tag(value);
        }
    }

    public class SpecialDecoder : AbstractDecoder
    {
        readonly HalfPrecisionFloatDecoder halfPrecisionFloatDecoder;
        readonly SinglePrecisionFloatDecoder singlePrecisionFloatDecoder;
        readonly DoublePrecisionFloatDecoder doublePrecisionFloatDecoder;

        public SpecialDecoder(CborDecoder decoder, Stream inputStream) : base(decoder, inputStream)
        {
            halfPrecisionFloatDecoder = new HalfPrecisionFloatDecoder(decoder, inputStream);
            singlePrecisionFloatDecoder = new SinglePrecisionFloatDecoder(decoder, inputStream);
            doublePrecisionFloatDecoder = new DoublePrecisionFloatDecoder(decoder, inputStream);
        }

        public Special decode(int initialByte)
        {
            int info = initialByte & 31;
            switch (info)
            {
                case < 24:
                    return new SimpleValue(info);
                case 24:
                    int value = nextSymbol();
                    if (value < 32)
                        throw new CborException("Simple value " + value + " in two bytes");
                    return new SimpleValue(value);
                case 25:
                    return halfPrecisionFloatDecoder.decode(initialByte);
                case 26:
                    return singlePrecisionFloatDecoder.decode(initialByte);
                case 27:
                    return doublePrecisionFloatDecoder.decode(initialByte);
                case 31:
                    return Special.BREAK;
                default:
                    throw new CborException("Reserved additional information " + info);
            }
        }
    }

    public class HalfPrecisionFloatDecoder : AbstractDecoder
    {
        public HalfPrecisionFloatDecoder(CborDecoder decoder, Stream inputStream) : base(decoder, inputStream)
        {
        }

        public HalfPrecisionFloat decode(int initialByte)
        {
            return new HalfPrecisionFloat((float)BitConverter.UInt16BitsToHalf(BinaryPrimitives.ReadUInt16BigEndian(nextSymbols(2))));
        }
    }

    public class SinglePrecisionFloatDecoder : AbstractDecoder
    {
        public SinglePrecisionFloatDecoder(CborDecoder decoder, Stream inputStream) : base(decoder, inputStream)
        {
        }

        public SinglePrecisionFloat decode(int initialByte)
        {
            return new SinglePrecisionFloat(BinaryPrimitives.ReadSingleBigEndian(nextSymbols(4)));
        }
    }

    public class DoublePrecisionFloatDecoder : AbstractDecoder
    {
        public DoublePrecisionFloatDecoder(CborDecoder decoder, Stream inputStream) : base(decoder, inputStream)
        {
        }

        public DoublePrecisionFloat decode(int initialByte)
        {
            return new DoublePrecisionFloat(BinaryPrimitives.ReadDoubleBigEndian(nextSymbols(8)));
        }
    }
}
