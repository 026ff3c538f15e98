// Stand-in for the Java CBOR library bound by 001_CONstantINCbor (package co.nstant.in.cbor): the
// decoder of a stream of CBOR items, its listener and its exception, with the Java names the binding
// calls through JNI. Indefinite-length strings, arrays and maps are gathered into one item unless
// their switch is off; then the start item (chunked) comes first, its parts after it, and
// Special.BREAK at the end. Tags 30 and 38 become RationalNumber and LanguageTaggedString.
using System;
using System.Collections.Generic;
using System.IO;
using co.nstant.@in.cbor.decoder;
using co.nstant.@in.cbor.model;
using Array = co.nstant.@in.cbor.model.Array;

namespace co.nstant.@in.cbor
{
    public class CborException : Exception
    {
        public CborException(string message) : base(message)
        {
        }

        public CborException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public interface DataItemListener
    {
        void onDataItem(DataItem dataItem);
    }

    public class CborDecoder
    {
        readonly Stream inputStream;
        readonly UnsignedIntegerDecoder unsignedIntegerDecoder;
        readonly NegativeIntegerDecoder negativeIntegerDecoder;
        readonly ByteStringDecoder byteStringDecoder;
        readonly UnicodeStringDecoder unicodeStringDecoder;
        readonly ArrayDecoder arrayDecoder;
        readonly MapDecoder mapDecoder;
        readonly TagDecoder tagDecoder;
        readonly SpecialDecoder specialDecoder;
        bool autoDecodeInfinitiveArrays = true;
        bool autoDecodeInfinitiveByteStrings = true;
        bool autoDecodeInfinitiveMaps = true;
        bool autoDecodeInfinitiveUnicodeStrings = true;
        bool autoDecodeLanguageTaggedStrings = true;
        bool autoDecodeRationalNumbers = true;
        bool rejectDuplicateKeys;
        int openIndefinite;

        public CborDecoder(Stream inputStream)
        {
            this.inputStream = inputStream ?? throw new ArgumentNullException(nameof(inputStream));
            unsignedIntegerDecoder = new UnsignedIntegerDecoder(this, inputStream);
            negativeIntegerDecoder = new NegativeIntegerDecoder(this, inputStream);
            byteStringDecoder = new ByteStringDecoder(this, inputStream);
            unicodeStringDecoder = new UnicodeStringDecoder(this, inputStream);
            arrayDecoder = new ArrayDecoder(this, inputStream);
            mapDecoder = new MapDecoder(this, inputStream);
            tagDecoder = new TagDecoder(this, inputStream);
            specialDecoder = new SpecialDecoder(this, inputStream);
        }

        public static List<DataItem> decode(byte[] bytes)
        {
            return new CborDecoder(new MemoryStream(bytes)).decode();
        }

        public List<DataItem> decode()
        {
            var items = new List<DataItem>();
            for (var item = decodeNext(); item != null; item = decodeNext())
                items.Add(item);
            return items;
        }

        public void decode(DataItemListener dataItemListener)
        {
            for (var item = decodeNext(); item != null; item = decodeNext())
                dataItemListener.onDataItem(item);
        }

        // The next item, or null at the end of the stream between items.
        public DataItem decodeNext()
        {
            int initialByte = inputStream.ReadByte();
            if (initialByte == -1)
            {
                // Running out of input inside an item of indefinite length throws in this stub,
                // unlike the library, whose decodeNext returns null at the end of the stream in
                // every case.
                if (openIndefinite > 0)
                    throw new CborException("Unexpected end of stream inside an item of indefinite length");
                return null;
            }
            switch (initialByte >> 5)
            {
                case 0:
                    return unsignedIntegerDecoder.decode(initialByte);
                case 1:
                    return negativeIntegerDecoder.decode(initialByte);
                case 2:
                    return byteStringDecoder.decode(initialByte);
                case 3:
                    return unicodeStringDecoder.decode(initialByte);
                case 4:
                    return arrayDecoder.decode(initialByte);
                case 5:
                    return mapDecoder.decode(initialByte);
                case 6:
                    return tagged(tagDecoder.decode(initialByte));
                default:
                    var special = specialDecoder.decode(initialByte);
                    if (special == Special.BREAK)
                    {
                        // A break with no item of indefinite length open throws in this stub,
                        // unlike the library, which returns Special.BREAK to the caller as it does
                        // any other special item.
                        if (openIndefinite == 0)
                            throw new CborException("Break outside an item of indefinite length");
                        openIndefinite--;
                    }
                    return special;
            }
        }

