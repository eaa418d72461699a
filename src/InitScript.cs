using UnityEngine;

namespace InitScriptName
{
    /// <summary>
    /// The scene's game setup; gives the lives back.
    /// </summary>
    public class InitScript : MonoBehaviour
    {
        public static InitScript Instance;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Fills the energy up to its maximum.
        /// </summary>
        public void RestoreLifes()
        {
            UserData.AddEnergy(SettingsData.GetMaxEnergyCount() - UserData.GetEnergy());
        }
    }
}
