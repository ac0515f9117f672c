/*
 * Reads and writes a two-channel sample file made of a fixed-size binary header followed by every
 * channel-0 float and then every channel-1 float. Write fills the version-102 header layout from a
 * catalog and settings, splits the catalog's interleaved samples into the two channels and writes
 * them. Read loads the first four bytes, which both header layouts share, to choose a layout. It
 * then checks the header size and that the samples fit in the rest of the file, and one of the
 * ConvertV methods fills Header and Data, decoding each sample with GetByteValue.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace MeldeVex.FDP.Data
{
    public class FileSupport
    {
        /// <summary>
        /// Decoded header that Read fills for either file version; Count holds one sample count per
        /// channel.
        /// </summary>
        public struct FDPFileHeader
        {
            public DateTime StartTime;
            public uint[] Count;
            public string FWVersion;
            public float Ch1InputRange;
            public float SampleRate;
            public string Location;
            public string Description;
            public string SerialNumber;
        };

        /// <summary>
        /// Version-101 on-disk layout. The Bytes overlay lets the raw header be filled byte by byte
        /// and then read through the named fields. StartTime holds seconds since 1970, Count holds
        /// separate counts for the two channels, and the sample rate is stored in tenths.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        unsafe public struct FDPFileHeader101
        {
            [FieldOffset(0)]
            public fixed byte Bytes[208];

            [FieldOffset(0)]
            public ushort DocVersion;
            [FieldOffset(2)]
            public ushort HeaderSize;
            [FieldOffset(8)]
            public uint StartTime;
            [FieldOffset(16)]
            public fixed uint Count[2];
            [FieldOffset(24)]
            public fixed sbyte FWVersion[32];
            [FieldOffset(56)]
            public bool Ch1InputRange25;
            [FieldOffset(60)]
            public byte SampleRateX10;
            [FieldOffset(61)]
            public fixed byte _filler[3];
            [FieldOffset(64)]
            public fixed sbyte Location[64];
            [FieldOffset(128)]
            public fixed sbyte Description[64];
            [FieldOffset(192)]
            public fixed sbyte SerialNo[16];
        };

        /// <summary>
        /// Version-102 on-disk layout, the one Write produces. StartTime holds a DateTime.ToBinary
        /// value, and Count is the total for both channels, which the reader splits evenly.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        unsafe public struct FDPFileHeader102
        {
            [FieldOffset(0)]
            public fixed byte Bytes[200];

            [FieldOffset(0)]
            public ushort DocVersion;
            [FieldOffset(2)]
            public ushort HeaderSize;
            [FieldOffset(4)]
            public long StartTime;
            [FieldOffset(12)]
            public uint Count;
            [FieldOffset(16)]
            public fixed sbyte FWVersion[32];
            [FieldOffset(48)]
            public bool Ch1InputRange25;
            [FieldOffset(52)]
            public float SampleRate;
            [FieldOffset(56)]
            public fixed sbyte Location[64];
            [FieldOffset(120)]
            public fixed sbyte Description[64];
            [FieldOffset(184)]
            public fixed sbyte SerialNumber[16];
        };

        private const int FDP_DOC_MAX_LOCATION_STR_SIZE = 64;
        private const int FDP_DOC_MAX_SERIALNO_STR_SIZE = 16;
        private const int FDP_DOC_CURRENT_VERSION = 102;
        

        /// <summary>
        /// Raw header buffers are kept between calls; Read always loads the shared first four bytes
        /// into _FileHeader102 before it knows which layout applies.
        /// </summary>
        private FDPFileHeader101 _FileHeader101;
        private FDPFileHeader102 _FileHeader102;

        public FDPFileHeader Header;

        public float[][] Data;


        /// <summary>
        /// Copies at most maxLength - 1 characters and then a zero terminator, so the result always
        /// fits the fixed field. For example, a 20-character serial with maxLength 16 stores 15
        /// characters and a 0. Each char keeps only its low byte.
        /// </summary>
        unsafe private static void CopyString(sbyte* dst, string src, int maxLength)
        {
            int length = Math.Min(src.Length, maxLength - 1);
            for (int i = 0; i < length; i++)
            {
                dst[i] = (sbyte)src[i];
            }
            dst[length] = 0;
        }

        /// <summary>
        /// Rejects counts whose byte size would overflow the int passed to ReadBytes. maxCount is
        /// int.MaxValue / 4 = 536870911. It also requires the remaining stream bytes to cover both
        /// channels: counts of 100 and 100 need 800 bytes after the header.
        /// </summary>
        private static bool SamplesFit(Stream stream, uint count0, uint count1)
        {
            const uint maxCount = int.MaxValue / sizeof(float);
            if (count0 > maxCount || count1 > maxCount)
            {
                return false;
            }

            long bytes = ((long)count0 + count1) * sizeof(float);
            return bytes <= stream.Length - stream.Position;
        }

        /// <summary>
        /// Copies a fixed buffer into a managed array so that BinaryWriter can write it.
        /// </summary>
        unsafe private static byte[] PtrToByteArray(byte* ptr, int length)
        {
            byte[] ret = new byte[length];
            for (int i = 0; i < length; i++)
            {
                ret[i] = ptr[i];
            }

            return ret;
        }

        /// <summary>
        /// Builds the serial number, a space, the date and time digits, and the .fdp extension from
        /// the current version-102 header.
        /// </summary>
        unsafe private string CreateFileName()
        {
            fixed (sbyte* str = _FileHeader102.SerialNumber)
            {
                DateTime start = new DateTime(_FileHeader102.StartTime);

                return new string(str) + start.ToString(" yyyyMMdd HHmmss") + ".fdp";                                
            }
        }

        /// <summary>
        /// Fills every field of the version-102 header except the unused gap bytes, then writes the
        /// header and both channels. FileMode.Create replaces any existing file. Always returns
        /// true.
        /// </summary>
        public unsafe bool Write(Catalog catalog, FDPProperties settings, string fileName)
        {
            int headerSize = sizeof(FDPFileHeader102);

            _FileHeader102.DocVersion = FDP_DOC_CURRENT_VERSION;
            _FileHeader102.HeaderSize = (ushort)headerSize;
            _FileHeader102.StartTime = catalog.Time.ToBinary();

            _FileHeader102.Count = (uint)catalog.Count;
            // The flag is set only for an exact 25.0; on reading, false decodes as 2.5.
            _FileHeader102.Ch1InputRange25 = (settings.Ch1InputRange == 25.0f);
            _FileHeader102.SampleRate = (float)catalog.SampleRate;
            fixed (sbyte* p = _FileHeader102.Description)
            {
                // Description reuses the 64-byte location limit, which matches its 64-byte field.
                CopyString( p, settings.Description, FDP_DOC_MAX_LOCATION_STR_SIZE );
            }

            fixed (sbyte* p = _FileHeader102.FWVersion)
            {
                CopyString(p, settings.FullVersion, 32);
            }

            fixed (sbyte* p = _FileHeader102.Location)
            {
                CopyString(p, settings.Name, FDP_DOC_MAX_LOCATION_STR_SIZE);
            }

            fixed (sbyte* p = _FileHeader102.SerialNumber)
            {
                CopyString(p, settings.SerialNumber, FDP_DOC_MAX_SERIALNO_STR_SIZE);
            }

            var stream = new FileStream(fileName, FileMode.Create);
            var writer = new BinaryWriter(stream);

            fixed (byte* p = _FileHeader102.Bytes)
            {
                writer.Write(PtrToByteArray(p, headerSize), 0, headerSize);
            }

            // catalog.Data alternates channel 0 and channel 1 samples. With an odd Count the last
            // sample is dropped: Count 5 gives partSize 2 and writes 4 floats. The header still
            // stores the full Count, and reading gives 5 / 2 = 2 per channel.
            int partSize = catalog.Count / 2;
            float[][] catalogData = new float[2][] { new float[partSize], new float[partSize] };

            for (int i = 0; i < catalog.Count / 2; i++)
            {
                catalogData[0][i] = catalog.Data[i * 2];
                catalogData[1][i] = catalog.Data[i * 2 + 1];
            }

            // All channel-0 samples are written before all channel-1 samples; ConvertV102 reads
            // them back in this order.
            for (int i = 0; i < partSize; i++)
            {
                writer.Write(catalogData[0][i]);
            }

            for (int i = 0; i < partSize; i++)
            {
                writer.Write(catalogData[1][i]);
            }

            stream.Close();
            return true;
        }

        /// <summary>
        /// Fills Header and Data from a version-101 header. Read has already confirmed that both
        /// channel counts fit in the remaining stream.
        /// </summary>
        unsafe private void ConvertV101(BinaryReader reader)
        {
            // converts seconds since 1/1/1970 UTC to local time
            var dt = new DateTime((new DateTime(1970, 1, 1).ToBinary() + (_FileHeader101.StartTime * TimeSpan.TicksPerSecond)), DateTimeKind.Utc);
            Header.StartTime = dt.ToLocalTime();

            Header.Ch1InputRange = (_FileHeader101.Ch1InputRange25) ? 25.0f : 2.5f;
            // The byte stores tenths of the rate, so 125 gives 12.5.
            Header.SampleRate = _FileHeader101.SampleRateX10 / 10.0f;

            fixed (sbyte* p = _FileHeader101.Description)
            {
                Header.Description = new string(p);
            }

            fixed (sbyte* p = _FileHeader101.FWVersion)
            {
                Header.FWVersion = new string(p);
            }

            fixed (sbyte* p = _FileHeader101.Location)
            {
                Header.Location = new string(p);
            }

            fixed (sbyte* p = _FileHeader101.SerialNo)
            {
                Header.SerialNumber = new string(p);
            }

            Data = new float[2][];

            // Version 101 stores independent counts, so the two channels may differ in length;
            // each channel is read as one block of count × 4 bytes.
            fixed (uint* p = _FileHeader101.Count)
            {
                Header.Count = new uint[2] { p[0], p[1] };
                byte[] _buffer = reader.ReadBytes(sizeof(float) * (int)p[0]);
                Data[0] = new float[p[0]];

                for (uint i = 0; i < p[0]; i++)
                {
                    Data[0][i] = GetByteValue(_buffer, (int)i * sizeof(float));
                }

                _buffer = reader.ReadBytes(sizeof(float) * (int)p[1]);
                Data[1] = new float[p[1]];

                for (uint i = 0; i < p[1]; i++)
                {
                    Data[1][i] = GetByteValue(_buffer, (int)i * sizeof(float));
                }
            }

        }

        /// <summary>
        /// Fills Header and Data from a version-102 header, halving the stored total into two equal
        /// channel counts.
        /// </summary>
        unsafe private void ConvertV102(BinaryReader reader)
        {
            // FromBinary reverses the ToBinary value that Write stored, keeping the DateTime kind.
            Header.StartTime = DateTime.FromBinary(_FileHeader102.StartTime);

            Header.Ch1InputRange = (_FileHeader102.Ch1InputRange25) ? 25.0f : 2.5f;
            Header.SampleRate = _FileHeader102.SampleRate;

            fixed (sbyte* p = _FileHeader102.Description)
            {
                Header.Description = new string(p);
            }

            fixed (sbyte* p = _FileHeader102.FWVersion)
            {
                Header.FWVersion = new string(p);
            }

            fixed (sbyte* p = _FileHeader102.Location)
            {
                Header.Location = new string(p);
            }

            fixed (sbyte* p = _FileHeader102.SerialNumber)
            {
                Header.SerialNumber = new string(p);
            }

            Data = new float[2][];

            // An odd stored total loses one sample here, matching what Write actually wrote.
            Header.Count = new uint[2] { _FileHeader102.Count / 2, _FileHeader102.Count / 2 };
            byte[] _buffer = reader.ReadBytes(sizeof(float) * (int)Header.Count[0]);
            Data[0] = new float[Header.Count[0]];

            for (uint i = 0; i < Header.Count[0]; i++)
            {
                Data[0][i] = GetByteValue(_buffer, (int)i * sizeof(float));
            }

            _buffer = reader.ReadBytes(sizeof(float) * (int)Header.Count[1]);
            Data[1] = new float[Header.Count[1]];

            for (uint i = 0; i < Header.Count[1]; i++)
            {
                Data[1][i] = GetByteValue(_buffer, (int)i * sizeof(float));
            }
        }

        /// <summary>
        /// Returns false for a short header, an unknown version, a header size that does not match
        /// the layout, or too few sample bytes. Header and Data are set only on success.
        /// </summary>
        unsafe public bool Read(string fileName)
        {
            var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            var reader = new BinaryReader(stream);
            byte[] buffer;

            // DocVersion and HeaderSize sit at offsets 0 and 2 in both layouts, so reading them
            // through either struct is enough to pick the layout.
            fixed (byte* p = _FileHeader102.Bytes)
            {
                buffer = reader.ReadBytes( sizeof(ushort) * 2);
                if (buffer.Length != sizeof(ushort) * 2)
                {
                    stream.Close();
                    return false;
                }
                for (int i = 0; i < sizeof(ushort) * 2; i++)
                {
                    p[i] = buffer[i];
                }
            }

            switch (_FileHeader102.DocVersion)
            {
                // 101 is the older layout; FDP_DOC_CURRENT_VERSION (102) is the one Write produces.
                case 101:
                    {
                        // The stored header size must equal the struct size exactly, because the
                        // rest of the header is copied straight into the overlay.
                        if (_FileHeader102.HeaderSize != sizeof(FDPFileHeader101))
                        {
                            stream.Close();
                            return false;
                        }

                        // The two fields were read into the 102 buffer, so they are copied over
                        // before the 101 buffer is filled from offset 4.
                        _FileHeader101.HeaderSize = _FileHeader102.HeaderSize;
                        _FileHeader101.DocVersion = _FileHeader102.DocVersion;

                        fixed (byte* p = _FileHeader101.Bytes)
                        {
                            buffer = reader.ReadBytes(_FileHeader101.HeaderSize - sizeof(ushort) * 2);
                            if (buffer.Length != _FileHeader101.HeaderSize - sizeof(ushort) * 2)
                            {
                                stream.Close();
                                return false;
                            }
                            // Buffer index 0 lands at struct offset 4, just after the fields
                            // already read.
                            for (int i = sizeof(ushort) * 2; i < _FileHeader101.HeaderSize; i++)
                            {
                                p[i] = buffer[i - sizeof(ushort) * 2];
                            }
                        }

                        fixed (uint* c = _FileHeader101.Count)
                        {
                            // Checked before ConvertV101 so that its int casts and ReadBytes calls
                            // cannot overflow or come up short.
                            if (!SamplesFit(stream, c[0], c[1]))
                            {
                                stream.Close();
                                return false;
                            }
                        }

                        ConvertV101(reader);
                    }
                    break;

                case FDP_DOC_CURRENT_VERSION:
                    {
                        if (_FileHeader102.HeaderSize != sizeof(FDPFileHeader102))
                        {
                            stream.Close();
                            return false;
                        }

                        fixed (byte* p = _FileHeader102.Bytes)
                        {
                            buffer = reader.ReadBytes(_FileHeader102.HeaderSize - sizeof(ushort) * 2);
                            if (buffer.Length != _FileHeader102.HeaderSize - sizeof(ushort) * 2)
                            {
                                stream.Close();
                                return false;
                            }
                            for (int i = sizeof(ushort) * 2; i < _FileHeader102.HeaderSize; i++)
                            {
                                p[i] = buffer[i - sizeof(ushort) * 2];
                            }
                        }

                        // Both halves are the same size, so this checks 2 × (Count / 2) floats.
                        if (!SamplesFit(stream, _FileHeader102.Count / 2, _FileHeader102.Count / 2))
                        {
                            stream.Close();
                            return false;
                        }

                        ConvertV102(reader);
                    }
                    break;

                // Any version other than 101 or 102 is rejected.
                default:
                    stream.Close();
                    return false;
            }

            stream.Close();
            return true;
        }

        /// <summary>
        /// Decodes four little-endian bytes at offset as an IEEE single by hand: bit 31 is the
        /// sign, bits 30..23 the exponent biased by 127, bits 22..0 the fraction with an implied
        /// leading 1. Exponent 0 (zero and denormals) has no implied 1 and the exponent -126;
        /// exponent 255 is infinity or NaN.
        /// </summary>
        public static float GetByteValue(byte[] data, int offset)
        {
            // Worked example: the bytes 00 00 80 3F decode to 1.0.
            float sign = 1f;
            float _multiplier;
            int _exponent;
            int i;
            int j;
            byte _mask = 0x80;

            if ((data[3 + offset] & 0x80) > 0)
            {
                sign = -1f;
            }

            // Clears the sign bit and shifts left, then pulls the top bit of byte 2 in as the
            // exponent's lowest bit. For the example, 0x3F becomes 0x7E, and byte 2's 0x80 makes
            // it 0x7F.
            data[3 + offset] &= (byte)(~_mask);
            data[3 + offset] = (byte)(data[3 + offset] << 1);

            if ((data[2 + offset] & _mask) > 0)
            {
                data[3 + offset]++;
                data[2 + offset] &= (byte)(~_mask);
            }

            // 0x7F - 127 gives exponent 0 in the example, and a stored 0xFF gives 128.
            _exponent = data[3 + offset] - 0x7F;
            _multiplier = 1.0f;
            // A stored exponent of 0 means no implied leading 1 and a fixed exponent of -126.
            if (_exponent == -0x7F)
            {
                _multiplier = 0f;
                _exponent = -0x7E;
            }
            float d = 2.0f;
            // Walks the 23 fraction bits from most to least significant: bits 6..0 of byte 2 (bit
            // 7 went into the exponent), then all 8 bits of bytes 1 and 0. Each bit adds 1/2, 1/4,
            // … to the multiplier.
            int mask1Start = 0x6;

            for (i = 2; i >= 0; i--)
            {
                for (j = mask1Start; j >= 0; j--)
                {
                    byte mask = (byte)(1 << j);
                    if ((data[i + offset] & mask) > 0)
                    {
                        _multiplier += 1 / d;
                    }
                    d *= 2.0f;
                }
                mask1Start = 7;
            }

            // A zero fraction gives a signed infinity, and any other fraction gives NaN. For the
            // example, 2^0 × 1.0 = 1.0.
            if (_exponent == 0x80) return (_multiplier == 1.0f) ? sign * float.PositiveInfinity : float.NaN;
            return sign * (float)Math.Pow(2, _exponent) * _multiplier;
        }

    }
}
