/*
 * Gives a UI element a pressed look by shifting it by pressedOffset on pointer down and shifting
 * it back on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonMovement : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
   public Vector2 pressedOffset = new Vector2(0, -3);
    
    public void OnPointerDown(PointerEventData eventData)
    {
        transform.position += (Vector3)pressedOffset;
    }
    
    public void OnPointerUp(PointerEventData eventData)
    {
        transform.position -= (Vector3)pressedOffset;
    }
}
