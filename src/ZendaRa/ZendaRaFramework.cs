using UnityEngine;
using ZendaRa.StrategyGameKit;

namespace ZendaRa
{
    /// <summary>
    /// The start of the game: loads the game's assets and initializes them. It also runs the
    /// coroutines that must outlive pooled objects.
    /// </summary>
    public class ZendaRaFramework : MonoBehaviour
    {
        public static ZendaRaFramework Instance;

        void Awake()
        {
            Instance = this;
            Resources.Load<ZendaRaData>("ZendaRaData").Init();
            Resources.Load<MonsterCraftGameData>("UISpriteData").Init();
            Resources.Load<StrategyGameData>("StrategyGameData").Init();
        }
    }
}
