/*
 * Holds two switches for a UI view manager as a project asset.
 */
using UnityEngine;

public class UIViewManagerSettings : ScriptableObject
{
    public bool useFixedDeltaTime;
    public bool showMainPanelInstantOnSceneLoad = false;
}
