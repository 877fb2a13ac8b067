/*
 * Marks a level's finish point. A child arrow bobs above it except in free ride, and trigger
 * contacts decide the race outcome. A player arriving during play wins, unless in a rivals regime
 * the rival already crossed, in which case the player loses. A rival crossing first records its
 * time and sets the shared rivalFinished flag that the later player check reads. In free ride,
 * cargo carried into the trigger is removed and pays 100 cash.
 */
using UnityEngine;
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;

namespace Assets.Source.Misc
{
    public class FinishContainer : MonoBehaviour
    {
        public GameObject arrow;
        public float movementDistance = 0.3f;
        /// <summary>
        /// Start overwrites this with the arrow's world position, so the inspector value only
        /// matters before Start runs.
        /// </summary>
        public Vector3 defPos = new Vector3(0, 0.2f, 0);

        /// <summary>
        /// Sign of the bob target: 1 drives the arrow above defPos, -1 below it.
        /// </summary>
        float multiplier = 1f;

        void Start()
        {
            arrow = transform.FindChild("ArrowGO").gameObject;
            arrow.SetActive(true);
            defPos = arrow.transform.position;
        }

        void Update()
        {
            if (DataContainer.instance.gameMode == DataContainer.GameModes.FREERIDE)
                return;
            if (arrow == null)
                arrow = transform.FindChild("ArrowGO").gameObject;
            // Positive dist means the arrow sits below defPos, so -dist is its height offset above
            // it.
            float dist = defPos.y - arrow.transform.position.y;
            arrow.transform.position = Vector3.Lerp(
    arrow.transform.position, new Vector3(defPos.x, defPos.y + movementDistance * multiplier, defPos.z), Time.deltaTime * 3);
            // With movementDistance 0.3 and multiplier 1, the arrow heads for +0.3 and flips
            // downward once above +0.27. Heading down with multiplier -1, the threshold becomes
            // -0.27, so the second check flips it back up as soon as the offset turns negative.
            // The bob therefore stays roughly between 0 and 0.27.
            if (dist * -1 > movementDistance * 0.9f * multiplier)
            {
                if (dist * -1 > 0)
                multiplier = -1;
            }
            if (dist * -1 > movementDistance * 0.9f * multiplier)
            {
                if (dist * -1 < 0)
                    multiplier = 1;
            } 
        }
        /// <summary>
        /// Same outcome as a player reaching the finish: the arrow is hidden and the game state
        /// switches to Win.
        /// </summary>
        public void Win()
        {
            arrow.SetActive(false);
            Masters.GameMaster.instance.ChangeGameState(Masters.GameMaster.GameState.Win);
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.tag == "Player")
            {
                if (GameMaster.instance.gameState== GameMaster.GameState.Play)
                {
                    if (GameMaster.instance.gameRegime == GameRegime.Rivals || GameMaster.instance.gameRegime == GameRegime.RivalsWinter)
                    {
                        if (GameMaster.instance.rivalFinished)
                        {
                            GameMaster.instance.Lose();
                        }
                        else
                        {
                            arrow.SetActive(false);
                            Masters.GameMaster.instance.ChangeGameState(Masters.GameMaster.GameState.Win);
                        }

                    }
                    else
                    {
                        arrow.SetActive(false);
                        Masters.GameMaster.instance.ChangeGameState(Masters.GameMaster.GameState.Win);
                    }
                }
            }
            if (other.tag == "Cargo")
            {
                if (GameMaster.instance.gameState == GameMaster.GameState.Play)
                {
                    if (DataContainer.instance.gameMode == DataContainer.GameModes.FREERIDE)
                    {
                        Destroy(other.gameObject);
                        DataContainer.instance.userCash += 100;
                    }
                }
            }
            else
                if (other.tag == "Rival")
            {
                    if (Masters.GameMaster.instance.gameState != Masters.GameMaster.GameState.Win)
                    {
                        GameMaster.instance.rivalTime = GameMaster.instance.levelTime;
                        GameMaster.instance.rivalFinished = true;
                    }
            }
        }
    }
}
