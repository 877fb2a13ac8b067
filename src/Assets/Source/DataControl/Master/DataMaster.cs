/*
 * Drives every BaseDataContainer assigned in the Inspector through its lifecycle. Awake
 * initializes them, OnEnable loads them and OnDisable saves them, with loading and saving done
 * only while the application is playing. Because of ExecuteInEditMode, Update also runs in the
 * editor and calls updateEditor on each container every frame.
 */
using Assets.Source.DataControl.Base;
using Assets.Source.Utilities;
using System.Linq;
using UnityEngine;

namespace Assets.Source.DataControl.Master
{
    /// <summary>
    /// Game save and load
    /// </summary>
    [ExecuteInEditMode]
    public class DataMaster : MonoBehaviour
    {
        /// <summary>
        /// DataMaster
        /// </summary>
        public static DataMaster instance;

        /// <summary>
        /// Game data containers
        /// </summary>
        public BaseDataContainer[] dataContainers;
        public void Awake()
        {
            initializeContainers();
        }

        public void OnEnable()
        {
            if (Application.isPlaying)
            {
                loadData();
            }
        }

        public void OnDisable()
        {
            if (Application.isPlaying)
            {
                saveData();
            }
        }

        public void Update()
        {
            updateContainers();
        }

        /// <summary>
        /// Containers init
        /// </summary>
        private void initializeContainers()
        {
            // An empty array only logs an error and carries on; a null array throws on the Length
            // check.
            if (dataContainers.Length == 0)
            {
                Debug.LogError("Data containers array is null");
            }

            // Set in Awake so it is in place before OnEnable triggers the first load.
            System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
            dataContainers.ToList().ForEach(c => c.initializeContainer());
        }

        private void updateContainers()
        {
            dataContainers.ToList().ForEach(c => c.updateEditor());
        }


        /// <summary>
        /// Data save 
        /// </summary>
        public void saveData()
        {
            dataContainers.ToList().ForEach(c => c.saveContainer());
        }

        /// <summary>
        /// Data load
        /// </summary>
        public void loadData()
        {
            dataContainers.ToList().ForEach(c => c.loadContainer());
        }

        void OnApplicationQuit()
        {
            // Sets the fromGame pref to "false" when the application quits.
            PlayerPrefs.SetString("fromGame", "false");
        }

        /// <summary>
        /// Delete prefs
        /// </summary>
        [ContextMenu("Clear prefs")]
        public void ClearPrefs()
        {
            // Removes every PlayerPrefs key; GameData.dat is left as it is.
            PlayerPrefs.DeleteAll();
        }
    } 
}
