using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Syrofen.Mapping.Tests
{
    /// <summary>
    /// Plays an interface that the drawing host hands in (the feature manager, the project): each
    /// call is recorded, a member given a handler returns what the handler returns, and any other
    /// member returns its type's default. It can be cast to any other interface as well (a
    /// project that is also a mapping project).
    /// </summary>
    internal sealed class Fake<T> : RealProxy, IRemotingTypeInfo where T : class
    {
        public readonly List<KeyValuePair<string, object[]>> Calls = new List<KeyValuePair<string, object[]>>();
        private readonly Dictionary<string, Func<object[], object>> m_handlers = new Dictionary<string, Func<object[], object>>();

        public Fake() : base(typeof(T)) { }

        public T Object
        {
            get { return (T)GetTransparentProxy(); }
        }

        /// <summary>
        /// The handler of a method or of a property getter ("get_Name"); out arguments are set by
        /// writing into the argument array.
        /// </summary>
        public Fake<T> On(string member, Func<object[], object> handler)
        {
            m_handlers[member] = handler;
            return this;
        }

        public Fake<T> Returns(string member, object value)
        {
            return On(member, args => value);
        }

        public object[] LastCall(string member)
        {
            object[] found = null;
            foreach (KeyValuePair<string, object[]> call in Calls)
            {
                if (call.Key == member)
                    found = call.Value;
            }
            return found;
        }

        public string TypeName { get; set; }

        public bool CanCastTo(Type fromType, object o)
        {
            return fromType.IsInterface || fromType.IsAssignableFrom(typeof(T));
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            MethodInfo method = (MethodInfo)call.MethodBase;
            object[] args = call.Args;
            Calls.Add(new KeyValuePair<string, object[]>(method.Name, args));

            object result = null;
            Func<object[], object> handler;
            if (m_handlers.TryGetValue(method.Name, out handler))
                result = handler(args);
            else if (method.ReturnType.IsValueType && method.ReturnType != typeof(void))
                result = Activator.CreateInstance(method.ReturnType);

            ParameterInfo[] parameters = method.GetParameters();
            for (int i = 0; i < parameters.Length; i++)
            {
                if (parameters[i].IsOut && args[i] == null && parameters[i].ParameterType.GetElementType().IsValueType)
                    args[i] = Activator.CreateInstance(parameters[i].ParameterType.GetElementType());
            }
            return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
        }
    }
}
