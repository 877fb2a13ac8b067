using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.Masters
{
    /// <summary>
    /// Level select interface: rival avatars and names, and the race button a level click shows.
    /// </summary>
    public class UIMaster : MonoBehaviour
    {
        public static UIMaster instance;

        public Sprite[] rivalBigAvatars;
        public string[] rivalNames;

        public bool showRaceButton;
        public Button raceButton;

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            raceButton.onClick.AddListener(() =>
            {
                showRaceButton = false;
                GameMaster.instance.ChangeGameState(GameMaster.GameState.Play);
            });
        }

        void Update()
        {
            raceButton.gameObject.SetActive(showRaceButton);
        }
    }
}
