// Stand-in for the Java CBOR library bound by 001_CONstantINCbor (package co.nstant.in.cbor.model):
// the data items, written as plain C# with the Java names the binding calls through JNI. equals,
// hashCode and toString are Equals, GetHashCode and ToString; toString gives CBOR diagnostic notation.
using System;
using System.Globalization;

namespace co.nstant.@in.cbor.model
{
    /// <summary>
    /// Unlike the library's MajorType, a Java enum, which always has values(), valueOf, name() and
    /// ordinal(), this class has none of them: only the fixed instances and ToString.
    /// </summary>
    public sealed class MajorType
    {
        public static readonly MajorType UNSIGNED_INTEGER = new MajorType("UNSIGNED_INTEGER");
        public static readonly MajorType NEGATIVE_INTEGER = new MajorType("NEGATIVE_INTEGER");
        public static readonly MajorType BYTE_STRING = new MajorType("BYTE_STRING");
        public static readonly MajorType UNICODE_STRING = new MajorType("UNICODE_STRING");
        public static readonly MajorType ARRAY = new MajorType("ARRAY");
        public static readonly MajorType MAP = new MajorType("MAP");
        public static readonly MajorType TAG = new MajorType("TAG");
        public static readonly MajorType SPECIAL = new MajorType("SPECIAL");

        readonly string name;

