/*
 * Two hooks, before and after, each given JSON content and returning bool.
 */
using LitJson;
using UnityEngine;

namespace Server
{
    public interface IAPIFlow
    {
        bool before(JsonData content);
        bool after(JsonData content);
    }
}
