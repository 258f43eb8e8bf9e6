// Stand-in for #SNMP (Lextm.SharpSnmpLib, not served by any registry): SNMP v1 get/set with a
// community and SNMP v3 discovery and get/set with the user-based security model (RFC 3414), over UDP.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Lextm.SharpSnmpLib.Security;

namespace Lextm.SharpSnmpLib.Messaging
{
    public interface ISnmpPdu
    {
        Integer32 ErrorStatus { get; }
        IList<Variable> Variables { get; }
    }

    public interface ISnmpMessage
    {
        ISnmpPdu Pdu();
    }

    internal sealed class SnmpPdu : ISnmpPdu
    {
        public Integer32 ErrorStatus { get; internal set; }
        public IList<Variable> Variables { get; internal set; }
    }

    /// <summary>A received SNMP v3 message, with the authoritative engine's id, boots and time.</summary>
    internal sealed class UserMessage : ISnmpMessage
    {
        internal byte[] EngineId;
        internal int EngineBoots;
        internal int EngineTime;
        internal SnmpPdu Body;

        public ISnmpPdu Pdu()
        {
            return Body;
        }
    }

    public static class Messenger
    {
        private static int messageId = new Random().Next(1, 100000);
        private static int requestId = new Random().Next(1, 100000);

        public static readonly ObjectIdentifier UnknownSecurityName = new ObjectIdentifier("1.3.6.1.6.3.15.1.1.3.0");
        public static readonly ObjectIdentifier AuthenticationFailure = new ObjectIdentifier("1.3.6.1.6.3.15.1.1.5.0");
        public static readonly ObjectIdentifier DecryptionError = new ObjectIdentifier("1.3.6.1.6.3.15.1.1.6.0");

        public static int MaxMessageSize
        {
            get { return 65507; }
        }

        public static int NextMessageId
        {
            get { return Interlocked.Increment(ref messageId); }
        }

        public static int NextRequestId
        {
            get { return Interlocked.Increment(ref requestId); }
        }

        public static IList<Variable> Get(VersionCode version, IPEndPoint endpoint, OctetString community, IList<Variable> variables, int timeout)
        {
            return Request(version, endpoint, community, SnmpType.GetRequestPdu, variables, timeout);
        }

        public static IList<Variable> Set(VersionCode version, IPEndPoint endpoint, OctetString community, IList<Variable> variables, int timeout)
        {
            return Request(version, endpoint, community, SnmpType.SetRequestPdu, variables, timeout);
        }

        public static Discovery GetNextDiscovery(SnmpType type)
        {
            return new Discovery(NextMessageId, NextRequestId, type);
        }

        private static IList<Variable> Request(VersionCode version, IPEndPoint endpoint, OctetString community, SnmpType type, IList<Variable> variables, int timeout)
        {
            byte[] request = Ber.Sequence(0x30, Ber.Integer((int)version), Ber.Octets(community.Raw), Ber.EncodePdu(type, NextRequestId, variables));
            // The first datagram that arrives is taken as the reply, and its request id is not
            // compared with the one sent. #SNMP throws when a response does not match its request.
            Tlv response = Ber.Read(Exchange(request, endpoint, timeout), 0);
            ISnmpPdu pdu = Ber.DecodePdu(response.Children[2]);
            if (pdu.ErrorStatus.ToInt32() != 0)
            {
                throw new ErrorException(string.Format("error in response: status {0} from {1}", pdu.ErrorStatus, endpoint.Address));
            }
            return pdu.Variables;
        }

        internal static byte[] Exchange(byte[] request, IPEndPoint endpoint, int timeout)
        {
            using (UdpClient client = new UdpClient(endpoint.AddressFamily))
            {
                client.Client.ReceiveTimeout = timeout;
                client.Send(request, request.Length, endpoint);
                try
                {
                    IPEndPoint remote = null;
                    return client.Receive(ref remote);
                }
                catch (SocketException ex)
                {
                    if (ex.SocketErrorCode == SocketError.TimedOut || ex.SocketErrorCode == SocketError.WouldBlock)
                    {
                        // This stub throws System.TimeoutException. #SNMP raises its own
                        // Lextm.SharpSnmpLib.Messaging.TimeoutException instead, so a catch for
                        // the library type will not see this one.
                        throw new TimeoutException(string.Format("Request timed out after {0} ms: {1}", timeout, endpoint));
                    }
                    throw;
                }
            }
        }

        /// <summary>Sends an SNMP v3 request and reads the answer, authenticating and encrypting as the privacy provider says.</summary>
        internal static ISnmpMessage ExchangeV3(SnmpType type, int messageId, int requestId, OctetString userName, IList<Variable> variables,
            IPrivacyProvider privacy, int maxMessageSize, ISnmpMessage report, int timeout, IPEndPoint endpoint)
        {
            UserMessage engine = (UserMessage)report;
            IAuthenticationProvider auth = privacy == null ? null : privacy.AuthenticationProvider;
            byte flags = (byte)(0x04 | (auth != null ? 0x01 : 0) | (privacy != null ? 0x02 : 0));

            byte[] scoped = Ber.Sequence(0x30, Ber.Octets(engine.EngineId), Ber.Octets(new byte[0]), Ber.EncodePdu(type, requestId, variables));
            byte[] privacyParameters = new byte[0];
            byte[] data = privacy == null ? scoped : Ber.Octets(privacy.Encrypt(scoped, engine.EngineId, engine.EngineBoots, engine.EngineTime, out privacyParameters));
            byte[] security = Ber.Sequence(0x30, Ber.Octets(engine.EngineId), Ber.Integer(engine.EngineBoots), Ber.Integer(engine.EngineTime),
                Ber.Octets(userName.Raw), Ber.Octets(new byte[auth != null ? 12 : 0]), Ber.Octets(privacyParameters));
            byte[] request = Ber.Sequence(0x30, Ber.Integer(3),
                Ber.Sequence(0x30, Ber.Integer(messageId), Ber.Integer(maxMessageSize), Ber.Octets(new[] { flags }), Ber.Integer(3)),
                Ber.Octets(security), data);
            if (auth != null)
            {
                Tlv digest = SecurityParameters(Ber.Read(request, 0))[4];
                Array.Copy(auth.ComputeHash(request, engine.EngineId), 0, request, digest.Offset, digest.Length);
            }
            return DecodeV3(Exchange(request, endpoint, timeout), privacy);
        }

