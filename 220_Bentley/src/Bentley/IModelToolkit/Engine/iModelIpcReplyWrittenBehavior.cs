using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;
using System.Xml;

namespace Bentley.IModelToolkit.Engine
{
    /// <summary>
    /// Sets the given event as the transport writes an answer. Under Mono the host's Close does not
    /// wait for the answer of a call in progress, so the run loop waits for this before it closes the
    /// host after the final task: Mono's TCP channel then ends its session with an end record that it
    /// writes only after the answer it is writing. A channel whose session was never asked for drops
    /// the connection on Close at once, so each request asks for it.
    /// </summary>
    internal class IModelIpcReplyWrittenBehavior : IEndpointBehavior, IDispatchMessageInspector
    {
        readonly EventWaitHandle m_replyWrittenEvent;

        public IModelIpcReplyWrittenBehavior(EventWaitHandle replyWrittenEvent)
        {
            m_replyWrittenEvent = replyWrittenEvent;
        }

        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            // Asks for the session (see above); Mono passes no client channel here.
            return OperationContext.Current.Channel.InputSession;
        }

        public void BeforeSendReply(ref Message reply, object correlationState)
        {
            reply = new WrittenReply(reply, m_replyWrittenEvent);
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(this);
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        private class WrittenReply : Message
        {
            readonly Message m_reply;
            readonly EventWaitHandle m_writtenEvent;

            public WrittenReply(Message reply, EventWaitHandle writtenEvent)
            {
                m_reply = reply;
                m_writtenEvent = writtenEvent;
            }

            public override MessageHeaders Headers { get { return m_reply.Headers; } }
            public override MessageProperties Properties { get { return m_reply.Properties; } }
            public override MessageVersion Version { get { return m_reply.Version; } }
            public override bool IsFault { get { return m_reply.IsFault; } }

            protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
            {
                m_reply.WriteBodyContents(writer);
                m_writtenEvent.Set();
            }
        }
    }
}
