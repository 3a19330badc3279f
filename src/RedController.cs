/*
 * Shows or hides the red GameObject through OnNewUpdate. As an IPointerDownHandler, it receives
 * OnPointerDown from the EventSystem when pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class RedController : MonoBehaviour,IPointerDownHandler {
    [SerializeField]
    private GameObject red;
	
    void Start(){ 
    
    }
   
    void Update()
    {

    }

    void OnNewUpdate(bool value) {
        red.SetActive(value);
    }

    public void OnPointerDown(PointerEventData eventData) {
          
    }
}
