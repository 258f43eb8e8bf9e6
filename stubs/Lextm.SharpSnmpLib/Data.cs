// Stand-in for #SNMP (Lextm.SharpSnmpLib, not served by any registry): the SNMP data types
// that SnmpHelper uses, and their BER encoding.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Lextm.SharpSnmpLib.Messaging;

namespace Lextm.SharpSnmpLib
{
    /// <summary>
    /// The #SNMP enum also has V2 with value 1. This stub leaves it out, so only v1 and v3 can be
    /// named.
    /// </summary>
    public enum VersionCode
    {
        V1 = 0,
        V3 = 3
    }

    /// <summary>
    /// This stub holds only the four PDU types used here. The #SNMP enum lists every type code,
    /// including GetNextRequestPdu and the data types.
    /// </summary>
    public enum SnmpType
    {
        GetRequestPdu = 0xA0,
        GetResponsePdu = 0xA2,
        SetRequestPdu = 0xA3,
        ReportPdu = 0xA8
    }

    /// <summary>
    /// This interface is empty in the stub. The #SNMP interface declares members such as TypeCode
    /// and AppendBytesTo, which each data type implements.
    /// </summary>
    public interface ISnmpData
    {
    }

    public sealed class OctetString : ISnmpData
    {
        internal readonly byte[] Raw;

        public OctetString(string content)
        {
            Raw = Encoding.UTF8.GetBytes(content);
        }

        internal OctetString(byte[] raw)
        {
            Raw = raw;
        }

        public override string ToString()
        {
            return Encoding.UTF8.GetString(Raw);
        }
    }

    public sealed class Integer32 : ISnmpData
    {
        private readonly int value;

        public Integer32(int value)
        {
            this.value = value;
        }

