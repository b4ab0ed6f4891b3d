/*
 * List of resources with lookup by name.
 */
using System;
using System.Collections.Generic;

namespace ZALVETIA.WinService
{
    [Serializable]
    public class ResourceCollection : List<ResourceInfo>
    {
        public ResourceInfo this[string name]
        {
            get
            {
                // Matches names case-sensitively and returns the first match, or null when none
                // matches.
                return this.Find(x => x.Name == name);
            }
        }
       
    }
}
