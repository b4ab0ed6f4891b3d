/*
 * Holds a resource's key/value parameters and looks one up by key.
 */
using System;
using System.Collections.Generic;

namespace ZALVETIA.WinService
{
    [Serializable]
    public class ResParamCollection : List<ResParamInfo>
    {
        public ResParamInfo this[string key]
        {
            get 
            {
                // Find returns the first match; since ResParamInfo is a struct, a missing key
                // yields a default entry with null Key and Value.
                return this.Find(x => x.Key==key);
            }
        }
    }
}