        public int ToInt32()
        {
            return value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    public sealed class ObjectIdentifier : ISnmpData
    {
        private readonly string text;

        public ObjectIdentifier(string text)
        {
            this.text = text.TrimStart('.');
        }

        public override bool Equals(object obj)
        {
            ObjectIdentifier other = obj as ObjectIdentifier;
            return other != null && other.text == text;
        }

        public override int GetHashCode()
        {
            return text.GetHashCode();
        }

        public override string ToString()
        {
            return text;
        }

        internal byte[] Encode()
        {
            uint[] arcs = text.Split('.').Select(uint.Parse).ToArray();
            List<byte> bytes = new List<byte> { (byte)(arcs[0] * 40 + arcs[1]) };
            foreach (uint arc in arcs.Skip(2))
            {
                List<byte> groups = new List<byte> { (byte)(arc & 0x7F) };
                for (uint rest = arc >> 7; rest > 0; rest >>= 7)
                {
                    groups.Insert(0, (byte)(0x80 | (rest & 0x7F)));
                }
                bytes.AddRange(groups);
            }
            return bytes.ToArray();
        }

        internal static ObjectIdentifier Decode(byte[] content)
        {
            List<uint> arcs = new List<uint> { (uint)(content[0] / 40), (uint)(content[0] % 40) };
            uint arc = 0;
            foreach (byte b in content.Skip(1))
            {
                arc = (arc << 7) | (uint)(b & 0x7F);
                if ((b & 0x80) == 0)
                {
                    arcs.Add(arc);
                    arc = 0;
                }
            }
            return new ObjectIdentifier(string.Join(".", arcs));
        }
    }

    /// <summary>Null, and the SNMPv2 exception values (NoSuchObject, NoSuchInstance, EndOfMibView).</summary>
    internal sealed class TaggedData : ISnmpData
    {
        internal readonly byte Tag;
        internal readonly byte[] Content;

        internal TaggedData(byte tag, byte[] content)
        {
            Tag = tag;
            Content = content;
        }

        public override string ToString()
        {
            switch (Tag)
            {
                case 0x05: return "Null";
                case 0x80: return "NoSuchObject";
                case 0x81: return "NoSuchInstance";
                case 0x82: return "EndOfMibView";
                default: return Ber.ToUnsigned(Content).ToString();
            }
        }
    }

    public sealed class Variable
    {
        public Variable(ObjectIdentifier id) : this(id, new TaggedData(0x05, new byte[0]))
        {
        }

        public Variable(ObjectIdentifier id, ISnmpData data)
        {
            Id = id;
            Data = data;
        }

        public ObjectIdentifier Id { get; private set; }

        public ISnmpData Data { get; private set; }
    }

    public class ErrorException : Exception
    {
        public ErrorException(string message) : base(message)
        {
        }

        /// <summary>
        /// The body argument is ignored and only a message text is kept. The #SNMP exception also
        /// carries the agent and the body.
        /// </summary>
        public static ErrorException Create(string message, IPAddress agent, ISnmpMessage body)
        {
            return new ErrorException(string.Format("{0} from {1}", message, agent));
        }
    }

    /// <summary>A BER element: tag and content, with the content's place in the buffer it was read from.</summary>
    internal sealed class Tlv
    {
        internal byte Tag;
        internal byte[] Buffer;
        internal int Offset;
        internal int Length;

        internal byte[] Content
        {
            get { return Buffer.Skip(Offset).Take(Length).ToArray(); }
        }

        internal List<Tlv> Children
        {
            get
            {
                List<Tlv> children = new List<Tlv>();
                for (int position = Offset; position < Offset + Length;)
                {
                    Tlv child = Ber.Read(Buffer, position);
                    children.Add(child);
                    position = child.Offset + child.Length;
                }
                return children;
            }
        }

        internal int ToInt32()
        {
            return (int)Ber.ToSigned(Content);
        }
    }

    internal static class Ber
    {
        internal static byte[] Encode(byte tag, byte[] content)
        {
            MemoryStream stream = new MemoryStream();
            stream.WriteByte(tag);
            if (content.Length < 0x80)
            {
                stream.WriteByte((byte)content.Length);
            }
            else
            {
                byte[] length = BitConverter.GetBytes(content.Length).Reverse().SkipWhile(b => b == 0).ToArray();
                stream.WriteByte((byte)(0x80 | length.Length));
                stream.Write(length, 0, length.Length);
            }
            stream.Write(content, 0, content.Length);
            return stream.ToArray();
        }

        internal static byte[] Sequence(byte tag, params byte[][] items)
        {
            return Encode(tag, items.SelectMany(item => item).ToArray());
        }

        internal static byte[] Integer(long value)
        {
            byte[] bytes = BitConverter.GetBytes(value).Reverse().ToArray();
            int start = 0;
            while (start < 7 && ((bytes[start] == 0 && bytes[start + 1] < 0x80) || (bytes[start] == 0xFF && bytes[start + 1] >= 0x80)))
            {
                start++;
            }
            return Encode(0x02, bytes.Skip(start).ToArray());
        }

        internal static byte[] Octets(byte[] content)
        {
            return Encode(0x04, content);
        }

        internal static long ToSigned(byte[] content)
        {
            long value = content.Length > 0 && content[0] >= 0x80 ? -1 : 0;
            foreach (byte b in content)
            {
                value = (value << 8) | b;
            }
            return value;
        }

        internal static long ToUnsigned(byte[] content)
        {
            return content.Aggregate(0L, (value, b) => (value << 8) | b);
        }

        internal static Tlv Read(byte[] buffer, int position)
        {
            Tlv tlv = new Tlv { Tag = buffer[position], Buffer = buffer };
            int length = buffer[position + 1];
            position += 2;
            if (length >= 0x80)
            {
                int count = length & 0x7F;
                length = (int)ToUnsigned(buffer.Skip(position).Take(count).ToArray());
                position += count;
            }
            if (position + length > buffer.Length)
            {
                throw new InvalidDataException("Truncated SNMP message");
            }
            tlv.Offset = position;
            tlv.Length = length;
            return tlv;
        }

        internal static byte[] EncodeData(ISnmpData data)
        {
            if (data is OctetString)
            {
                return Octets(((OctetString)data).Raw);
            }
            if (data is Integer32)
            {
                return Integer(((Integer32)data).ToInt32());
            }
            if (data is ObjectIdentifier)
            {
                return Encode(0x06, ((ObjectIdentifier)data).Encode());
            }
            TaggedData tagged = (TaggedData)data;
            return Encode(tagged.Tag, tagged.Content);
        }

        internal static ISnmpData DecodeData(Tlv tlv)
        {
            switch (tlv.Tag)
            {
                case 0x02: return new Integer32(tlv.ToInt32());
                case 0x04: return new OctetString(tlv.Content);
                case 0x06: return ObjectIdentifier.Decode(tlv.Content);
                // Counters, gauges, time ticks and other application types come back as TaggedData
                // and print as an unsigned number. #SNMP has a separate class for each of these
                // types.
                default: return new TaggedData(tlv.Tag, tlv.Content);
            }
        }

        internal static byte[] EncodePdu(SnmpType type, int requestId, IList<Variable> variables)
        {
            byte[][] bindings = variables.Select(v => Sequence(0x30, EncodeData(v.Id), EncodeData(v.Data))).ToArray();
            return Sequence((byte)type, Integer(requestId), Integer(0), Integer(0), Sequence(0x30, bindings));
        }

        internal static SnmpPdu DecodePdu(Tlv tlv)
        {
            List<Tlv> fields = tlv.Children;
            SnmpPdu pdu = new SnmpPdu();
            pdu.ErrorStatus = new Integer32(fields[1].ToInt32());
            pdu.Variables = fields[3].Children
                .Select(binding => binding.Children)
                .Select(pair => new Variable(ObjectIdentifier.Decode(pair[0].Content), DecodeData(pair[1])))
                .ToList();
            return pdu;
        }
    }
}
