// Stand-in for the Java CBOR library bound by 001_CONstantINCbor (package co.nstant.in.cbor.model):
// integers, strings, arrays and maps, and the arrays tag 30 and tag 38 make (rational numbers,
// language-tagged strings), with the Java names the binding calls through JNI.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Numerics;
using System.Text;

namespace co.nstant.@in.cbor.model
{
    public abstract class Number : DataItem
    {
        readonly BigInteger value;

        protected Number(MajorType majorType, BigInteger value) : base(majorType)
        {
            this.value = value;
        }

        public BigInteger getValue()
        {
            return value;
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj) && ((Number)obj).value == value;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(base.GetHashCode(), value);
        }

        internal override string Diagnostic()
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }

    public class UnsignedInteger : Number
    {
        public UnsignedInteger(BigInteger value) : base(MajorType.UNSIGNED_INTEGER, value)
        {
            assertTrue(value.Sign >= 0, "Unsigned integer below zero: " + value);
        }
    }

    public class NegativeInteger : Number
    {
        public NegativeInteger(BigInteger value) : base(MajorType.NEGATIVE_INTEGER, value)
        {
            assertTrue(value.Sign < 0, "Negative integer not below zero: " + value);
        }
    }

    // An item that can come as chunks (indefinite length): the start of the chunks when they are not
    // gathered, or a gathered array or map that had indefinite length.
    public abstract class ChunkableDataItem : DataItem
    {
        bool chunked;

        protected ChunkableDataItem(MajorType majorType) : base(majorType)
        {
        }

        public bool isChunked()
        {
            return chunked;
        }

        public DataItem setChunked(bool chunked)
        {
            this.chunked = chunked;
            return this;
        }
    }

    public class ByteString : ChunkableDataItem
    {
        readonly byte[] bytes;

        public ByteString(byte[] bytes) : base(MajorType.BYTE_STRING)
        {
            this.bytes = bytes;
        }

        public byte[] getBytes()
        {
            return bytes;
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj) && (bytes ?? System.Array.Empty<byte>()).AsSpan().SequenceEqual(((ByteString)obj).bytes);
        }

        public override int GetHashCode()
        {
            var h = new HashCode();
            h.Add(base.GetHashCode());
            h.AddBytes(bytes);
            return h.ToHashCode();
        }

        internal override string Diagnostic()
        {
            var text = "h'" + Convert.ToHexString(bytes ?? System.Array.Empty<byte>()).ToLowerInvariant() + "'";
            return isChunked() ? "(_ " + text + ")" : text;
        }
    }

    public class UnicodeString : ChunkableDataItem
    {
        readonly string @string;

        public UnicodeString(string @string) : base(MajorType.UNICODE_STRING)
        {
            this.@string = @string;
        }

        public string getString()
        {
            return @string;
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj) && ((UnicodeString)obj).@string == @string;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(base.GetHashCode(), @string);
        }

        internal override string Diagnostic()
        {
            var text = "\"" + @string?.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
            return isChunked() ? "(_ " + text + ")" : text;
        }
    }

    public class Array : ChunkableDataItem
    {
        readonly List<DataItem> dataItems;

        public Array() : base(MajorType.ARRAY)
        {
            dataItems = new List<DataItem>();
        }

        public Array(int initialCapacity) : base(MajorType.ARRAY)
        {
            dataItems = new List<DataItem>(initialCapacity);
        }

        public Array add(DataItem @object)
        {
            dataItems.Add(@object);
            return this;
        }

        public List<DataItem> getDataItems()
        {
            return dataItems;
        }

        public DataItem peekLast()
        {
            return dataItems.Count == 0 ? null : dataItems[dataItems.Count - 1];
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj) && ((Array)obj).dataItems.SequenceEqual(dataItems);
        }

        public override int GetHashCode()
        {
            var h = new HashCode();
            h.Add(base.GetHashCode());
            foreach (var item in dataItems)
                h.Add(item);
            return h.ToHashCode();
        }

        internal override string Diagnostic()
        {
            return (isChunked() ? "[_ " : "[") + string.Join(", ", dataItems) + "]";
        }
    }

    public class Map : ChunkableDataItem
    {
        readonly Dictionary<DataItem, DataItem> map;
        readonly List<DataItem> keys;

        public Map() : this(0)
        {
        }

        public Map(int initialCapacity) : base(MajorType.MAP)
        {
            map = new Dictionary<DataItem, DataItem>(initialCapacity);
            keys = new List<DataItem>(initialCapacity);
        }

        /// <summary>
        /// A null key makes the Dictionary throw ArgumentNullException here and in get, where the
        /// library's Java hash map accepts null as a key.
        /// </summary>
        public Map put(DataItem key, DataItem value)
        {
            if (!map.ContainsKey(key))
                keys.Add(key);
            map[key] = value;
            return this;
        }

        public DataItem get(DataItem key)
        {
            return map.TryGetValue(key, out var value) ? value : null;
        }

        public ICollection<DataItem> getKeys()
        {
            return keys;
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj) && ((Map)obj).map.Count == map.Count && map.All(e => Equals(((Map)obj).get(e.Key), e.Value));
        }

        public override int GetHashCode()
        {
            int h = base.GetHashCode();
            foreach (var e in map)
                h += HashCode.Combine(e.Key, e.Value);
            return h;
        }

        internal override string Diagnostic()
        {
            return (isChunked() ? "{_ " : "{") + string.Join(", ", keys.Select(k => k + ": " + map[k])) + "}";
        }
    }

    // Tag 30: [numerator, denominator].
    public class RationalNumber : Array
    {
        public RationalNumber(Number numerator, Number denominator) : base(2)
        {
            assertTrue(numerator != null && denominator != null, "Numerator or denominator is null");
            assertTrue(!denominator.getValue().IsZero, "Denominator is zero");
            add(numerator);
            add(denominator);
            setTag(30);
        }

        public Number getNumerator()
        {
            return (Number)getDataItems()[0];
        }

        public Number getDenominator()
        {
            return (Number)getDataItems()[1];
        }
    }

    // Tag 38: [language, text].
    public class LanguageTaggedString : Array
    {
        public LanguageTaggedString(UnicodeString language, UnicodeString @string) : base(2)
        {
            assertTrue(language != null && @string != null, "Language or string is null");
            add(language);
            add(@string);
            setTag(38);
        }

        public LanguageTaggedString(string language, string @string) : this(new UnicodeString(language), new UnicodeString(@string))
        {
        }

        public UnicodeString getLanguage()
        {
            return (UnicodeString)getDataItems()[0];
        }

        public UnicodeString getString()
        {
            return (UnicodeString)getDataItems()[1];
        }
    }
}
