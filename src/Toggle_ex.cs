/*
 * Mirrors a Toggle's isOn onto two objects, showing choose when it is on and unChoose when it is
 * off, and raises onSwitch with sign when the toggle becomes selected.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Toggle_ex : MonoBehaviour {

    public GameObject choose;
    public GameObject unChoose;
    public string sign;

    public event Action<string> onSwitch;

    ~Toggle_ex()
    {
        onSwitch = null;
    }

    /// <summary>
    /// Turns the toggle on only when btn equals sign and off otherwise, then refreshes both
    /// objects.
    /// </summary>
    public void setIsOn(string btn){
		this.GetComponent<Toggle>().isOn = btn == sign;
		view();
	}

	public void view(){
        choose.SetActive(this.GetComponent<Toggle>().isOn);
        unChoose.SetActive(! this.GetComponent<Toggle>().isOn);
	}

    public void handler()
    {
        // If unChoose is inactive, the toggle was already on. Only the else path can raise
        // onSwitch, so clicking an already selected toggle raises nothing.
        if (!unChoose.activeSelf)
        {
            choose.SetActive(this.GetComponent<Toggle>().isOn);
            unChoose.SetActive(!this.GetComponent<Toggle>().isOn);
        }
        else
        {
            choose.SetActive(this.GetComponent<Toggle>().isOn);
            unChoose.SetActive(!this.GetComponent<Toggle>().isOn);
            if (this.GetComponent<Toggle>().isOn && onSwitch != null)
            {
                this.onSwitch(sign);
            }
        }

       
    }
}
