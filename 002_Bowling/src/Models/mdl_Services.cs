using FSerialize;
using System.Collections.Generic;

namespace Models
{
    /// <summary>
    /// Services keyed by ServiceType.
    /// </summary>
    public class mdl_Services : FSerializeModel
    {
        public Dictionary<ServiceType, mdl_Item_Service> service;

        /// <summary>
        /// Обращение по ServiceType
        /// </summary>
        public mdl_Item_Service this[ServiceType index]
        {
            // The indexer throws when the key is missing.
            get { return service[index]; }
            set { service[index] = value; }
        }

        public mdl_Services()
        {
            Init();
        }

        private void Init()
        {
            service = new Dictionary<ServiceType, mdl_Item_Service>();
        }
    }
}
