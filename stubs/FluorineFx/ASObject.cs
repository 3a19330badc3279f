// Stand-in for FluorineFx's ASObject (an ActionScript object: named members holding values).
using System.Collections.Generic;

namespace FluorineFx
{
    public class ASObject : Dictionary<string, object>
    {
        public ASObject()
        {
        }
    }
}