        MajorType(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class DataItem
    {
        readonly MajorType majorType;
        Tag tag;

        protected DataItem(MajorType majorType)
        {
            assertTrue(majorType != null, "Major type is null");
            this.majorType = majorType;
        }

        public MajorType getMajorType()
        {
            return majorType;
        }

        public bool hasTag()
        {
            return tag != null;
        }

        public Tag getTag()
        {
            return tag;
        }

        public void setTag(Tag tag)
        {
            this.tag = tag;
        }

        public void setTag(long tag)
        {
            this.tag = new Tag(tag);
        }

        public void removeTag()
        {
            tag = null;
        }

        // The last of the chain item, its tag, the tag's tag, ...: the place for a further outer tag.
        public DataItem getOuterTaggable()
        {
            DataItem item = this;
            while (item.tag != null)
                item = item.tag;
            return item;
        }

        protected void assertTrue(bool condition, string message)
        {
            if (!condition)
                throw new ArgumentException(message);
        }

        public override bool Equals(object obj)
        {
            return obj is DataItem other && other.GetType() == GetType() && Equals(tag, other.tag);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(GetType(), tag);
        }

        public override string ToString()
        {
            var text = Diagnostic();
            for (var t = tag; t != null; t = t.tag)
                text = t.getValue().ToString(CultureInfo.InvariantCulture) + "(" + text + ")";
            return text;
        }

        internal virtual string Diagnostic()
        {
            return majorType.ToString();
        }
    }

    public class Tag : DataItem
    {
        readonly long value;

        public Tag(long value) : base(MajorType.TAG)
        {
            this.value = value;
        }

        public long getValue()
        {
            return value;
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj) && ((Tag)obj).value == value;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(base.GetHashCode(), value);
        }

        public override string ToString()
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// As with MajorType, the library's Java enum has values(), valueOf, name() and ordinal(), and
    /// this class has none of them.
    /// </summary>
    public sealed class SpecialType
    {
        public static readonly SpecialType SIMPLE_VALUE = new SpecialType("SIMPLE_VALUE");
        public static readonly SpecialType SIMPLE_VALUE_NEXT_BYTE = new SpecialType("SIMPLE_VALUE_NEXT_BYTE");
        public static readonly SpecialType IEEE_754_HALF_PRECISION_FLOAT = new SpecialType("IEEE_754_HALF_PRECISION_FLOAT");
        public static readonly SpecialType IEEE_754_SINGLE_PRECISION_FLOAT = new SpecialType("IEEE_754_SINGLE_PRECISION_FLOAT");
        public static readonly SpecialType IEEE_754_DOUBLE_PRECISION_FLOAT = new SpecialType("IEEE_754_DOUBLE_PRECISION_FLOAT");
        public static readonly SpecialType BREAK = new SpecialType("BREAK");

        readonly string name;

        SpecialType(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class Special : DataItem
    {
        public static readonly Special BREAK = new Special(SpecialType.BREAK);

        readonly SpecialType specialType;

        protected Special(SpecialType specialType) : base(MajorType.SPECIAL)
        {
            this.specialType = specialType;
        }

        public SpecialType getSpecialType()
        {
            return specialType;
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj) && ((Special)obj).specialType == specialType;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(base.GetHashCode(), specialType);
        }

        internal override string Diagnostic()
        {
            return specialType == SpecialType.BREAK ? "break" : specialType.ToString();
        }
    }

    public sealed class SimpleValueType
    {
        public static readonly SimpleValueType FALSE = new SimpleValueType("FALSE", 20);
        public static readonly SimpleValueType TRUE = new SimpleValueType("TRUE", 21);
        public static readonly SimpleValueType NULL = new SimpleValueType("NULL", 22);
        public static readonly SimpleValueType UNDEFINED = new SimpleValueType("UNDEFINED", 23);
        public static readonly SimpleValueType RESERVED = new SimpleValueType("RESERVED", 0);
        public static readonly SimpleValueType UNALLOCATED = new SimpleValueType("UNALLOCATED", 0);

        readonly string name;
        readonly int value;

        SimpleValueType(string name, int value)
        {
            this.name = name;
            this.value = value;
        }

        public int getValue()
        {
            return value;
        }

        public static SimpleValueType[] values()
        {
            return new[] { FALSE, TRUE, NULL, UNDEFINED, RESERVED, UNALLOCATED };
        }

        /// <summary>
        /// Java's generated valueOf throws NullPointerException for a null name, and its message
        /// names the enum with its full package. Here a null name matches no constant and throws
        /// ArgumentException too, and the message has only the short type name.
        /// </summary>
        public static SimpleValueType valueOf(string name)
        {
            return System.Array.Find(values(), t => t.name == name) ?? throw new ArgumentException("No enum constant SimpleValueType." + name);
        }

        // The type of simple value number b: 20 to 23 are named, 24 to 31 reserved, the rest unassigned.
        public static SimpleValueType ofByte(int b)
        {
            if (b >= 20 && b <= 23)
                return values()[b - 20];
            return b >= 24 && b <= 31 ? RESERVED : UNALLOCATED;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class SimpleValue : Special
    {
        public static readonly SimpleValue FALSE = new SimpleValue(SimpleValueType.FALSE);
        public static readonly SimpleValue TRUE = new SimpleValue(SimpleValueType.TRUE);
        public static readonly SimpleValue NULL = new SimpleValue(SimpleValueType.NULL);
        public static readonly SimpleValue UNDEFINED = new SimpleValue(SimpleValueType.UNDEFINED);

        readonly SimpleValueType simpleValueType;
        readonly int value;

        public SimpleValue(SimpleValueType simpleValueType) : base(SpecialType.SIMPLE_VALUE)
        {
            this.simpleValueType = simpleValueType;
            value = simpleValueType.getValue();
        }

        public SimpleValue(int value) : base(value < 24 ? SpecialType.SIMPLE_VALUE : SpecialType.SIMPLE_VALUE_NEXT_BYTE)
        {
            assertTrue(value >= 0 && value <= 255, "Simple value out of range: " + value);
            simpleValueType = SimpleValueType.ofByte(value);
            this.value = value;
        }

        public SimpleValueType getSimpleValueType()
        {
            return simpleValueType;
        }

        public int getValue()
        {
            return value;
        }

        public override bool Equals(object obj)
        {
            return obj is SimpleValue other && Equals(getTag(), other.getTag()) && other.value == value;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(getTag(), value);
        }

        internal override string Diagnostic()
        {
            return value switch
            {
                20 => "false",
                21 => "true",
                22 => "null",
                23 => "undefined",
                _ => "simple(" + value + ")",
            };
        }
    }

    public abstract class AbstractFloat : Special
    {
        readonly float value;

        protected AbstractFloat(SpecialType specialType, float value) : base(specialType)
        {
            this.value = value;
        }

        public float getValue()
        {
            return value;
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj) && ((AbstractFloat)obj).value.Equals(value);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(base.GetHashCode(), value);
        }

        internal static string Format(string text)
        {
            return text.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0 ? text + ".0" : text;
        }
    }

    public class HalfPrecisionFloat : AbstractFloat
    {
        public HalfPrecisionFloat(float value) : base(SpecialType.IEEE_754_HALF_PRECISION_FLOAT, value)
        {
        }

        internal override string Diagnostic()
        {
            return Format(((Half)getValue()).ToString(CultureInfo.InvariantCulture)) + "_1";
        }
    }

    public class SinglePrecisionFloat : AbstractFloat
    {
        public SinglePrecisionFloat(float value) : base(SpecialType.IEEE_754_SINGLE_PRECISION_FLOAT, value)
        {
        }

        internal override string Diagnostic()
        {
            return Format(getValue().ToString(CultureInfo.InvariantCulture)) + "_2";
        }
    }

    public class DoublePrecisionFloat : Special
    {
        readonly double value;

        public DoublePrecisionFloat(double value) : base(SpecialType.IEEE_754_DOUBLE_PRECISION_FLOAT)
        {
            this.value = value;
        }

        public double getValue()
        {
            return value;
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj) && ((DoublePrecisionFloat)obj).value.Equals(value);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(base.GetHashCode(), value);
        }

        internal override string Diagnostic()
        {
            return AbstractFloat.Format(value.ToString(CultureInfo.InvariantCulture)) + "_3";
        }
    }
}
