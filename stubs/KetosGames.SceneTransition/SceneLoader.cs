// Stand-in for the scene-transition package (KetosGames.SceneTransition): its fade is the
// renderer's business, so loading hands on to SceneManager.
using UnityEngine.SceneManagement;

namespace KetosGames.SceneTransition
{
    public static class SceneLoader
    {
        public static void LoadScene(string sceneName) { SceneManager.LoadScene(sceneName); }
    }
}
