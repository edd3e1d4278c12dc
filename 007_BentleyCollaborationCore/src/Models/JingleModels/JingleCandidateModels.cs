/*
 * Wraps the library's Jingle raw UDP and ICE UDP transport candidates in public classes whose
 * properties pass straight through to the wrapped candidate. The ICE class inherits the raw UDP
 * properties by handing the same candidate to the base constructor, so both fields refer to one
 * object. The public constructors create a new candidate and call GenerateId on it, while the
 * internal constructors adopt an existing candidate. The enum properties cast between the local
 * CandidateItemType and ProtocolType and the library's own enums.
 */
using Matrix.Xmpp.Jingle.Candidates;
using System;
using System.Net;

namespace Bentley.Collaboration.Core.Models.JingleModels {
    public class CandidateRawUdpItem {
        private CandidateRawUdp m_candidateRawUdp;

        public CandidateRawUdpItem() {
            m_candidateRawUdp = new CandidateRawUdp();
            m_candidateRawUdp.GenerateId();
        }

        internal CandidateRawUdpItem(CandidateRawUdp candidateRawUdp) {
            m_candidateRawUdp = candidateRawUdp;
        }

        public int Component {
            get {
                return m_candidateRawUdp.Component;
            }
            set {
                m_candidateRawUdp.Component = value;
            }
        }

        public int Generation {
            get {
                return m_candidateRawUdp.Generation;
            }
            set {
                m_candidateRawUdp.Generation = value;
            }
        }

        public string Id {
            get {
                return m_candidateRawUdp.Id;
            }
            set {
                m_candidateRawUdp.Id = value;
            }
        }

        public IPAddress IPAddress {
            get {
                return m_candidateRawUdp.IPAddress;
            }
            set {
                m_candidateRawUdp.IPAddress = value;
            }
        }

        public int Port {
            get {
                return m_candidateRawUdp.Port;
            }
            set {
                m_candidateRawUdp.Port = value;
            }
        }

        /// <summary>
        /// The cast converts by numeric value, so CandidateItemType must keep the same underlying
        /// values as the library's CandidateType, or a candidate silently gets the wrong type.
        /// </summary>
        public CandidateItemType Type {
            get {
                return (CandidateItemType)m_candidateRawUdp.Type;
            }
            set {
                m_candidateRawUdp.Type = (Matrix.Xmpp.Jingle.Candidates.CandidateType)value;
            }
        }
    }

    public class CandidateIceUdpItem : CandidateRawUdpItem {
        private CandidateIceUdp m_candidateIceUdp;

        /// <summary>
        /// Passing the candidate to the base constructor makes every inherited property act on this
        /// same object.
        /// </summary>
        internal CandidateIceUdpItem(CandidateIceUdp candidateIceUdp) : base(candidateIceUdp) {
            m_candidateIceUdp = candidateIceUdp;
        }

        /// <summary>
        /// Chains to the internal constructor, which does not generate an id, so GenerateId runs
        /// only once, here.
        /// </summary>
        public CandidateIceUdpItem() : this(new CandidateIceUdp()) {
            m_candidateIceUdp.GenerateId();
        }

        public int Foundation {
            get {
                return m_candidateIceUdp.Foundation;
            }
            set {
                m_candidateIceUdp.Foundation = value;
            }
        }

        public int Network {
            get {
                return m_candidateIceUdp.Network;
            }
            set {
                m_candidateIceUdp.Network = value;
            }
        }

        public int Priority {
            get {
                return m_candidateIceUdp.Priority;
            }
            set {
                m_candidateIceUdp.Priority = value;
            }
        }

        /// <summary>
        /// Like Type, this casts by numeric value, so the local ProtocolType must match the library
        /// enum's values.
        /// </summary>
        public ProtocolType Protocol {
            get {
                return (ProtocolType)m_candidateIceUdp.Protocol;
            }
            set {
                m_candidateIceUdp.Protocol = (Matrix.Xmpp.Jingle.Candidates.ProtocolType)value;
            }
        }

        public IPAddress RelatedIPAddress {
            get {
                return m_candidateIceUdp.RelatedIPAddress;
            }
            set {
                m_candidateIceUdp.RelatedIPAddress = value;
            }
        }

        public int RelatedPort {
            get {
                return m_candidateIceUdp.RelatedPort;
            }
            set {
                m_candidateIceUdp.RelatedPort = value;
            }
        }

        /// <summary>
        /// Returns the wrapped candidate itself, so property changes made later through this item
        /// still affect it.
        /// </summary>
        internal CandidateIceUdp ToMatrix() {
            return m_candidateIceUdp;
        }
    }
}
