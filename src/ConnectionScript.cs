/*
 * Shrinks the assigned popup transform to zero scale over 0.2 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class ConnectionScript : MonoBehaviour
{
   public Transform ConnPopup;
   public void ClosePopup()
   {
       ConnPopup.DOScale(new Vector3(0f,0f,0f),0.2f);
   }
}
