/*
 * Base data asset; subclasses fill the shared _needPrefabsStr list in needPrefabs, which returns
 * null here.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Battle.SObject
{
    public class StateTestBase_SObject : ScriptableObject
    {
        protected List<EffGobj> _needPrefabsStr;
        public virtual List<EffGobj> needPrefabs { get { return null; } }
    }
}