        // An item of indefinite length starts; a break is awaited for it.
        internal DataItem openChunks(ChunkableDataItem item)
        {
            openIndefinite++;
            return item.setChunked(true);
        }

        DataItem tagged(Tag tag)
        {
            var item = decodeNext();
            if (item == null || item == Special.BREAK)
                throw new CborException("Tag " + tag + " without an item");
            if (tag.getValue() == 30 && autoDecodeRationalNumbers)
            {
                if (item is Array a && !a.hasTag() && a.getDataItems().Count == 2 && a.getDataItems()[0] is Number n && a.getDataItems()[1] is Number d && !d.getValue().IsZero)
                    return new RationalNumber(n, d);
                throw new CborException("Tag 30 on " + item + ", not [numerator, denominator]");
            }
            if (tag.getValue() == 38 && autoDecodeLanguageTaggedStrings)
            {
                if (item is Array a && !a.hasTag() && a.getDataItems().Count == 2 && a.getDataItems()[0] is UnicodeString l && a.getDataItems()[1] is UnicodeString s)
                    return new LanguageTaggedString(l, s);
                throw new CborException("Tag 38 on " + item + ", not [language, text]");
            }
            item.getOuterTaggable().setTag(tag);
            return item;
        }

        public bool isAutoDecodeInfinitiveArrays()
        {
            return autoDecodeInfinitiveArrays;
        }

        public void setAutoDecodeInfinitiveArrays(bool autoDecodeInfinitiveArrays)
        {
            this.autoDecodeInfinitiveArrays = autoDecodeInfinitiveArrays;
        }

        public bool isAutoDecodeInfinitiveByteStrings()
        {
            return autoDecodeInfinitiveByteStrings;
        }

        public void setAutoDecodeInfinitiveByteStrings(bool autoDecodeInfinitiveByteStrings)
        {
            this.autoDecodeInfinitiveByteStrings = autoDecodeInfinitiveByteStrings;
        }

        public bool isAutoDecodeInfinitiveMaps()
        {
            return autoDecodeInfinitiveMaps;
        }

        public void setAutoDecodeInfinitiveMaps(bool autoDecodeInfinitiveMaps)
        {
            this.autoDecodeInfinitiveMaps = autoDecodeInfinitiveMaps;
        }

        public bool isAutoDecodeInfinitiveUnicodeStrings()
        {
            return autoDecodeInfinitiveUnicodeStrings;
        }

        public void setAutoDecodeInfinitiveUnicodeStrings(bool autoDecodeInfinitiveUnicodeStrings)
        {
            this.autoDecodeInfinitiveUnicodeStrings = autoDecodeInfinitiveUnicodeStrings;
        }

        public bool isAutoDecodeLanguageTaggedStrings()
        {
            return autoDecodeLanguageTaggedStrings;
        }

        public void setAutoDecodeLanguageTaggedStrings(bool autoDecodeLanguageTaggedStrings)
        {
            this.autoDecodeLanguageTaggedStrings = autoDecodeLanguageTaggedStrings;
        }

        public bool isAutoDecodeRationalNumbers()
        {
            return autoDecodeRationalNumbers;
        }

        public void setAutoDecodeRationalNumbers(bool autoDecodeRationalNumbers)
        {
            this.autoDecodeRationalNumbers = autoDecodeRationalNumbers;
        }

        public bool isRejectDuplicateKeys()
        {
            return rejectDuplicateKeys;
        }

        public void setRejectDuplicateKeys(bool rejectDuplicateKeys)
        {
            this.rejectDuplicateKeys = rejectDuplicateKeys;
        }

        public void setMaxPreallocationSize(int maxSize)
        {
            unsignedIntegerDecoder.setMaxPreallocationSize(maxSize);
            negativeIntegerDecoder.setMaxPreallocationSize(maxSize);
            byteStringDecoder.setMaxPreallocationSize(maxSize);
            unicodeStringDecoder.setMaxPreallocationSize(maxSize);
            arrayDecoder.setMaxPreallocationSize(maxSize);
            mapDecoder.setMaxPreallocationSize(maxSize);
            tagDecoder.setMaxPreallocationSize(maxSize);
            specialDecoder.setMaxPreallocationSize(maxSize);
        }
    }
}
