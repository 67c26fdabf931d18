using UnityEngine;

namespace Asset.Config
{
    /// <summary>
    /// The loader object UIUpdateHero.DownLoad creates for a role's sounds. The screen gives it
    /// nothing to load, so it holds no state of its own.
    /// </summary>
    public class NetLoader : MonoBehaviour
    {
    }
}
