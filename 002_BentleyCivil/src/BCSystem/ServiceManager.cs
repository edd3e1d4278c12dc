/*
 * Holds one shared registry that maps each service type to a bucket, which calls that type's
 * loader on first request and caches the result. A loader must be registered for a type before
 * GetService is called for it; after that, every call returns the same cached object.
 */
using System;
using System.Collections.Generic;

namespace Bentley.Civil.BCSystem
{
    public class ServiceManager
    {
        private static ServiceManager s_instance = null;
        public static ServiceManager Instance 
        { 
            get
            {
                // The instance is created on the first read of Instance, not when the class loads.
                if (s_instance == null)
                    s_instance = new ServiceManager();

                return s_instance;
            }
        }

        /// <summary>
        /// Each key is typeof(T) and its value is a ServiceBucket&lt;T&gt; for that same T, so the
        /// cast in GetService matches.
        /// </summary>
        private Dictionary<Type, object> m_services;

        private ServiceManager()
        {
            m_services = new Dictionary<Type, object>();
        }

        public Service GetService<Service>() where Service:class
        {
            object service;
            if (m_services.TryGetValue(typeof(Service), out service))
            {
                ServiceBucket<Service> typedBucket = service as ServiceBucket<Service>;
                return typedBucket.GetService();
            }
            // Reached only when no loader was registered for this type.
            throw new System.Exception("A Service of Type " + typeof(Service).Name + " has not yet been registered with the service manager.");
        }

        public void RegisterService<Service>(IServiceLoader<Service> serviceLoader) where Service:class
        {
            // A second registration for the same type is ignored, so the first loader is kept.
            if (!m_services.ContainsKey(typeof(Service)))
            {
                m_services.Add(typeof(Service), new ServiceBucket<Service>(serviceLoader));
            }
        }

        private class ServiceBucket<Service> where Service:class
        {
            public ServiceBucket(IServiceLoader<Service> loader)
            {
                m_serviceLoader = loader;
            }
            public Service GetService()
            {
                // If the loader returns null, it is called again on the next request.
                if(m_service == null)
                {
                    m_service = m_serviceLoader.LoadService();
                }
                return m_service;
            }

            private IServiceLoader<Service> m_serviceLoader;
            private Service m_service;
        }
    }
}