        private static List<Tlv> SecurityParameters(Tlv message)
        {
            Tlv octets = message.Children[2];
            return Ber.Read(octets.Buffer, octets.Offset).Children;
        }

        private static UserMessage DecodeV3(byte[] buffer, IPrivacyProvider privacy)
        {
            Tlv message = Ber.Read(buffer, 0);
            byte flags = message.Children[1].Children[2].Content[0];
            List<Tlv> security = SecurityParameters(message);
            UserMessage result = new UserMessage
            {
                EngineId = security[0].Content,
                EngineBoots = security[1].ToInt32(),
                EngineTime = security[2].ToInt32()
            };
            IAuthenticationProvider auth = privacy == null ? null : privacy.AuthenticationProvider;
            if ((flags & 0x01) != 0 && auth != null)
            {
                Tlv digest = security[4];
                byte[] received = digest.Content;
                byte[] copy = (byte[])buffer.Clone();
                Array.Clear(copy, digest.Offset, digest.Length);
                if (!auth.ComputeHash(copy, result.EngineId).SequenceEqual(received))
                {
                    throw new ErrorException("Authentication of the response failed");
                }
            }
            Tlv scoped = message.Children[3];
            if ((flags & 0x02) != 0)
            {
                byte[] plain = privacy.Decrypt(scoped.Content, result.EngineId, result.EngineBoots, result.EngineTime, security[5].Content);
                scoped = Ber.Read(plain, 0);
            }
            result.Body = Ber.DecodePdu(scoped.Children[2]);
            return result;
        }

        internal static ISnmpMessage Discover(int messageId, int requestId, SnmpType type, int timeout, IPEndPoint endpoint)
        {
            byte[] empty = Ber.Octets(new byte[0]);
            byte[] security = Ber.Sequence(0x30, empty, Ber.Integer(0), Ber.Integer(0), empty, empty, empty);
            byte[] request = Ber.Sequence(0x30, Ber.Integer(3),
                Ber.Sequence(0x30, Ber.Integer(messageId), Ber.Integer(MaxMessageSize), Ber.Octets(new byte[] { 0x04 }), Ber.Integer(3)),
                Ber.Octets(security),
                Ber.Sequence(0x30, empty, empty, Ber.EncodePdu(type, requestId, new List<Variable>())));
            return DecodeV3(Exchange(request, endpoint, timeout), null);
        }
    }

    public sealed class Discovery
    {
        private readonly int messageId;
        private readonly int requestId;
        private readonly SnmpType type;

        internal Discovery(int messageId, int requestId, SnmpType type)
        {
            this.messageId = messageId;
            this.requestId = requestId;
            this.type = type;
        }

        /// <summary>Asks the agent for its engine id, boots and time; answers with the agent's report.</summary>
        public ISnmpMessage GetResponse(int timeout, IPEndPoint receiver)
        {
            return Messenger.Discover(messageId, requestId, type, timeout, receiver);
        }
    }

    public sealed class GetRequestMessage
    {
        private readonly Func<int, IPEndPoint, ISnmpMessage> send;

        /// <summary>
        /// The version argument is ignored and the message is always sent as SNMP v3. #SNMP rejects
        /// any version other than V3 in this constructor.
        /// </summary>
        public GetRequestMessage(VersionCode version, int messageId, int requestId, OctetString userName, IList<Variable> variables,
            IPrivacyProvider privacy, int maxMessageSize, ISnmpMessage report)
        {
            send = (timeout, receiver) => Messenger.ExchangeV3(SnmpType.GetRequestPdu, messageId, requestId, userName, variables, privacy, maxMessageSize, report, timeout, receiver);
        }

        public ISnmpMessage GetResponse(int timeout, IPEndPoint receiver)
        {
            return send(timeout, receiver);
        }
    }

    public sealed class SetRequestMessage
    {
        private readonly Func<int, IPEndPoint, ISnmpMessage> send;

        /// <summary>
        /// This constructor ignores the version in the same way as GetRequestMessage.
        /// </summary>
        public SetRequestMessage(VersionCode version, int messageId, int requestId, OctetString userName, IList<Variable> variables,
            IPrivacyProvider privacy, int maxMessageSize, ISnmpMessage report)
        {
            send = (timeout, receiver) => Messenger.ExchangeV3(SnmpType.SetRequestPdu, messageId, requestId, userName, variables, privacy, maxMessageSize, report, timeout, receiver);
        }

        public ISnmpMessage GetResponse(int timeout, IPEndPoint receiver)
        {
            return send(timeout, receiver);
        }
    }
}
