/*
 * Shows a turn hint when a Player-tagged collider enters this trigger: turnDirection picks
 * GameMaster's left or right arrow, which is activated and faded from full alpha to zero over 2
 * seconds.
 */
using Assets.Source.Masters;
using UnityEngine;

public class TurnArrowController : MonoBehaviour
{
    public enum TurnDirection
    {
        Left,
        Right
    }

    public TurnDirection turnDirection;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("Player"))
        {
            if (turnDirection == TurnDirection.Left)
            {
                Debug.Log("Left");
                GameMaster.instance.turnArrowLeft.SetActive(true);
                // The zero-duration tween first snaps alpha back to 1, so a repeat entry restarts
                // the fade from fully visible; the arrow stays active after it has faded.
                LeanTween.alpha(GameMaster.instance.turnArrowLeft.GetComponent<RectTransform>(), 1f, 0);
                LeanTween.alpha(GameMaster.instance.turnArrowLeft.GetComponent<RectTransform>(), 0f, 2f);
            }
            else
            {
                Debug.Log("Right");
                GameMaster.instance.turnArrowRight.SetActive(true);
                LeanTween.alpha(GameMaster.instance.turnArrowRight.GetComponent<RectTransform>(), 1f, 0);
                LeanTween.alpha(GameMaster.instance.turnArrowRight.GetComponent<RectTransform>(), 0f, 2f);
            }
        }
    }
}
