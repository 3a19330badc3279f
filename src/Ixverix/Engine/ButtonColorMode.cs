/*
 * Chooses whether a button colour applies to its text, background or both.
 */
using UnityEngine;

namespace Ixverix.Engine
{
    public enum  ButtonColorMode
    {
        Text,
        Background,
        All
    }
}
