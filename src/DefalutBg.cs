/*
 * Shows or hides its own GameObject through a singleton base class.
 */
using UnityEngine;

public class DefalutBg : BaseISingleton<DefalutBg> {
    public void View(bool view) {
        gameObject.SetActive(view);
    }
}
